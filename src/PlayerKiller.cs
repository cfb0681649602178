/*
 * Kills any Player-tagged object entering this trigger, passing this object's position to Kill.
 */
using UnityEngine;

public class PlayerKiller : MonoBehaviour
{
	private void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "Player")
		{
			col.gameObject.GetComponent<PlayerActions>().Kill(base.transform.position);
		}
	}
}
