/*
 * Lowers an AudioSource's volume in a straight line from its starting value to fadeOutVolume over
 * fadeoutTime seconds of real time. It then fixes the volume at that level and removes the
 * component. The fade waits for the first frame shorter than 0.1 s.
 */
using UnityEngine;

public class AudioFadeOut : MonoBehaviour {

    public float fadeoutTime;
    public float fadeOutVolume;      // the resulting volume after fadeout

    float originalVolume;
    AudioSource audiosource;
    
    float startTime;
	// Use this for initialization
	void Start () {
        audiosource = gameObject.GetComponent<AudioSource>();
        originalVolume = audiosource.volume;


        // A target above the current volume is moved to 0.1 below the current volume; from 0.5 it
        // becomes 0.4.
        if(fadeOutVolume > originalVolume)
        {
            fadeOutVolume = originalVolume - 0.1f;
        }


        // From here on, originalVolume holds the amount to remove, not the starting level.
        originalVolume -= fadeOutVolume;
	}
	
	// Update is called once per frame
	void Update () {
        if(Time.deltaTime < 0.1f && startTime == 0f)
        {
            startTime = Time.realtimeSinceStartup;
        }
        if(startTime == 0f)
        {
            return;
        }

        // Adds the remaining share of the amount to remove to the target. For example, going from
        // 1.0 to 0.2 leaves 0.8 to remove, and halfway through that gives 0.4 + 0.2 = 0.6.
        audiosource.volume = Mathf.Clamp01((startTime + fadeoutTime - Time.realtimeSinceStartup) / fadeoutTime * originalVolume) + fadeOutVolume;

        if (Time.realtimeSinceStartup - startTime >= fadeoutTime)
        {
            audiosource.volume = fadeOutVolume;
            Destroy(this);
        }
	}
}
