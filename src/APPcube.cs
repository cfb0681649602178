/*
 * Creates a visible cube primitive 100 units along z, tilted by Euler angles (60, 45, 45), as the
 * object for a rendering test view, and gives it a mesh collider in place of its default collider.
 */
using System;
using UnityEngine;


public class APPcube: SHGUIrenderingtestbase
{

    public APPcube() : base ("cube-VR-test-by-3.14")
    {
		cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
		cube.transform.rotation = Quaternion.Euler(new Vector3(60f,45f,45f));
		cube.gameObject.GetComponent<Renderer>().enabled = true;
		cube.transform.position = new Vector3(0, 0, 100);
		// Unity's Destroy takes effect at the end of the frame, so the default collider is still
		// present when the MeshCollider is added.
		UnityEngine.Object.Destroy(cube.GetComponent<Collider>());
		cube.AddComponent<MeshCollider>();
		label = "CUBEVIRTUALREALITY";
    }


}
