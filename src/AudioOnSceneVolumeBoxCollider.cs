/*
 * Fades an audio source up or down when the player enters this trigger, and does the opposite when
 * the player leaves. Without fadeOutAudio, entering fades in to volMax and leaving fades out to
 * volMin. With fadeOutAudio set, these two are swapped. The AudioManager does the fades. If
 * aTFByName is set, the target is looked up by name on each event.
 */
using UnityEngine;

public class AudioOnSceneVolumeBoxCollider : MonoBehaviour {

    public AudioSource audioToFade;
    GameObject audioToFadeGO;
    public string aTFByName;
    public bool fadeOutAudio;
    public float volMin;
    public float volMax;
    public float fadeTime = 1f;
    bool activated = false;
    float startTime;
    

	// Use this for initialization
	void Start () {
        // A minimum of 0 becomes 0.001, so a faded source keeps a volume above zero.
        if(volMin == 0)
        {
            volMin = 0.001f;
        }
	}
    void OnTriggerEnter(Collider col)
    {
         // The lookup runs for any collider, before the tag check. GameObject.Find finds only
         // active objects, and when nothing matches, the last source found is kept.
         if (aTFByName != string.Empty)
            {
                audioToFadeGO = GameObject.Find(aTFByName);
                if(audioToFadeGO != null)
                {
                    audioToFade = audioToFadeGO.GetComponent<AudioSource>();
                }
            }
        if (col.gameObject.tag == "Player")
        {
            if (audioToFade != null)
            {
                if (!fadeOutAudio)
                {
                    // activate the game object
                    AudioManager.Instance.FadeInAudio(audioToFade.gameObject, fadeTime,volMax);
                }
                else
                {
                   AudioManager.Instance.FadeoutAndLeave(audioToFade.gameObject, fadeTime,volMin);
                }
            }
            activated = true;
        }
    }

    /// <summary>
    /// Leaving the trigger does the opposite of entering it.
    /// </summary>
    void OnTriggerExit(Collider col)
    {
        if (aTFByName != string.Empty)
        {
            audioToFadeGO = GameObject.Find(aTFByName);
            if (audioToFadeGO != null)
            {
                audioToFade = audioToFadeGO.GetComponent<AudioSource>();
            }
        }
        // Only objects tagged Player cause a fade.
        if (col.gameObject.tag == "Player")
        {
            if (audioToFade != null)
            {

                if (fadeOutAudio)
                {
                    AudioManager.Instance.FadeInAudio(audioToFade.gameObject, fadeTime, volMax);
                }
                else
                {
                    AudioManager.Instance.FadeoutAndLeave(audioToFade.gameObject, fadeTime, volMin);
                }
            }
            activated = false;
        }
    }
}
