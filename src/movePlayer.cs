/*
 * On contact with a Player-tagged object, stores a push target and marks itself hit. It kills the
 * player when killerBlock is set, or when killPlayerOnCrush is set and otherCrasher is also hit.
 */
using UnityEngine;

public class movePlayer : MonoBehaviour
{
	public float speedOfLerping = 0.1f;

	public bool killPlayerOnCrush;

	public bool killerBlock;

	public bool gotHit;

	public movePlayer otherCrasher;

	private Vector3 currentPos;

	private Vector3 newPos;

	private float timeStartedLerping;

	private bool isLerping;

	private GameObject player;

	public int pushingPower = 2;

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnCollisionEnter(Collision collisionInfo)
	{
		if (collisionInfo.gameObject.tag == "Player")
		{
			player = collisionInfo.gameObject;
			timeStartedLerping = Time.time;
			ContactPoint contactPoint = collisionInfo.contacts[0];
			currentPos = collisionInfo.gameObject.transform.position;
			// Only X moves: with normal.x 1 and pushingPower 2, the target is 2 units lower on X.
			newPos = new Vector3(currentPos.x + contactPoint.normal.x * (float)(-pushingPower), currentPos.y, currentPos.z);
			isLerping = true;
			gotHit = true;
			// otherCrasher must be assigned whenever killPlayerOnCrush is on.
			if (killPlayerOnCrush && gotHit && otherCrasher.gotHit)
			{
				PlayerActions.CURRENT.Kill(base.transform.position);
			}
			if (killerBlock)
			{
				PlayerActions.CURRENT.Kill(base.transform.position);
			}
		}
	}
}
