/*
 * Keeps a camera, taking the first one on this object or its children when none is set.
 */
using UnityEngine;

public class PhotoModeCamera : MonoBehaviour
{
	public Camera Camera;

	void Awake()
	{
		if (Camera == null)
		{
			Camera = GetComponentInChildren<Camera>();
		}
	}
}
