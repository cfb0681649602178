// Stand-in for the Unity engine: meshes keep their vertex data as arrays; MeshFilter gives each object its own copy on first use.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Mesh : Object
    {
        Vector3[] vertexArray = new Vector3[0];
        List<int[]> subMeshes = new List<int[]> { new int[0] };

        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector4[] tangents { get; set; } = new Vector4[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public Color32[] colors32 { get; set; } = new Color32[0];
        public Bounds bounds { get; set; }

        public Vector3[] vertices
        {
            get { return (Vector3[])vertexArray.Clone(); }
            set
            {
                vertexArray = (Vector3[])value.Clone();
                RecalculateBounds();
            }
        }

        public int vertexCount
        {
            get { return vertexArray.Length; }
        }

        public int subMeshCount
        {
            get { return subMeshes.Count; }
        }

        public int[] triangles
        {
            get
            {
                var all = new List<int>();
                foreach (int[] part in subMeshes) all.AddRange(part);
                return all.ToArray();
            }
            set { subMeshes = new List<int[]> { (int[])value.Clone() }; }
        }

        public int[] GetTriangles(int subMesh)
        {
            return (int[])subMeshes[subMesh].Clone();
        }

        public int[] GetIndices(int subMesh)
        {
            return GetTriangles(subMesh);
        }

        public void Clear()
        {
            vertexArray = new Vector3[0];
            subMeshes = new List<int[]> { new int[0] };
            normals = new Vector3[0];
            tangents = new Vector4[0];
            uv = new Vector2[0];
            colors = new Color[0];
            colors32 = new Color32[0];
            bounds = new Bounds();
        }

        public void RecalculateBounds()
        {
            bounds = BoundsOf(vertexArray);
        }

        // The smallest box that holds all the points.
        internal static Bounds BoundsOf(IList<Vector3> points)
        {
            if (points.Count == 0) return new Bounds();
            Vector3 min = points[0], max = points[0];
            foreach (Vector3 p in points)
            {
                min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
                max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }

        internal void CopyFrom(Mesh source)
        {
            if (source == null) return;
            vertexArray = (Vector3[])source.vertexArray.Clone();
            subMeshes = source.subMeshes.ConvertAll(part => (int[])part.Clone());
            normals = (Vector3[])source.normals.Clone();
            tangents = (Vector4[])source.tangents.Clone();
            uv = (Vector2[])source.uv.Clone();
            colors = (Color[])source.colors.Clone();
            colors32 = (Color32[])source.colors32.Clone();
            bounds = source.bounds;
        }
    }

    public class MeshFilter : Component
    {
        Mesh shared;
        bool owned;

        public Mesh sharedMesh
        {
            get { return shared; }
            set
            {
                shared = value;
                owned = false;
            }
        }

        public Mesh mesh
        {
            get
            {
                if (!owned && shared != null)
                {
                    var copy = new Mesh();
                    copy.CopyFrom(shared);
                    copy.name = shared.name + " Instance";
                    shared = copy;
                }
                owned = true;
                return shared;
            }
            set
            {
                shared = value;
                owned = true;
            }
        }
    }
}
