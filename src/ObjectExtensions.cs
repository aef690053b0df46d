using System.Linq;
using UnityEngine;

/// <summary>
/// GameObjectの拡張
/// </summary>
public static class ObjectExtensions
{
    /// <summary>
    /// UIアニメーションの初期化（各クリップの終わりに終了イベントを1つ付ける）
    /// </summary>
    public static RuntimeAnimationEventScript InitUIAnimation(this GameObject obj)
    {
        foreach(var clip in obj.GetComponent<Animator>().runtimeAnimatorController.animationClips)
        {
            if(!clip.events.Any(e => e.functionName == RuntimeAnimationEventScript.FINISH_METHOD_NAME))
            {
                clip.AddEvent(new AnimationEvent { functionName = RuntimeAnimationEventScript.FINISH_METHOD_NAME, time = clip.length });
            }
        }

        return obj.AddComponent<RuntimeAnimationEventScript>();
    }
}
