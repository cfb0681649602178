// Stand-in for the ProBuilder 2 plug-in: builds shapes as pb_Objects.
using UnityEngine;
using ProBuilder2.Common;

public static class pb_Shape_Generator
{
	// Outward normal, then two edge directions whose cross product is that normal.
	private static readonly Vector3[,] cubeSides =
	{
		{ Vector3.right, Vector3.up, Vector3.forward },
		{ Vector3.left, Vector3.forward, Vector3.up },
		{ Vector3.up, Vector3.forward, Vector3.right },
		{ Vector3.down, Vector3.right, Vector3.forward },
		{ Vector3.forward, Vector3.right, Vector3.up },
		{ Vector3.back, Vector3.up, Vector3.right }
	};

	// Centred on the origin; each side is its own quad of four vertices.
	public static pb_Object CubeGenerator(Vector3 size)
	{
		Vector3[] vertices = new Vector3[24];
		pb_Face[] faces = new pb_Face[6];
		for (int side = 0; side < 6; side++)
		{
			Vector3 n = cubeSides[side, 0], u = cubeSides[side, 1], w = cubeSides[side, 2];
			int first = side * 4;
			vertices[first + 0] = Vector3.Scale(n - u - w, size) * 0.5f;
			vertices[first + 1] = Vector3.Scale(n + u - w, size) * 0.5f;
			vertices[first + 2] = Vector3.Scale(n - u + w, size) * 0.5f;
			vertices[first + 3] = Vector3.Scale(n + u + w, size) * 0.5f;
			faces[side] = new pb_Face(new int[] { first, first + 1, first + 2, first + 1, first + 3, first + 2 });
		}

		pb_Object pb = pb_Object.CreateInstanceWithVerticesFaces(vertices, faces);
		pb.SetName("Cube");
		pb.ToMesh();
		pb.Refresh();
		return pb;
	}
}
