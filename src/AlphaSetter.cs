using UnityEngine;

public class AlphaSetter : MonoBehaviour {
	
	public float TargetAlpha = 1f;
	
	// Use this for initialization
	void Start () {
		// Accessing .material makes a per-renderer copy, so only this object's alpha changes.
		gameObject.GetComponent<Renderer>().material.SetFloat ("_Alpha",TargetAlpha);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
