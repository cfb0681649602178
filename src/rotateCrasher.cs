using UnityEngine;

/// <summary>
/// Spins the object around its own up axis.
/// </summary>
public class rotateCrasher : MonoBehaviour {

	public float rotationSpeed;


	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		// rotationSpeed 1 gives 90 degrees per second of scaled time; 2 gives 180.
		transform.RotateAround(transform.position, transform.up, Time.deltaTime * 90f * rotationSpeed);
	
	}
}
