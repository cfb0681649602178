using UnityEngine;

/// <summary>
/// A block of glitch space. Once EffectRunning is set, every block flies into Target, shrinking
/// on the way, and switches itself off when it arrives. The flag is static: all blocks go
/// together.
/// </summary>
public class ClientBlock : MonoBehaviour
{
	public static bool EffectRunning = false;

	public Transform Target;

	public float Speed = 10f;

	float startDistance = -1f;

	Vector3 startScale;

	void Update()
	{
		if (!EffectRunning || Target == null)
		{
			return;
		}
		if (startDistance < 0f)
		{
			startDistance = Mathf.Max(Vector3.Distance(transform.position, Target.position), 0.001f);
			startScale = transform.localScale;
		}
		Vector3 delta = Target.position - transform.position;
		float step = Speed * Time.deltaTime;
		transform.position = delta.magnitude <= step ? Target.position : transform.position + delta.normalized * step;
		float distance = Vector3.Distance(transform.position, Target.position);
		transform.localScale = startScale * Mathf.Clamp01(distance / startDistance);
		if (distance <= 0f)
		{
			gameObject.SetActive(false);
		}
	}
}
