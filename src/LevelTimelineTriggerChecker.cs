/*
 * Keeps a list of colliders tagged WatchedTag that are inside this trigger, and ObjectHasEntered
 * is true while that list is not empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelTimelineTriggerChecker : MonoBehaviour
{
	public string WatchedTag = string.Empty;

	private List<Collider> currentlyCollidingObjects = new List<Collider>();

	private bool triggered;

	public bool ObjectHasEntered
	{
		get
		{
			return currentlyCollidingObjects.Count > 0;
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag(WatchedTag))
		{
			currentlyCollidingObjects.Add(other);
			triggered = true;
		}
	}

	private void OnTriggerStay(Collider other)
	{
		if (!triggered && other.CompareTag(WatchedTag))
		{
			currentlyCollidingObjects.RemoveAll((Collider x) => x == other);
			triggered = true;
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.CompareTag(WatchedTag))
		{
			// Removes every entry for this collider, including any added by repeated enters.
			currentlyCollidingObjects.RemoveAll((Collider x) => x == other);
		}
	}
}
