// Stand-in for the ProBuilder 2 plug-in: face lookup and vertex moves on a pb_Object.
using System.Collections.Generic;
using System.Linq;
using ProBuilder2.Common;
using UnityEngine;

namespace ProBuilder2.MeshOperations
{
	public static class pb_Object_Utility
	{
		public static bool FaceWithTriangle(pb_Object pb, int[] triangle, out pb_Face face)
		{
			for (int f = 0; f < pb.faces.Length; f++)
			{
				int[] indices = pb.faces[f].indices;
				for (int i = 0; i + 2 < indices.Length; i += 3)
				{
					if (indices[i] == triangle[0] && indices[i + 1] == triangle[1] && indices[i + 2] == triangle[2])
					{
						face = pb.faces[f];
						return true;
					}
				}
			}
			face = null;
			return false;
		}

		public static Vector3[] VerticesInWorldSpace(pb_Object pb, int[] indices)
		{
			return indices.Select(i => pb.transform.TransformPoint(pb.vertices[i])).ToArray();
		}

		// Moves the given vertices, and every vertex sharing their position, by a local offset.
		public static void TranslateVertices(pb_Object pb, int[] indices, Vector3 offset)
		{
			HashSet<int> moved = new HashSet<int>();
			foreach (int index in indices)
			{
				pb_IntArray shared = pb.sharedIndices.FirstOrDefault(s => s.array.Contains(index));
				int[] group = shared != null ? shared.array : new int[] { index };
				foreach (int i in group)
				{
					if (moved.Add(i))
						pb.vertices[i] += offset;
				}
			}
		}
	}
}
