// Stand-in for the ProBuilder 2 plug-in: vector helpers.
using UnityEngine;

namespace ProBuilder2.Math
{
	public static class pb_Math
	{
		// The normal of the plane through the first three points.
		public static Vector3 Normal(Vector3[] points)
		{
			return Vector3.Cross(points[1] - points[0], points[2] - points[0]).normalized;
		}
	}
}
