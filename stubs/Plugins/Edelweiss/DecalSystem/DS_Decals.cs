// Stand-in for the Edelweiss Decal System plug-in: the decals component keeps its UV rectangles and renderers; no decal geometry is built.
using System.Collections.Generic;
using UnityEngine;

namespace Edelweiss.DecalSystem
{
	public class UVRectangle
	{
		public string name;
	}

	public class DecalsMeshRenderer : MonoBehaviour
	{
	}

	public class DS_Decals : MonoBehaviour
	{
		public UVRectangle[] uvRectangles = new UVRectangle[0];
		public List<DecalsMeshRenderer> DecalsMeshRenderers = new List<DecalsMeshRenderer>();

		public void UpdateDecalsMeshes(DecalsMesh decalsMesh)
		{
		}
	}
}
