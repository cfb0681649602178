/*
 * Every fireDelay seconds, takes a pooled cubePrefab copy, places it at the pose of a random child
 * recorded in Start, tags it EnemyBullet and activates it.
 */
using System.Collections.Generic;
using UnityEngine;

public class cubeClusterManipulator : MonoBehaviour
{
	public GameObject cubePrefab;

	private float lastShotTime;

	public float fireDelay = 2f;

	private float amountOfCubes = 5f;

	private List<GameObject> listOfCubes = new List<GameObject>();

	private void Awake()
	{
		lastShotTime = Time.time;
	}

	private void Start()
	{
		foreach (Transform item in base.transform)
		{
			listOfCubes.Add(item.gameObject);
		}
	}

	private void Update()
	{
		if (Time.time - lastShotTime > fireDelay)
		{
			lastShotTime = Time.time;
			GameObject gameObject = pickRandomCube();
			GameObject @object = PoolerScript.Instance.GetObject(cubePrefab);
			if (!(@object == null) && !(gameObject == null))
			{
				@object.name = "copyBox";
				@object.tag = "EnemyBullet";
				Debug.Log("Throwing box");
				@object.transform.position = gameObject.transform.position;
				@object.transform.rotation = gameObject.transform.rotation;
				// Integer Random.Range excludes the maximum, so the journey time is 2 to 6
				// seconds; it is set before SetActive.
				@object.GetComponent<moveObject>().timeDuringJourney = Random.Range(2, 7);
				@object.SetActive(true);
			}
		}
	}

	private void FixedUpdate()
	{
	}

	private GameObject pickRandomCube()
	{
		// Needs at least one child; the integer maximum Count is excluded.
		GameObject result = listOfCubes[Random.Range(0, listOfCubes.Count)];
		return result;
	}
}
