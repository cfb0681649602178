/*
 * Eases the low-pass cutoff on another AudioSource's object toward CutoffFreq while the player is
 * inside this trigger. When the player leaves, it eases the cutoff back to the value the filter
 * had at Start. Each time the player enters or leaves, the current cutoff becomes the new starting
 * point and the timer resets, so a reversal that starts midway stays smooth.
 */
using UnityEngine;

public class AudioOnSceneLPFilter : MonoBehaviour {

    public AudioSource audioToFilter;
    public float FilterTime = 1f;
    public float CutoffFreq;

    bool activated = false;
    AudioLowPassFilter audioFilter;
    float curr_cutoffFrequency;
    float start_cutoffFrequency;
    float cached_cutoffFrequency;
    bool isIn = false;

    float time;
    
    // Use this for initialization
	void Start () {
        // Requires an AudioLowPassFilter on the object that holds audioToFilter.
        audioFilter = audioToFilter.gameObject.GetComponent<AudioLowPassFilter>();
        // Kept as the value the cutoff returns to once the player is out of the trigger.
        cached_cutoffFrequency = audioFilter.cutoffFrequency;
        start_cutoffFrequency = audioFilter.cutoffFrequency;
	}

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            activated = (activated == true) ? false : true;
            time = 0f;
            start_cutoffFrequency= audioFilter.cutoffFrequency;
        }
    }
    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            isIn = true;
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            isIn = false;
            time = 0f;
            start_cutoffFrequency = audioFilter.cutoffFrequency;
        }
    }
	// Update is called once per frame
	void Update () {
        if(isIn)
        {
         // Mathf.Lerp clamps time to 0..1, so the cutoff stays at its target once the timer passes
         // 1.
         curr_cutoffFrequency =  Mathf.Lerp(start_cutoffFrequency, CutoffFreq, time);
        }
        else
        {
         curr_cutoffFrequency =   Mathf.Lerp(start_cutoffFrequency, cached_cutoffFrequency, time); 
        }

        // time goes from 0 to 1 in FilterTime seconds; with FilterTime 2, one second in puts the
        // cutoff halfway between its start and its target.
        if(time < 1)
        time += Time.deltaTime / FilterTime;
        audioFilter.cutoffFrequency = curr_cutoffFrequency;
	}


}
