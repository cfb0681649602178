/*
 * Capsule rendering test: a hidden capsule primitive, randomly rotated and placed 100 units along
 * z, with its own label.
 */
using UnityEngine;

public class APPcapsule : SHGUIrenderingtestbase
{
	public APPcapsule() : base("capsule-VR-test-by-3.14")
	{
		goIndi = GameObject.CreatePrimitive(PrimitiveType.Capsule);
		goIndi.transform.rotation = Quaternion.Euler(Random.insideUnitSphere * 360f);
		goIndi.gameObject.GetComponent<Renderer>().enabled = false;
		goIndi.transform.position = new Vector3(0f, 0f, 100f);
		label = "CAPSULEVIRTUALREALITY";
	}
}
