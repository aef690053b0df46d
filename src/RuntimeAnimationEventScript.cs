/*
 * Drives an Animator's integer State parameter and runs a caller-supplied callback when an
 * animation event calls OnFinishAnimation.
 */
using UnityEngine;
using UnityEngine.Events;

public class RuntimeAnimationEventScript : MonoBehaviour {

	public const string FINISH_METHOD_NAME = "OnFinishAnimation";

    public const int STATE_START = 0;
    public const int STATE_END = 1;
    private const string PARAMETER_NAME = "State";

    private Animator anim;
    private UnityAction finishAction;

    void Awake () {
	    anim = GetComponent<Animator>();
    }

    public void Next (int nextState, UnityAction finishAction = null) {
        // Replaces any earlier callback; passing null clears it.
        this.finishAction = finishAction;

        anim.SetInteger(PARAMETER_NAME, nextState);
        // A zero-time update applies the new parameter immediately rather than waiting for the
        // next frame.
        anim.Update(0);
    }

    void OnFinishAnimation() {
        if (finishAction != null) {
            finishAction();
        }
    }
}
