/*
 * Spins the object about its local up axis at AngularSpeed degrees per second.
 */
using UnityEngine;

public class Propeller : MonoBehaviour 
{
	public float AngularSpeed;
	private void Start () 
	{
	
	}

	private void Update () 
	{
		this.transform.Rotate(Vector3.up, AngularSpeed * Time.deltaTime);
	}
}
