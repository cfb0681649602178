// Stand-in for the Edelweiss Decal System plug-in: keeps the projectors of a decals mesh; target meshes are not projected.
using System.Collections.Generic;
using UnityEngine;

namespace Edelweiss.DecalSystem
{
	public class DecalProjector
	{
		public Vector3 Position;
		public Quaternion Rotation;
		public Vector3 Scale;
		public float CullingAngle;
		public float MeshOffset;
		public int UV1RectangleIndex;
		public int UV2RectangleIndex;

		public DecalProjector(Vector3 position, Quaternion rotation, Vector3 scale, float cullingAngle, float meshOffset, int uv1RectangleIndex, int uv2RectangleIndex)
		{
			Position = position;
			Rotation = rotation;
			Scale = scale;
			CullingAngle = cullingAngle;
			MeshOffset = meshOffset;
			UV1RectangleIndex = uv1RectangleIndex;
			UV2RectangleIndex = uv2RectangleIndex;
		}
	}

	public class DecalsMesh
	{
		public DS_Decals Decals;
		public List<DecalProjector> Projectors = new List<DecalProjector>();

		public DecalsMesh(DS_Decals decals)
		{
			Decals = decals;
		}

		public void AddProjector(DecalProjector projector)
		{
			Projectors.Add(projector);
		}

		public void RemoveProjector(DecalProjector projector)
		{
			Projectors.Remove(projector);
		}

		public void Add(Mesh mesh, Matrix4x4 worldToLocalMatrix, Matrix4x4 localToWorldMatrix)
		{
		}

		public void OffsetActiveProjectorVertices()
		{
		}
	}

	public class DecalsMeshCutter
	{
		/// <summary>
		/// Does nothing in this stub, whereas the plug-in clips the decal triangles gathered for
		/// the projectors against their bounding planes.
		/// </summary>
		public void CutDecalsPlanes(DecalsMesh decalsMesh)
		{
		}
	}

	public static class ProjectorRotationUtility
	{
		public static Quaternion ProjectorRotation(Vector3 forward, Vector3 upwards)
		{
			return Quaternion.LookRotation(forward, upwards);
		}
	}
}
