/*
 * Sets the startGarbageCrasher trigger on animatorButton from three sources: any collision, the K
 * key in Update, or a call to activateButton.
 */
using UnityEngine;

public class garbageButton : MonoBehaviour {


	public Animator animatorButton;
	void OnCollisionEnter(Collision collision) {

		animatorButton.SetTrigger("startGarbageCrasher");

		}

	// Update is called once per frame
	void Update () {

		if (Input.GetKeyDown(KeyCode.K)) {
		
		animatorButton.SetTrigger("startGarbageCrasher");

		}
	
	}

	public void activateButton() {

		animatorButton.SetTrigger("startGarbageCrasher");


	}
}
