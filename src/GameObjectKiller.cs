/*
 * Destroys any object entering this trigger unless it is tagged Player.
 */
using UnityEngine;

public class GameObjectKiller : MonoBehaviour
{
	private void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag != "Player")
		{
			Object.Destroy(col.gameObject);
		}
	}
}
