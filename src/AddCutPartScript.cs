using UnityEngine;

/// <summary>
/// Adds CutPartOnCollision to this object and all of its descendants once, at start.
/// </summary>
public class AddCutPartScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		Transform[] trans = gameObject.transform.GetComponentsInChildren<Transform>();
	
		foreach(Transform child in trans)
		{
			child.gameObject.AddComponent<CutPartOnCollision>();
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
