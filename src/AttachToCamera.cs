/*
 * Each LateUpdate puts this object one unit in front of the chosen camera, with the camera's
 * rotation. By default the camera is looked up by the WeaponCamera object name in Start.
 */
using UnityEngine;

public class AttachToCamera : MonoBehaviour {

	public Camera cam;

	public bool usePlayerCamera = true;

	// Use this for initialization
	void Start () {

		if (usePlayerCamera == true) {
			cam = GameObject.Find ("WeaponCamera").GetComponent<Camera> ();
		}
	}
	
	// Update is called once per frame
	void LateUpdate () {

		if (cam != null) {

			Quaternion rot = cam.transform.rotation;
			Vector3 pos = cam.transform.position;

			transform.position = pos;
			transform.rotation = rot;
			transform.position += transform.forward * 1;
		}
	}
}
