/*
 * At start, every rigidbody under this object is tuned as a ragdoll part. Its drag is set and
 * RagdollMaterial is assigned to its collider. Then, based on the bone name after the first ':',
 * it resizes the capsule, sphere or box collider and sets character joint limits for arms and
 * head.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SuitGuyRagdollAdjuster : MonoBehaviour
{
	public bool AndThenITookAnArrowToTheKnee = false;
	public PhysicMaterial RagdollMaterial;
	private static Dictionary<string, int> bdy;

	// Use this for initialization
	void Start()
	{
		Rigidbody[] ragdolls = GetComponentsInChildren<Rigidbody>();
		foreach (var ragdoll in ragdolls)
		{
			var capsule = ragdoll.gameObject.GetComponent<CapsuleCollider>();
			var box = ragdoll.gameObject.GetComponent<BoxCollider>();
			var sphere = ragdoll.gameObject.GetComponent<SphereCollider>();
			var joint = ragdoll.gameObject.GetComponent<CharacterJoint>();

			ragdoll.drag = ragdoll.mass / 10.0f;
			// The second assignment wins, so drag is a fixed 6 whatever the mass.
			ragdoll.drag = 6f;
			ragdoll.GetComponent<Collider>().material = RagdollMaterial;

			// The name must contain ':', e.g. "Rig:LeftArm" yields "LeftArm". The part after a
			// second ':' is dropped.
			var s = ragdoll.gameObject.name.Split(':')[1];
			switch (s)
			{
				// Hips and any unlisted bone keep their collider and joint as they are.
				case "Hips":
					break;
				case "LeftUpLeg":
				case "RightUpLeg":
					capsule.radius = 0.08f;
					break;
				case "LeftLeg":
				case "RightLeg":
					capsule.radius = 0.060f;
					capsule.height = 0.3f;
					capsule.center = new Vector3(0f, 0.26f, 0f);
					break;
				// Limits are in degrees. Arms swing 10 on the first axis and 120 on the second,
				// and twist from -180 to 20.
				case "LeftArm":
				case "RightArm":
					capsule.radius = 0.06f;
					joint.swing1Limit = new SoftJointLimit { limit = 10 };
					joint.swing2Limit = new SoftJointLimit { limit = 120 };
					joint.lowTwistLimit = new SoftJointLimit { limit = -180 };
					joint.highTwistLimit = new SoftJointLimit { limit = 20 };
					break;
				case "LeftForeArm":
				case "RightForeArm":
					capsule.radius = 0.043f;
					capsule.center = new Vector3(0f, 0.17f, 0f);
					capsule.height = 0.25f;
					break;
				// The head gets a sphere collider of radius 0.122 and can swing 90 degrees on both
				// axes.
				case "Head":
					sphere.radius = 0.122f;
					joint.swing1Limit = new SoftJointLimit { limit = 90 };
					joint.swing2Limit = new SoftJointLimit { limit = 90 };
					break;
				case "Spine":
					box.size = new Vector3(0.34f, 0.46f, 0.22f);
					box.center = new Vector3(0f, 0.24f, 0f);
					break;
			}
		}
	}
}
