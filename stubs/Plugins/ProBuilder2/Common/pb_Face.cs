// Stand-in for the ProBuilder 2 plug-in: a face is a list of triangle indices into its object's vertices.
using System.Linq;
using UnityEngine;

namespace ProBuilder2.Common
{
	public class pb_Face
	{
		public int[] indices;
		public int[] distinctIndices;
		public Material material;

		public pb_Face(int[] indices)
		{
			this.indices = indices;
			distinctIndices = indices.Distinct().ToArray();
		}

		public pb_Face(pb_Face other)
		{
			indices = (int[])other.indices.Clone();
			distinctIndices = (int[])other.distinctIndices.Clone();
			material = other.material;
		}

		public void ShiftIndicesToZero()
		{
			int min = indices.Min();
			indices = indices.Select(i => i - min).ToArray();
			distinctIndices = distinctIndices.Select(i => i - min).ToArray();
		}
	}

	// The indices of vertices that share one position.
	public class pb_IntArray
	{
		public int[] array;

		public pb_IntArray(int[] array)
		{
			this.array = array;
		}
	}
}
