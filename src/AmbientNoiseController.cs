/*
 * Loops an ambient AudioSource and eases its pitch toward a target that follows Time.timeScale. It
 * uses unscaled time, so the ramp keeps running while the game is slowed, and the volume tracks
 * the pitch.
 */
using UnityEngine;

public class AmbientNoiseController : MonoBehaviour
{
    public AudioSource audio;

    public float volume;

    public float downTime = 3f;

    public float upTime = 5f;

    public float minimumScale = 0.3f;

    private bool ScriptsLoaded;

    private void Start()
    {
        audio.volume = volume;

        audio.loop = true;
    }

    private void Update()
    {
        // Playback starts once, on the first frame whose unscaled delta is under 0.1 seconds.
        if (!ScriptsLoaded && Time.unscaledDeltaTime < 0.1f)
        {
            audio.Play();
            ScriptsLoaded = true;
        }

        // Maps timeScale 0..1 onto minimumScale..1; for example, timeScale 0.5 with minimumScale
        // 0.3 gives 0.5*0.7+0.3 = 0.65.
        float wantedPitch = Time.timeScale * (1f - minimumScale) + minimumScale;

        if (audio.pitch > wantedPitch)
        {
            audio.pitch -= Time.unscaledDeltaTime / downTime;
        }
        else
        {
            audio.pitch += Time.unscaledDeltaTime / upTime;
        }

        if (audio.pitch < minimumScale)
        {
            audio.pitch = minimumScale;
        }

        audio.volume = audio.pitch * volume;
    }  
}
