/*
 * A MonoBehaviour whose Start and Update callbacks have empty bodies.
 */
using UnityEngine;

public class MenuCameraAnimation : MonoBehaviour {

    void Start () {
		
	}
	
	void Update () {
		
	}
}
