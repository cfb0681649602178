/*
 * Extension helpers: a linear membership test on a Transform array, a Vector3 component sum, and a
 * viewport visibility check.
 */
using UnityEngine;

namespace ProGrids2
{
	public static class PGExtensions
	{
		public static bool Contains(this Transform[] t_arr, Transform t)
		{
			for (int i = 0; i < t_arr.Length; i++)
			{
				if (t_arr[i] == t)
					return true;
			}
			return false;
		}

		public static float Sum(this Vector3 v)
		{
			return v[0] + v[1] + v[2];
		}

		public static bool InFrustum(this Camera cam, Vector3 point)
		{
			var vp = cam.WorldToViewportPoint(point);

			// z >= 0 rejects points behind the camera.
			return vp.x >= 0f && vp.x <= 1f && vp.y >= 0f && vp.y <= 1f && vp.z >= 0f;
		}
	}
}
