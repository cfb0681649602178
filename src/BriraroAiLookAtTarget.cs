using UnityEngine;

/// <summary>
/// The point an enemy's head looks at. It glides after the wanted point at FollowSpeed, or jumps
/// there in ImmidiateMode.
/// </summary>
public class BriraroAiLookAtTarget : MonoBehaviour
{
	public bool ImmidiateMode;

	public float FollowSpeed = 5f;

	public void Follow(Vector3 point)
	{
		transform.position = ImmidiateMode ? point : Vector3.Lerp(transform.position, point, Mathf.Clamp01(FollowSpeed * Time.deltaTime));
	}
}
