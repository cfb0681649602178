/*
 * Fades a red trail from opaque to transparent over lifeTime seconds after spawn, then destroys
 * the object. Example: 0.1 s after spawn, alpha is 1 - 0.1/0.4 = 0.75.
 */
using UnityEngine;

public class BulletShatter : MonoBehaviour {

	// Use this for initialization
	GameObject trail;
	TrailRenderer trailRenderer;

	float spawnTime = 0;
	float lifeTime = 0.4f;

	void Start () {

		trail = gameObject.transform.FindChild("Trail").gameObject;
		trailRenderer = trail.GetComponent<TrailRenderer>();

		spawnTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {

		if (Time.time - spawnTime > lifeTime) {
			Destroy (gameObject);
		}

		trailRenderer.material.SetColor ("_TintColor", new Color (1, 0, 0, 1 - (Time.time - spawnTime) / lifeTime));
	}
}
