using UnityEngine;

// Hands the player camera prefab's cameras to CameraManager.
public class StandardCameraPrefab : MonoBehaviour
{
	public Camera StandardCamera;
	public Camera BlacknessCamera;
}
