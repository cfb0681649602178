/*
 * Holds a bullet in a slowed state before slicing it. Setup cuts its Rigidbody velocity and
 * disables Bullet. Update waits delay seconds of scaled time, slices along the tangent, shakes the
 * glow and removes this component.
 */
using UnityEngine;

public class DelayedBulletSlice : MonoBehaviour
{
	private float delayTime = 0.025f;

	private float startTime;

	private Vector3 tangent;

	public void Setup(Vector3 tangentVector, float delay)
	{
		delayTime = delay;
		tangent = tangentVector;
		startTime = Time.time;
		// The factor is 0.2, so a velocity of (10, 0, -5) becomes (2, 0, -1).
		float num = 0.2f;
		base.gameObject.GetComponent<Rigidbody>().velocity = new Vector3(base.gameObject.GetComponent<Rigidbody>().velocity.x * num, base.gameObject.GetComponent<Rigidbody>().velocity.y * num, base.gameObject.GetComponent<Rigidbody>().velocity.z * num);
		Bullet component = base.gameObject.GetComponent<Bullet>();
		component.enabled = false;
	}

	private void Update()
	{
		if (Time.time - startTime > delayTime)
		{
			Bullet component = base.gameObject.GetComponent<Bullet>();
			component.SliceInHalf(tangent, 0f);
			PlayerActions.ShakeGlowReaction();
			Object.Destroy(this);
		}
	}
}
