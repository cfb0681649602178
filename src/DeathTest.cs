/*
 * Plays the object's Animation on the first frame the left mouse button is held; used blocks any
 * replay.
 */
using UnityEngine;

public class DeathTest : MonoBehaviour {

    bool used = false;
    void Start () {
	
	}
	
	void Update () {
	    if (Input.GetMouseButton(0) && used == false) {
            gameObject.GetComponent<Animation>().Play();
            used = true;

        }
	}
}
