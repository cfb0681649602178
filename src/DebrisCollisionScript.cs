/*
 * Gives debris one random impulse on its first collision and then destroys only this script
 * component, so later hits add nothing.
 */
using UnityEngine;

public class DebrisCollisionScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnCollisionEnter(Collision col) {
		// About 30% of hits get a strong push with an integer x from -12 to -3. The rest get a
		// mostly upward hop with x from -1 to 1 and z of -1 or 0.
		if(Random.value > 0.7) {
			this.GetComponent<Rigidbody>().AddForce(new Vector3(Random.Range(-12, -2), Random.Range(1.0f, 2.0f), Random.Range(-3, 5)), ForceMode.Impulse);
		} else {
			this.GetComponent<Rigidbody>().AddForce(new Vector3(Random.Range(-1, 2), Random.Range(2.0f, 4.0f), Random.Range(-1, 1)), ForceMode.Impulse);
		}

		Destroy(this);
	}

	// Update is called once per frame
	void Update () {
	}
}
