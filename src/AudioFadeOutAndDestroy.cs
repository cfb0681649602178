/*
 * Fades an AudioSource from its current volume down to fadeOutVolume over fadeoutTime seconds of
 * real time. The start waits for a frame shorter than 0.1 s. When the time has passed, it destroys
 * the whole GameObject instead of only removing this component.
 */
using UnityEngine;

public class AudioFadeOutAndDestroy : MonoBehaviour
{

    public float fadeoutTime;
    public float fadeOutVolume;      // the resulting volume after fadeout

    float originalVolume;
    AudioSource audiosource;

    float startTime;
    // Use this for initialization
    void Start()
    {
        audiosource = gameObject.GetComponent<AudioSource>();
        originalVolume = audiosource.volume;


        if (fadeOutVolume > originalVolume)
        {
            fadeOutVolume = originalVolume - 0.1f;
        }


        // originalVolume now holds the amount to remove, not the starting level.
        originalVolume -= fadeOutVolume;
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.deltaTime < 0.1f && startTime == 0f)
        {
            startTime = Time.realtimeSinceStartup;
        }
        if (startTime == 0f)
        {
            return;
        }

        audiosource.volume = Mathf.Clamp01((startTime + fadeoutTime - Time.realtimeSinceStartup) / fadeoutTime * originalVolume) + fadeOutVolume;

        // The volume is not set to its final value before the GameObject is destroyed.
        if (Time.realtimeSinceStartup > (startTime + fadeoutTime) && this != null && gameObject != null)
        {
            Destroy(gameObject);
        }
    }
}
