/*
 * Pressing T once replaces the object with one physics object per triangle of its mesh, across all
 * submeshes, then destroys the original. Each piece copies its triangle's positions, normals and
 * UVs and uses its submesh's material. It goes on the Debris layer, gets an outward impulse and is
 * destroyed after 5 to 10 seconds.
 */
using System;
using UnityEngine;

public class SplitMeshIntoTriangles : MonoBehaviour
{
	private void SplitMesh()
	{
		MeshFilter component = base.GetComponent<MeshFilter>();
		MeshRenderer component2 = base.GetComponent<MeshRenderer>();
		Mesh mesh = component.mesh;
		Vector3[] vertices = mesh.vertices;
		Vector3[] normals = mesh.normals;
		Vector2[] uv = mesh.uv;
		for (int i = 0; i < mesh.subMeshCount; i++)
		{
			int[] triangles = mesh.GetTriangles(i);
			for (int j = 0; j < triangles.Length; j += 3)
			{
				Vector3[] array = new Vector3[3];
				Vector3[] array2 = new Vector3[3];
				Vector2[] array3 = new Vector2[3];
				for (int k = 0; k < 3; k++)
				{
					int num = triangles[j + k];
					array[k] = vertices[num];
					array3[k] = uv[num];
					array2[k] = normals[num];
				}
				Mesh mesh2 = new Mesh();
				mesh2.vertices = array;
				mesh2.normals = array2;
				mesh2.uv = array3;
				// Listing the three vertices in both winding orders makes the triangle visible
				// from both sides.
				mesh2.triangles = new int[]
				{
					0,
					1,
					2,
					2,
					1,
					0
				};
				// Names count triangles within each submesh, so j = 6 gives Triangle 2, and names
				// repeat across submeshes.
				GameObject gameObject = new GameObject("Triangle " + j / 3);
				gameObject.transform.position = base.transform.position;
				gameObject.transform.rotation = base.transform.rotation;
				gameObject.layer = LayerMask.NameToLayer("Debris");
				gameObject.AddComponent<MeshRenderer>().material = component2.materials[i];
				gameObject.AddComponent<MeshFilter>().mesh = mesh2;
				gameObject.AddComponent<BoxCollider>();
				gameObject.AddComponent<Rigidbody>().AddExplosionForce(1f, base.transform.position, 30f, 0f, ForceMode.Impulse);
				UnityEngine.Object.Destroy(gameObject, 5f + UnityEngine.Random.Range(0f, 5f));
			}
		}
		// The renderer is hidden at once, and Destroy removes the object at the end of the frame.
		component2.enabled = false;
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void Update()
	{
		if (!this.hasSplit && Input.GetKey(KeyCode.T))
		{
			this.SplitMesh();
			this.hasSplit = true;
		}
	}

	private bool hasSplit;
}
