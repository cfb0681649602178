using UnityEngine;

/// <summary>
/// Body side of a legacy enemy: LookAtThing turns the Head bone towards a thing for a while.
/// </summary>
public class SimpleAIAnimationController : MonoBehaviour
{
	public Transform Head;

	Transform lookAtThing;

	float lookAtTimeLeft;

	public void LookAtThing(Transform thing, float duration)
	{
		lookAtThing = thing;
		lookAtTimeLeft = duration;
	}

	void LateUpdate()
	{
		if (lookAtThing == null || lookAtTimeLeft <= 0f || Head == null)
		{
			return;
		}
		lookAtTimeLeft -= Time.deltaTime;
		Head.LookAt(lookAtThing);
	}
}
