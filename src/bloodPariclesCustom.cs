/*
 * A short-lived blood burst. It loads a particle prefab from Resources and spawns five pushed
 * copies whenever more than 0.01 seconds have passed. It destroys its own GameObject half a second
 * after Start.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class bloodPariclesCustom : MonoBehaviour
{
	private float startTime;

	private GameObject particlePrefab;

	private float lastParticleShotTime = 0;

	// Use this for initialization
	void Start ()
	{
		particlePrefab = Resources.Load("Prefabs/Particles/bloodParticle") as GameObject;
		startTime = Time.time;
	}

	// Update is called once per frame
	void Update ()
	{
		// At most one five-particle burst runs per frame. Because lastParticleShotTime starts at
		// 0, the first Update fires a burst at once.
		if (Time.time - lastParticleShotTime > 0.01f)
		{
			lastParticleShotTime = Time.time;
			for (int i = 0; i < 5; ++i)
			{
				SpawnParticle();
			}
		}
		if (Time.time - startTime > 0.5f)
		{
			Object.Destroy(this.gameObject);
		}
	}

	private void SpawnParticle()
	{
		var newParticle = Object.Instantiate(particlePrefab, this.gameObject.transform.position, this.gameObject.transform.rotation) as GameObject;
		newParticle.GetComponent<Rigidbody>().AddForce(UnityEngine.Random.insideUnitSphere*0.01f + transform.forward * 0.01f, ForceMode.Impulse);
	}
}
