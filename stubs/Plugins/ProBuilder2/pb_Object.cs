// Stand-in for the ProBuilder 2 plug-in: an editable mesh of quad faces whose coincident vertices are grouped.
using System.Linq;
using ProBuilder2.Common;
using UnityEngine;

public class pb_Object : MonoBehaviour
{
	private static int nextId;

	public int id = ++nextId;
	public Vector3[] vertices = new Vector3[0];
	public pb_Face[] faces = new pb_Face[0];
	public pb_IntArray[] sharedIndices = new pb_IntArray[0];
	public Color[] colors = new Color[0];
	public Mesh msh;

	public static pb_Object CreateInstanceWithVerticesFaces(Vector3[] vertices, pb_Face[] faces)
	{
		GameObject go = new GameObject("pb_Object");
		go.AddComponent<MeshFilter>();
		go.AddComponent<MeshRenderer>();
		pb_Object pb = go.AddComponent<pb_Object>();
		pb.vertices = vertices;
		pb.faces = faces;
		pb.colors = Enumerable.Repeat(Color.white, vertices.Length).ToArray();
		pb.sharedIndices = Enumerable.Range(0, vertices.Length)
			.GroupBy(i => vertices[i])
			.Select(g => new pb_IntArray(g.ToArray()))
			.ToArray();
		return pb;
	}

	public void SetName(string name)
	{
		gameObject.name = name;
	}

	public void SetFaceMaterial(pb_Face[] faces, Material material)
	{
		foreach (pb_Face face in faces)
			face.material = material;
	}

	public void SetColors(Color[] colors)
	{
		this.colors = colors;
	}

	public Vector3[] GetVertices(int[] indices)
	{
		return indices.Select(i => vertices[i]).ToArray();
	}

	public Vector3[] GetVertices(pb_Face face)
	{
		return GetVertices(face.distinctIndices);
	}

	/// <summary>
	/// One triangle list holds all faces, so face materials go unused; ProBuilder makes a submesh
	/// per material.
	/// </summary>
	public void ToMesh()
	{
		msh = new Mesh();
		msh.vertices = vertices;
		msh.triangles = faces.SelectMany(f => f.indices).ToArray();
		GetComponent<MeshFilter>().sharedMesh = msh;
	}

	/// <summary>
	/// Unlike ProBuilder's, this Refresh does not rebuild UVs, normals or tangents.
	/// </summary>
	public void Refresh()
	{
		if (msh == null) ToMesh();
		msh.vertices = vertices;
		msh.colors = colors;
	}
}
