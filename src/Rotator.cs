/*
 * Turns this object to match the standard camera every frame, and sets the shared ForceIK flag for
 * one named level.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
    public static bool ForceIK = false;

    void Start()
    {
        ForceIK = Application.loadedLevelName == "LevelTest#77 HackerRoom";
    }

    void Update()
    {
        Quaternion camRot = CameraManager.Instance.StandardCameraTransform.rotation;
        transform.rotation = camRot;
    }
}
