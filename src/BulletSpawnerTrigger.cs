using UnityEngine;

/// <summary>
/// Keeps the spawner off until the player enters the trigger. The trigger then turns it on once and
/// removes itself.
/// </summary>
public class BulletSpawnerTrigger : MonoBehaviour {

	public TestBulletSpawner spawner;

	// Use this for initialization
	void Start () {

		if (spawner != null) {
			spawner.gameObject.SetActive (false);	
		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter( Collider col ) {

		if (col.gameObject.tag != "Player")
			return;

		if (spawner != null) {
			spawner.gameObject.SetActive (true);
		}

		Destroy (gameObject);
	}
}
