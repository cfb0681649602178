/*
 * Shows a texture flipbook on this object's renderer, scrubbed by horizontal camera movement.
 * Start loads 116 frames from Resources. Each Update moves the frame index by the last horizontal
 * look movement, and every 8th Update adds a random step of -1, 0 or 1, clamped to 0–115.
 */
using System.Collections.Generic;
using UnityEngine;

public class HackerHEHESZKIanimationController : MonoBehaviour
{
    CameraLook playerRotator;

    public List<Texture2D> animations;
    int currentFrameID;
    int counter;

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
        // i runs from 2 to 117, adding 116 textures at indices 0–115, which matches the clamp
        // below; the list must already exist.
        for (int i = 2; i <= 117; i++)
        {
            animations.Add(Resources.Load<Texture2D>("performer slice 25fps/f1 (" + i.ToString() + ")"));
        }
    }

    void Update()
    {
        // The int cast truncates toward zero: a movement of 4 gives 2.66, so the index moves 2,
        // and any movement smaller than 1.5 in size moves nothing.
        currentFrameID += (int)(CameraLook.lastFrameXmovement / 1.5f);
        currentFrameID = Mathf.Clamp(currentFrameID, 0, 115);

        counter++;
        counter %= 8;
        if (counter == 0)
        {
            currentFrameID += Random.Range(-1, 2);
            currentFrameID = Mathf.Clamp(currentFrameID, 0, 115);
        }
        // Renderer.material gives this renderer its own material instance, so other objects
        // sharing the material keep their texture.
        GetComponent<Renderer>().material.SetTexture("_MainTex", animations[currentFrameID]);
    }
}
