// Stand-in for the Exploder plug-in: object helpers.
using UnityEngine;

namespace Exploder
{
	public static class ExploderUtils
	{
		public static void SetVisible(GameObject obj, bool visible)
		{
			foreach (Renderer renderer in obj.GetComponentsInChildren<Renderer>())
				renderer.enabled = visible;
		}
	}
}
