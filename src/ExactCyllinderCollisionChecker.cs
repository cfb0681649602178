/*
 * Refines a sphere or capsule trigger into an exact vertical-cylinder test. Tagged rigidbodies
 * entering faster than 0.2 units/s, and bullets registered directly, are listed. Each frame the
 * first listed object inside the cylinder raises OnExactCollision. Objects leave the list on
 * trigger exit or through a periodic null sweep.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ExactCyllinderCollisionChecker : MonoBehaviour {

	public float centerY = 0.0f;
	public float exactRadius = 0.2f;
	public float exactHeight = 1.4f;
	public List<GameObject> _bodies;
	private Collider _capsule;
	public List<String> Tags = new List<string>();
	private int waiter = 5;

	public delegate void ExactCollisionDelegate (GameObject go);
	public event ExactCollisionDelegate OnExactCollision;
	// Use this for initialization
	void Start () {
		_bodies = new List<GameObject>();
		_capsule = gameObject.GetComponent<SphereCollider>();
		if (_capsule == null)
		_capsule = gameObject.GetComponent<CapsuleCollider>();

	}
	
	// Update is called once per frame
	void Update () {
		Vector3 checkerPos = transform.position;
		for (int i = 0; i < _bodies.Count; i++) {
			if(_bodies[i] == null) continue; 
				Vector3 bodyPos = _bodies[i].transform.position;
				// Arguments are passed in the order of the parameter names, so the centre
				// offset is applied to the checker.
				if (CheckCapsuleCollision(checkerPos, bodyPos) && Tags.Any(_bodies[i].CompareTag)) {
					// A matching but disabled bullet ends the scan for this frame without raising
					// the event, and at most one hit is reported per frame.
					if (_bodies[i].GetComponent<Bullet>() != null && !_bodies[i].GetComponent<Bullet>().enabled) return;
					if (OnExactCollision != null) OnExactCollision(_bodies[i]);
					return;
				}

		}
	}

	void FixedUpdate() {
		waiter--;
		if (waiter < 0) {
			// Removes at most one null entry, on the sixth fixed step and then every eleventh.
			_bodies.Remove( null );
			waiter = 10;
		}
	}

	bool CheckCapsuleCollision(Vector3 checkerPos, Vector3 bodyPos) {
		// Only object centres are compared: horizontal distance against the radius, and vertical
		// distance from the centerY-shifted checker against half the height, e.g. height 1.4
		// allows 0.7 either way.
		if (
			Vector2.Distance(new Vector2 (checkerPos.x, checkerPos.z),
			                 new Vector2 (bodyPos.x, bodyPos.z)) < exactRadius 
			&& Mathf.Abs( bodyPos.y - checkerPos.y - centerY   ) < exactHeight * 0.5f) {

			return true;
		}    
		
		return false;
	}

	void OnTriggerEnter(Collider col) {
		if (Tags.Any(col.CompareTag) && col.gameObject.GetComponent<Rigidbody>() != null)
			if(col.gameObject.GetComponent<Rigidbody>().velocity.magnitude > 0.2f)
				_bodies.Add(col.gameObject);
	}

	public void RegisterBullet( GameObject bullet ) {
		_bodies.Add(bullet);
	}

	void OnTriggerExit(Collider col) {
		if (_bodies.Contains(col.gameObject)) _bodies.RemoveAll( x => { return x == col.gameObject; } );
	}
}
