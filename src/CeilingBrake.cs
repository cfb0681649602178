using UnityEngine;

/// <summary>
/// Lets a held ceiling piece fall once this brake is disabled.
/// </summary>
public class CeilingBrake : MonoBehaviour {

	public GameObject fallingObject;
	/// <summary>
	/// Turning off kinematic hands the object to physics, so it drops under gravity; a null
	/// reference is skipped.
	/// </summary>
	void OnDisable() {
		if(fallingObject!= null) {
		fallingObject.GetComponent<Rigidbody>().isKinematic=false;
		}
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
