/*
 * Each frame, writes the length between this object and its spring joint's connected body to a
 * shared static.
 */
using UnityEngine;

public class ChainForceMeter : MonoBehaviour 
{
	public static float Distance = 0;

	private void Start()
	{
	
	}

	private void Update()
	{
		Distance = (GetComponent<SpringJoint>().connectedBody.position - transform.position).magnitude;

	}
}
