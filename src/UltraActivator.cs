/*
 * On Awake, switches the active level flow: under the LevelFlowControls object, it deactivates the
 * child named LevelFlowControl and activates LevelFlowControlUltra.
 */
using System.Linq;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class UltraActivator : MonoBehaviour {

	// Use this for initialization
	void Awake() {
		var storyScene = GameObject.Find("LevelFlowControls");

		// Passing true includes inactive children, so the Ultra object is found even while
		// disabled.
		var allChildren = storyScene.GetComponentsInChildren<Transform>(true);

		var controlStory = allChildren.FirstOrDefault(x => x.gameObject.name == "LevelFlowControl");
		if(controlStory != null)
			controlStory.gameObject.SetActive(false);

		var controlUltra = allChildren.FirstOrDefault(x => x.gameObject.name == "LevelFlowControlUltra");
		if (controlUltra != null)
			controlUltra.gameObject.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
