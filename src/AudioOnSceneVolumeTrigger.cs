/*
 * Fades a named or assigned audio source each time the player enters this trigger, and changes
 * direction on each entry. Odd entries fade in to volMax, or out to volMin when fadeOutAudio is
 * set, and even entries do the opposite. The activated flag keeps track of the direction. Leaving
 * the trigger does nothing.
 */
using UnityEngine;

public class AudioOnSceneVolumeTrigger : MonoBehaviour
{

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
    void Start()
    {
        // A minimum of 0 becomes 0.001, so a fade-out keeps a volume above zero.
        if (volMin == 0)
        {
            volMin = 0.001f;
        }
    }
    void OnTriggerEnter(Collider col)
    {
        if (aTFByName != string.Empty)
        {
            audioToFadeGO = GameObject.Find(aTFByName);
            // A name that matches no object leaves audioToFade as it was, as in the box version.
            if (audioToFadeGO != null)
            {
                audioToFade = audioToFadeGO.GetComponent<AudioSource>();
            }
            // Logs the source that was found and the name that was searched for, once for each
            // entry of any collider.
            Debug.Log(audioToFade);
            Debug.Log(aTFByName);
        }
        if (col.gameObject.tag == "Player")
        {

            // On the first entry activated is false, so the first entry uses the direction set by
            // fadeOutAudio.
            if (!activated)
            {
                if (audioToFade != null)
                {
                    if (!fadeOutAudio)
                    {
                        // activate the game object
                        AudioManager.Instance.FadeInAudio(audioToFade.gameObject, fadeTime, volMax);
                    }
                    else
                    {
                        AudioManager.Instance.FadeoutAndLeave(audioToFade.gameObject, fadeTime, volMin);
                    }
                }
                activated = true;
            }
            else
            {
                if (audioToFade != null)
                {
                    
                    if (fadeOutAudio)
                    {
                        // activate the game object
                        AudioManager.Instance.FadeInAudio(audioToFade.gameObject, fadeTime, volMax);
                    }
                    else
                    {
                        AudioManager.Instance.FadeoutAndLeave(audioToFade.gameObject, fadeTime, volMin);
                    }
                }
                // Resetting this means the next entry fades in the first direction again.
                activated = false;
            }
        }
    }
}
