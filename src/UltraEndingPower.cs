/*
 * Sets the current player's ULTRA flag while this component lives, clearing it on disable or on
 * End, which also destroys the component.
 */
using UnityEngine;

public class UltraEndingPower : MonoBehaviour {

	void Start(){
		PlayerActions.CURRENT.ULTRA = true;
	}

	void OnDisable(){
		PlayerActions.CURRENT.ULTRA = false;
	}

	void End(){
		PlayerActions.CURRENT.ULTRA = false;
		Destroy (this);
	}
	void Update (){
	}
}
