/*
 * Raises an AudioSource's volume in a straight line from zero to desiredVolume over fadeinTime
 * seconds of real time. Once it reaches the target, it removes itself.
 */
using UnityEngine;

public class AudioFadeIn : MonoBehaviour {
    public float fadeinTime = 1.0f; 
    public float desiredVolume;
    AudioSource audiosource;
    float startTime;

	// Use this for initialization
	void Start () {
        audiosource = gameObject.GetComponent<AudioSource>();
        // A target of 0 becomes 0.01, so the fade always ends at a value that can be heard.
        if(desiredVolume == 0)
        {
            desiredVolume = 0.01f;
        }
	}
	
	// Update is called once per frame
	void Update () {
        // The fade starts on the first frame shorter than 0.1 s. Until then, the volume is not
        // touched. A startTime of 0 means not started yet.
        if(Time.deltaTime < 0.1f && startTime == 0f)
        {
            startTime = Time.realtimeSinceStartup;
        }
        if(startTime == 0f)
        {
            return;
        }

        // This works out to elapsed/fadeinTime × desiredVolume; for example, 0.5 s into a 2 s fade
        // to 0.8 gives 0.25 × 0.8 = 0.2.
        audiosource.volume = (1f  - (startTime + fadeinTime - Time.realtimeSinceStartup) / fadeinTime) * desiredVolume;

        if (Time.realtimeSinceStartup - startTime >= fadeinTime)
        {
            audiosource.volume = desiredVolume;
            Destroy(this);
        }
	}
}
