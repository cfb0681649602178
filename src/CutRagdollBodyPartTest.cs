/*
 * Chops BoneToChop with the enemy material loaded in Start, then removes itself. Time.time counts
 * from game start, so this fires on the first frame after the one-second mark.
 */
using System;
using UnityEngine;

public class CutRagdollBodyPartTest : MonoBehaviour
{
	private void Start()
	{
		this.chopfill = (Resources.Load("Materials/Enemy Materials/EnemyMaterial MAIN") as Material);
	}

	private void Update()
	{
		if (Time.time > this.delay)
		{
			UnityEngine.Object.Destroy(this);
			chopScript.ChopRagDollSUPERHOT(this.BoneToChop, this.chopfill);
		}
	}

	public GameObject BoneToChop;

	public Material chopfill;

	private float delay = 1f;
}
