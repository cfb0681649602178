/*
 * When the player enters, waits Delay seconds of unscaled time, then ends recording on a
 * TextRecorder found in the scene, if there is one.
 */
using UnityEngine;

public class endTextRecordingTrigger : MonoBehaviour {
    public float Delay = 1;
    /// <summary>
    /// A value of -1 means idle, and anything above it is a running countdown. Entering the trigger
    /// again restarts the countdown from Delay.
    /// </summary>
    float currentDelay = -1;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(currentDelay > -1)
        {
            currentDelay -= Time.unscaledDeltaTime;
            if(currentDelay < 0)
            {
                TextRecorder recorder = FindObjectOfType<TextRecorder>();
                if (recorder != null)
                {
                    recorder.EndRecording();
                }

                currentDelay = -1;
            }
        }
	}

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            currentDelay = Delay;
        }
    }
}
