/*
 * Kills the player when an object named exactly "_Player" enters this trigger, passing this
 * object's position.
 */
using UnityEngine;

public class KillPlayer : MonoBehaviour 
{
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.name == "_Player")
			PlayerActions.CURRENT.Kill(transform.position, true);
	}
}
