/*
 * Creates a cylinder primitive 100 units along z with a random orientation and its renderer
 * switched off, as the object for a rendering test view; it keeps its default collider.
 */
using System;
using UnityEngine;

public class APPcylinder : SHGUIrenderingtestbase
{
    public APPcylinder()
        : base ("cylinder-VR-test-by-3.14")
    {
		cube = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
		// insideUnitSphere returns a point within radius 1, so after scaling each Euler angle lies
		// between -360 and 360.
		cube.transform.rotation =Quaternion.Euler(UnityEngine.Random.insideUnitSphere * 360);
		cube.gameObject.GetComponent<Renderer>().enabled = false;
		cube.transform.position = new Vector3(0, 0, 100);
		label = "CYLINDERVIRTUALREALITY";
    }
}
