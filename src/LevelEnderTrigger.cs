/*
 * When the player enters, this sets the ending flag on the scene's LevelFlowControl and removes
 * itself. If no such object exists, the trigger stays in place.
 */
using System;
using UnityEngine;

public class LevelEnderTrigger : MonoBehaviour
{
	void Start()
	{
	}

	void Update()
	{

	}

	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "Player")
		{
			var lfc = UnityEngine.Object.FindObjectOfType<LevelFlowControl>();
			if (lfc != null)
			{
				lfc.ENDINGTRIGGER = true;
				Destroy(gameObject);
			}
		}
	}
}
