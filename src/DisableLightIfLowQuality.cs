using UnityEngine;

/// <summary>
/// Has no behaviour; both methods are empty.
/// </summary>
public class DisableLightIfLowQuality : MonoBehaviour {
	void Start () {
	}
		
	// Update is called once per frame
	void Update () {
	
	}
}
