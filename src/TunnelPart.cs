using UnityEngine;

/*
* place starting end ending game objects to tunnel layout
*/
public class TunnelPart : MonoBehaviour
{
	public GameObject StartPoint;
	public GameObject EndPoint;
	public GameObject TunnelPrefab;

	[HideInInspector]
	public Vector3 StartPosition
	{
		get { return this.StartPoint.transform.position; }
	}

	[HideInInspector]
	public Vector3 EndPosition
	{
		get { return this.EndPoint.transform.position; }
	}
}
