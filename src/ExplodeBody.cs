/*
 * Blows a body apart as soon as it starts. The head is shattered first and the cutter's
 * ExplosionForce is raised to 10000. Then every child BodyPartMeshCutter is removed, about one in
 * ten by cut and the rest by shatter.
 */
using UnityEngine;

public class ExplodeBody : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GetComponent<BodyMeshCutter>().GetBodyPart(BodyMeshCutter.BodyPart.Head).RemoveBodyPart(BodyPartMeshCutter.CutMode.Shatter);
		GetComponent<BodyMeshCutter>().ExplosionForce = 10000f;
		var bodyParts = GetComponent<BodyMeshCutter>().GetComponentsInChildren<BodyPartMeshCutter>();
		foreach (var bodyPart in bodyParts)
			bodyPart.RemoveBodyPart(Random.value > .9f ? BodyPartMeshCutter.CutMode.Cut : BodyPartMeshCutter.CutMode.Shatter);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
