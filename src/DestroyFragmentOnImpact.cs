/*
 * On any collision, with no layer check, spawns the black crystal shatter particles at this
 * object's position and rotation and destroys the whole object.
 */
using System;
using UnityEngine;

public class DestroyFragmentOnImpact : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnCollisionEnter(Collision col)
	{
		StaticParticles.InstantiateParticles(StaticParticles.CURRENT.BlackCrystalShatterParticles, base.transform.position, base.transform.rotation, null);
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
