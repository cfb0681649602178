using UnityEngine;


public class SoundClipRandomizer : MonoBehaviour
{
    public AudioClip[] clips;

	// Use this for initialization
	void Start ()
    {
        AudioSource audioSource = GetComponent<AudioSource>();

        if (audioSource != null)
        {
            if (audioSource.enabled)
            {
                // Integer Random.Range excludes the maximum, so any clip index can be chosen; an
                // empty array throws.
                audioSource.clip = clips[Random.Range(0, clips.Length)];
                audioSource.Play();
            }
        }
	}

	// Update is called once per frame
	void Update ()
    {
	}
}
