/*
 * Makes the object bob up and down: each frame the phase advances, and the object moves by the
 * cosine of that phase times wavePower.
 */
using UnityEngine;

public class AnimationWave : MonoBehaviour
{
    private float angle;
    [SerializeField] private float waveSpeed = 4f;
    [SerializeField] private float wavePower = 0.1f;

    private void Start()
    {

    }

    /// <summary>
    /// Both steps scale by Time.timeScale, not deltaTime, so the speed follows the frame rate and a
    /// time scale of zero stops the motion.
    /// </summary>
    private void Update()
    {
        //波を進める
        angle += Time.timeScale * waveSpeed;
        //wavePower振幅でcos波を作る。
        transform.Translate(Vector3.up * Mathf.Cos(angle) * wavePower * Time.timeScale);
    }
}
