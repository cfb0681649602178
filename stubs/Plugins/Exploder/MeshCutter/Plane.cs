// Stand-in for the Exploder plug-in: the cutting plane, kept as a normal and a point on it.
using UnityEngine;

namespace Exploder.MeshCutter.Math
{
	public class Plane
	{
		public Vector3 Normal;
		public Vector3 Point;

		public Plane(Vector3 normal, Vector3 point)
		{
			Normal = normal;
			Point = point;
		}
	}
}
