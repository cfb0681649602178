/*
 * Every explosionsDelay seconds, removes one floor from the children recorded in Start and calls
 * Break on its BreakGlass, stopping once none remain.
 */
using System.Collections.Generic;
using UnityEngine;

public class explodeFloors : MonoBehaviour
{
	public float explosionsDelay = 6f;

	private float lastExplosion;

	private List<GameObject> listOfFloors = new List<GameObject>();

	private bool noMoreFloors;

	private int indexOfFloors;

	private void Awake()
	{
		lastExplosion = Time.time;
	}

	private void Start()
	{
		foreach (Transform item in base.transform)
		{
			listOfFloors.Add(item.gameObject);
		}
	}

	private void Update()
	{
		if (Time.time - lastExplosion > explosionsDelay && !noMoreFloors)
		{
			lastExplosion = Time.time;
			GameObject gameObject = pickRandomCube();
			BreakGlass breakGlass = (gameObject != null) ? gameObject.GetComponent<BreakGlass>() : null;
			// Checked after picking, so the tick that removes the last floor also sets
			// noMoreFloors.
			if (listOfFloors.Count == 0)
			{
				noMoreFloors = true;
			}
			if (!(gameObject == null) && !(breakGlass == null))
			{
				breakGlass.Break();
			}
		}
	}

	private GameObject pickRandomCube()
	{
		if (listOfFloors.Count > 0)
		{
			// indexOfFloors is never changed, so floors break in child order, not at random.
			GameObject gameObject = listOfFloors[indexOfFloors];
			listOfFloors.Remove(gameObject);
			return gameObject;
		}
		Debug.Log("0 capacity");
		return null;
	}
}
