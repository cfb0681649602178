/*
 * Starts BGVideo looping once at Start and stores the CameraLook whose axes are X as
 * playerRotator; if several match, the last one found wins.
 */
using UnityEngine;

public class HackerHEHESZKIVideoController : MonoBehaviour
{
    public MovieTexture BGVideo;
    CameraLook playerRotator;

    AudioSource movieAudioSource;

    void Start()
    {
        CameraLook[] list = GameObject.FindObjectsOfType<CameraLook>();
        foreach (CameraLook cLook in list)
        {
            if (cLook.axes == CameraLook.RotationAxes.X)
            {
                playerRotator = cLook;
            }
        }
        BGVideo.loop = true;
        BGVideo.Play();
    }

    void Update()
    {
    }
}
