using UnityEngine;

/// <summary>
/// Turns the Head bone towards what the enemy looks at, after the animator has posed it. The
/// target set by PushLookAtTarget(Transform) stays until StopLooking; a point pushed with a
/// duration is looked at instead for that many seconds. The look blends in and out at LookSpeed
/// per second. Dead enemies look nowhere.
/// </summary>
public class BriraroAiLookAtController : MonoBehaviour
{
	public Transform Head;

	public BriraroAiLookAtTarget BriraroAiLookAtTarget;

	public float LookSpeed = 2f;

	Transform target;

	Vector3 distractionPoint;

	Vector3 lastLookPoint;

	float distractionTimeLeft;

	float weight;

	bool killed;

	public void PushLookAtTarget(Transform lookAt)
	{
		target = lookAt;
	}

	public void PushLookAtTarget(Vector3 point, float duration)
	{
		distractionPoint = point;
		distractionTimeLeft = duration;
	}

	public void StopLooking()
	{
		target = null;
		distractionTimeLeft = 0f;
	}

	public void UpdateIK()
	{
		distractionTimeLeft -= Time.deltaTime;
		weight = Mathf.MoveTowards(weight, IsLooking() ? 1f : 0f, LookSpeed * Time.deltaTime);
		Apply();
	}

	public void ForceInstantLook()
	{
		weight = IsLooking() ? 1f : 0f;
		if (IsLooking() && BriraroAiLookAtTarget != null)
		{
			BriraroAiLookAtTarget.transform.position = GetLookPoint();
		}
		Apply();
	}

	public void OnKill()
	{
		killed = true;
		weight = 0f;
	}

	bool IsLooking()
	{
		return !killed && (distractionTimeLeft > 0f || target != null);
	}

	Vector3 GetLookPoint()
	{
		return distractionTimeLeft > 0f ? distractionPoint : target.position;
	}

	void Apply()
	{
		if (Head == null || weight <= 0f)
		{
			return;
		}
		Vector3 point = lastLookPoint = IsLooking() ? GetLookPoint() : lastLookPoint;
		if (BriraroAiLookAtTarget != null)
		{
			BriraroAiLookAtTarget.Follow(point);
			point = BriraroAiLookAtTarget.transform.position;
		}
		Vector3 direction = point - Head.position;
		if (direction.sqrMagnitude > 0f)
		{
			Head.rotation = Quaternion.Slerp(Head.rotation, Quaternion.LookRotation(direction), weight);
		}
	}
}
