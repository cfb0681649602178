using UnityEngine;

// Follows a camera with damping, in real time so that it keeps up while game time stands still.
public class DampedCameraFollower : MonoBehaviour
{
	public static DampedCameraFollower current;

	public Camera CameraToFollow;
	// How fast the gap closes: the share left after a second is e to the minus Damping.
	public float Damping = 20f;

	bool snapNextFrame;

	// Jumps to the camera at the end of this frame, after everything has moved.
	public static void Snap()
	{
		if (current != null)
		{
			current.snapNextFrame = true;
		}
	}

	// Jumps to the camera now.
	public static void SnapInstant()
	{
		if (current != null)
		{
			current.MoveTowardsCamera(1f);
		}
	}

	void Awake()
	{
		current = this;
	}

	void LateUpdate()
	{
		if (snapNextFrame)
		{
			snapNextFrame = false;
			MoveTowardsCamera(1f);
		}
		else
		{
			MoveTowardsCamera(1f - (float)System.Math.Exp(-Damping * Time.unscaledDeltaTime));
		}
	}

	void MoveTowardsCamera(float share)
	{
		if (CameraToFollow == null)
		{
			return;
		}
		Transform target = CameraToFollow.transform;
		transform.position = Vector3.Lerp(transform.position, target.position, share);
		transform.rotation = Quaternion.Slerp(transform.rotation, target.rotation, share);
	}
}
