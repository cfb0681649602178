using UnityEngine;

/// <summary>
/// A pointer that follows Target around its Pivot at a limited turn speed, keeping its own distance
/// from the pivot. A target more than MaxAngle to the side of the pivot is out of sight: the
/// pointer waits and OnTargetPositionCorrect gets the angle (positive to the left) so the owner
/// can turn.
/// </summary>
public class BriraroAiTarget : MonoBehaviour
{
	public Transform Target;

	public float TurnSpeed = 180f;

	public float MaxAngle = 60f;

	protected bool isTargetInSight;

	protected Vector3 TargetPosition;

	public virtual Transform Pivot
	{
		get { return transform.parent; }
	}

	public bool IsTargetInSight()
	{
		return isTargetInSight;
	}

	protected virtual void OnTargetPositionCorrect(float angle)
	{
	}

	void LateUpdate()
	{
		Transform pivot = Pivot;
		if (Target == null || pivot == null)
		{
			isTargetInSight = false;
			return;
		}
		TargetPosition = Target.position;
		Vector3 toTarget = TargetPosition - pivot.position;
		float angle = GetSideAngle(pivot.forward, toTarget);
		isTargetInSight = Mathf.Abs(angle) <= MaxAngle;
		if (!isTargetInSight)
		{
			OnTargetPositionCorrect(angle);
			return;
		}
		Vector3 toThis = transform.position - pivot.position;
		Vector3 turned = Vector3.RotateTowards(toThis, toTarget, TurnSpeed * Mathf.Deg2Rad * Time.deltaTime, 0f);
		transform.position = pivot.position + turned.normalized * toThis.magnitude;
	}

	/// <summary>
	/// Horizontal angle in degrees from forward to direction, positive when direction lies left.
	/// </summary>
	static float GetSideAngle(Vector3 forward, Vector3 direction)
	{
		float difference = Mathf.Atan2(forward.x, forward.z) - Mathf.Atan2(direction.x, direction.z);
		return Mathf.Atan2(Mathf.Sin(difference), Mathf.Cos(difference)) * Mathf.Rad2Deg;
	}
}
