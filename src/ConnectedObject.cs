/*
 * Holds a reference to another GameObject; its Start and Update do nothing.
 */
using UnityEngine;

public class ConnectedObject : MonoBehaviour
{
	public GameObject connectedObject;

	private void Start()
	{
	}

	private void Update()
	{
	}
}
