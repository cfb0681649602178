// Stand-in for the Unity engine: meshes keep their vertex data as arrays; MeshFilter gives each object its own copy on first use.
using System.Collections.Generic;
using System.Linq;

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

        /// <summary>
        /// Unlike Unity, which rejects triangles that refer to vertices out of range, this stub
        /// stores any indices it is given.
        /// </summary>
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

        // The engine's own mesh of a primitive, as big as its collider: a cube of side 1, a sphere of radius 0.5, an
        // upright capsule and cylinder of radius 0.5 and height 2, a plane of 10 by 10 facing up and a quad of 1 by 1
        // facing -z. Each triangle's corners wind clockwise seen from the side it faces.
        internal static Mesh Primitive(PrimitiveType type)
        {
            var points = new List<Vector3>();
            var triangles = new List<int>();
            switch (type)
            {
                case PrimitiveType.Cube:
                    foreach (Vector3 normal in new[] { Vector3.right, Vector3.left, Vector3.up, Vector3.down, Vector3.forward, Vector3.back })
                    {
                        Vector3 up = (normal.y == 0f ? Vector3.up : Vector3.forward) * 0.5f;
                        Face(points, triangles, normal * 0.5f, up, Vector3.Cross(normal, up));
                    }
                    break;
                case PrimitiveType.Plane:
                    Face(points, triangles, Vector3.zero, Vector3.forward * 5f, Vector3.right * 5f);
                    break;
                case PrimitiveType.Quad:
                    Face(points, triangles, Vector3.zero, Vector3.up * 0.5f, Vector3.right * 0.5f);
                    break;
                case PrimitiveType.Sphere:
                    Lathe(points, triangles, Arc(0f, -90f, 90f));
                    break;
                case PrimitiveType.Capsule:
                    Lathe(points, triangles, Arc(-0.5f, -90f, 0f).Concat(Arc(0.5f, 0f, 90f)).ToList());
                    break;
                case PrimitiveType.Cylinder:
                    Lathe(points, triangles, new List<Vector2> { new Vector2(0f, -1f), new Vector2(0.5f, -1f), new Vector2(0.5f, 1f), new Vector2(0f, 1f) });
                    break;
            }
            return new Mesh { name = type.ToString(), vertices = points.ToArray(), triangles = triangles.ToArray() };
        }

        // A rectangle around centre, facing the side of Cross(up, right).
        static void Face(List<Vector3> points, List<int> triangles, Vector3 centre, Vector3 up, Vector3 right)
        {
            int first = points.Count;
            points.AddRange(new[] { centre - right - up, centre + right - up, centre - right + up, centre + right + up });
            triangles.AddRange(new[] { 0, 3, 1, 3, 0, 2 }.Select(i => first + i));
        }

        // (distance from the axis, height) of the points of a half circle's arc of radius 0.5 around the given height.
        static List<Vector2> Arc(float height, float fromDegrees, float toDegrees)
        {
            var arc = new List<Vector2>();
            for (int step = 0; step <= 6; step++)
            {
                float angle = Mathf.Lerp(fromDegrees, toDegrees, step / 6f) * Mathf.Deg2Rad;
                arc.Add(new Vector2(0.5f * Mathf.Cos(angle), height + 0.5f * Mathf.Sin(angle)));
            }
            return arc;
        }

        // The surface that the profile (from the bottom up) sweeps as it turns around the y axis.
        static void Lathe(List<Vector3> points, List<int> triangles, List<Vector2> profile)
        {
            const int segments = 24;
            int first = points.Count;
            foreach (Vector2 ring in profile)
                for (int j = 0; j < segments; j++)
                {
                    float angle = j * 2f * Mathf.PI / segments;
                    points.Add(new Vector3(ring.x * Mathf.Cos(angle), ring.y, ring.x * Mathf.Sin(angle)));
                }
            for (int i = 0; i + 1 < profile.Count; i++)
                for (int j = 0; j < segments; j++)
                {
                    int a = first + i * segments + j, c = first + i * segments + (j + 1) % segments;
                    triangles.AddRange(new[] { a, a + segments, c, a + segments, c + segments, c });
                }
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
