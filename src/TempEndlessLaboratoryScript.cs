using UnityEngine;

/// <summary>
/// Has no behaviour; both methods are empty.
/// </summary>
public class TempEndlessLaboratoryScript : MonoBehaviour {
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
