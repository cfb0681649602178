/*
 * When this object touches anything on the Environment layer, it removes this component and passes
 * the object to chopScript.ChopRagDollSUPERHOT with a null material.
 */
using System;
using UnityEngine;

public class CutPartOnCollision : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnCollisionEnter(Collision col)
	{
		if (col.gameObject.layer == LayerMask.NameToLayer("Environment"))
		{
			UnityEngine.Object.Destroy(this);
			chopScript.ChopRagDollSUPERHOT(base.gameObject, null);
		}
	}
}
