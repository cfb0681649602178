using UnityEngine;

/// <summary>
/// Creates the text overlay from Resources only if no object with that exact name exists yet, so a
/// scene holds only one.
/// </summary>
public class AddTextOverlay : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if(GameObject.Find("_TextOverlay")==null) {
		GameObject overlay = (GameObject) Instantiate(Resources.Load("Prefabs/Control/_TextOverlay"));
		overlay.name = "_TextOverlay";
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
