/*
 * When the player enters, it breaks the linked glass at the player's position and zeroes the
 * player's velocity every frame for 0.1 s, then destroys the trigger.
 */
using UnityEngine;

public class BreakGlassTrigger : MonoBehaviour {

	public GameObject GlassToBreak;

	float collisionTime;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if (Time.time - collisionTime < 0.1f) {
			GameObject.FindWithTag ("Player").GetComponent<PlayerController> ().ResetVelocity ();
		} else if (collisionTime != 0) {
			// Once the 0.1 s window after contact is over, a nonzero collisionTime means the glass
			// has broken.
			Destroy (gameObject);
		}

	}


	void OnTriggerStay( Collider col ) {
		if (col.gameObject.tag == "Player") {
			// Only the first frame of contact acts; later stays see a nonzero collisionTime.
			if (collisionTime == 0) {
				collisionTime = Time.time;
				GameObject g = GameObject.FindWithTag ("Player");

				g.GetComponent<PlayerController> ().ResetVelocity ();
				GlassToBreak.GetComponent<BreakGlass> ().ImmediateBreak (col.gameObject.transform.position);
			}
		}
	}
}
