/*
 * Fades a light from zero up to its starting intensity along a quarter sine over inTime, then back
 * to zero along a quarter cosine over outTime, and then disables the light and invokes OnAnimEnd.
 * Each later OnEnable restarts the fade.
 */
using UnityEngine;

public class SimpleVelrevoAnimateLight : MonoBehaviour
{
    private float mainLightIntensity = 0;
    private float mainLightRange;

    public float inTime = 1f;
    public float outTime = 1f;
    public Light target;
    /// <summary>
    /// OnEnable runs before Start on the first activation, so the reset waits until Start has
    /// recorded the original intensity and range.
    /// </summary>
    private bool firstActivation = true;
    public bool unscaledTime;

    private float timeAcc;

    public delegate void OnAnimEndDelegate();
    public OnAnimEndDelegate OnAnimEnd;

    private void Start()
    {
        if (target == null)
        {
            target = gameObject.GetComponent<Light>();
        }
        mainLightIntensity = target.intensity;
        mainLightRange = target.range;
        firstActivation = false;
        ResetValues();
    }

    private void OnEnable()
    {
        if (!firstActivation)
        {
            ResetValues();
        }
    }

    private void ResetValues()
    {
        target.intensity = 0;
        target.range = 0;
        timeAcc = 0;
        target.enabled = true;
    }

    private void Update()
    {
        // Restores the range every frame, since ResetValues sets it to zero.
        target.range = mainLightRange;

        if (timeAcc < (inTime + outTime))
        {
            timeAcc += unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;

            if (timeAcc < inTime)
            {
                // With inTime 1 and timeAcc 0.5, this gives sin(π/4), about 0.71 of the full
                // intensity.
                target.intensity = mainLightIntensity * Mathf.Sin((timeAcc) / inTime * Mathf.PI * 0.5f);
            }
            else if (timeAcc < (inTime + outTime))
            {
                target.intensity = mainLightIntensity * Mathf.Cos((timeAcc - inTime) / outTime * Mathf.PI * 0.5f);
            }
            else
            {
                // Reached only in the frame in which timeAcc first passes inTime + outTime; after
                // that the outer check fails, so OnAnimEnd fires once per activation.
                target.intensity = 0f;
                target.enabled = false;
                if (OnAnimEnd != null)
                {
                    OnAnimEnd();
                }
            }
        }
    }
}
