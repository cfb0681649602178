// Stand-in for the Exploder plug-in's mesh cutter: it cuts nothing, so the list of pieces stays as it was given.
using System.Collections.Generic;
using UnityEngine;

namespace Exploder.MeshCutter
{
	public class CutterMesh
	{
		public Mesh mesh;
		public Vector3 centroid;
	}

	public class MeshCutter
	{
		private int maxVertices;
		private int maxTriangles;

		public void Init(int maxVertices, int maxTriangles)
		{
			this.maxVertices = maxVertices;
			this.maxTriangles = maxTriangles;
		}

		public void Cut(Mesh mesh, Transform meshTransform, Math.Plane plane, bool triangulateHoles, ref List<CutterMesh> meshes, Color crossSectionVertexColor, Vector4 crossSectionUV)
		{
		}
	}
}
