/*
 * When an object tagged Player enters the trigger, this plays the doors' transformer distributor,
 * and skips it if that component is absent.
 */
using UnityEngine;

public class TrainTakeOver : MonoBehaviour {

	public GameObject doors;

	void Start () {
		
	}

	void Update () {
	
	}

	void OnTriggerEnter(Collider other) {

		if (other.tag == "Player") {
			ObjectTransformerDistributor otd = doors.GetComponent<ObjectTransformerDistributor>();
			
			if (otd != null) {
				otd.Play();
			}
		}
	}
}
