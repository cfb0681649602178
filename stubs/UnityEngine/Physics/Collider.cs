// Stand-in for the Unity engine: colliders keep their shape settings, and a ray or an overlap query meets each by its
// shape (Physics); the inert physics tests no contact between them.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public PhysicMaterial material { get; set; }

        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        // Where a ray from origin along the unit direction first enters the shape; a ray that starts inside it does
        // not meet it, as in the engine. Here a capsule-shaped collider's; other shapes override it.
        internal virtual bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            var capsule = WorldCapsule();
            return capsule.HasValue && CapsuleRaycast(origin, direction, capsule.Value.centre, capsule.Value.axis, capsule.Value.height, capsule.Value.radius, out hit);
        }

        // The point of the shape nearest to a point (the point itself when the shape holds it); a collider without a
        // shape is nowhere near. Here a capsule-shaped collider's; other shapes override it.
        internal virtual Vector3 ClosestPoint(Vector3 point)
        {
            var capsule = WorldCapsule();
            if (!capsule.HasValue)
                return new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
            return CapsuleClosest(point, capsule.Value.centre, capsule.Value.axis, capsule.Value.height, capsule.Value.radius);
        }

        // A capsule-shaped collider's capsule in world space; none for the other shapes.
        internal virtual (Vector3 centre, Vector3 axis, float height, float radius)? WorldCapsule()
        {
            return null;
        }

        // A capsule along the object's axis (0 x, 1 y, 2 z) in world space: the height follows the scale along that
        // axis, the radius the larger of the other two.
        internal (Vector3 centre, Vector3 axis, float height, float radius) CapsuleAlong(int direction, Vector3 center, float height, float radius)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 axis = direction == 0 ? transform.right : direction == 2 ? transform.forward : transform.up;
            float across = Mathf.Max(Mathf.Abs(scale[(direction + 1) % 3]), Mathf.Abs(scale[(direction + 2) % 3]));
            return (transform.TransformPoint(center), axis, height * Mathf.Abs(scale[direction]), radius * across);
        }

        internal RaycastHit Hit(Vector3 origin, Vector3 direction, float distance, Vector3 normal)
        {
            return new RaycastHit { point = origin + direction * distance, normal = normal.normalized, distance = distance, collider = this };
        }

        // The distance at which a ray from outside a sphere enters it.
        internal static bool SphereEntry(Vector3 origin, Vector3 direction, Vector3 centre, float radius, out float distance)
        {
            Vector3 fromCentre = origin - centre;
            float b = Vector3.Dot(fromCentre, direction), c = fromCentre.sqrMagnitude - radius * radius;
            distance = -b - Mathf.Sqrt(Mathf.Max(b * b - c, 0f));
            return c > 0f && b * b >= c && distance >= 0f;
        }

        // A capsule is the points within radius of the segment along the (unit) axis through centre: a ray from
        // outside enters it first where it enters either end's sphere or the side between them.
        internal bool CapsuleRaycast(Vector3 origin, Vector3 direction, Vector3 centre, Vector3 axis, float height, float radius, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            float half = Mathf.Max(height * 0.5f - radius, 0f);
            Vector3 bottom = centre - axis * half, top = centre + axis * half;
            if ((origin - Closest(bottom, axis, half * 2f, origin)).sqrMagnitude < radius * radius)
                return false;
            float best = float.PositiveInfinity, distance;
            if (SphereEntry(origin, direction, bottom, radius, out distance))
                best = distance;
            if (SphereEntry(origin, direction, top, radius, out distance))
                best = Mathf.Min(best, distance);
            Vector3 offset = origin - bottom;
            Vector3 offsetAcross = offset - axis * Vector3.Dot(offset, axis), directionAcross = direction - axis * Vector3.Dot(direction, axis);
            float a = directionAcross.sqrMagnitude, b = Vector3.Dot(offsetAcross, directionAcross), c = offsetAcross.sqrMagnitude - radius * radius;
            if (a > 1e-12f && b * b >= a * c)
            {
                distance = (-b - Mathf.Sqrt(b * b - a * c)) / a;
                float along = Vector3.Dot(offset + direction * distance, axis);
                if (distance >= 0f && along >= 0f && along <= half * 2f)
                    best = Mathf.Min(best, distance);
            }
            if (float.IsPositiveInfinity(best))
                return false;
            Vector3 point = origin + direction * best;
            hit = Hit(origin, direction, best, point - Closest(bottom, axis, half * 2f, point));
            return true;
        }

        // The nearest point of the capsule of radius around the segment along the (unit) axis through centre.
        internal static Vector3 CapsuleClosest(Vector3 point, Vector3 centre, Vector3 axis, float height, float radius)
        {
            float half = Mathf.Max(height * 0.5f - radius, 0f);
            Vector3 core = Closest(centre - axis * half, axis, half * 2f, point), away = point - core;
            return away.magnitude <= radius ? point : core + away.normalized * radius;
        }

        // The nearest point of a box given in the object's own space by its centre and size.
        internal Vector3 BoxClosest(Vector3 point, Vector3 centre, Vector3 size)
        {
            Vector3 local = transform.InverseTransformPoint(point) - centre;
            for (int i = 0; i < 3; i++)
                local[i] = Mathf.Clamp(local[i], -Mathf.Abs(size[i]) * 0.5f, Mathf.Abs(size[i]) * 0.5f);
            return transform.TransformPoint(local + centre);
        }

        static Vector3 Closest(Vector3 start, Vector3 axis, float length, Vector3 point)
        {
            return start + axis * Mathf.Clamp(Vector3.Dot(point - start, axis), 0f, length);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        public Bounds bounds
        {
            get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); }
        }

        // The ray in the box's own space, where its faces are the slabs between ±size/2 on each axis.
        internal override bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            Vector3 start = transform.InverseTransformPoint(origin) - center, along = transform.InverseTransformVector(direction);
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            int face = 0;
            for (int i = 0; i < 3; i++)
            {
                float half = Mathf.Abs(size[i]) * 0.5f;
                if (Mathf.Abs(along[i]) < 1e-12f)
                {
                    if (Mathf.Abs(start[i]) > half)
                        return false;
                    continue;
                }
                float near = (-half * Mathf.Sign(along[i]) - start[i]) / along[i], far = (half * Mathf.Sign(along[i]) - start[i]) / along[i];
                if (near > enter)
                {
                    enter = near;
                    face = i;
                }
                exit = Mathf.Min(exit, far);
            }
            if (enter < 0f || enter > exit)
                return false;
            Vector3 normal = Vector3.zero;
            normal[face] = -Mathf.Sign(along[face]);
            hit = Hit(origin, direction, enter, transform.rotation * normal);
            return true;
        }

        internal override Vector3 ClosestPoint(Vector3 point)
        {
            return BoxClosest(point, center, size);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        // The radius grows with the largest scale, so the sphere stays round.
        float WorldRadius()
        {
            Vector3 scale = transform.lossyScale;
            return radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z));
        }

        internal override bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            Vector3 centre = transform.TransformPoint(center);
            if (!SphereEntry(origin, direction, centre, WorldRadius(), out float distance))
                return false;
            hit = Hit(origin, direction, distance, origin + direction * distance - centre);
            return true;
        }

        internal override Vector3 ClosestPoint(Vector3 point)
        {
            return CapsuleClosest(point, transform.TransformPoint(center), Vector3.up, 0f, WorldRadius());
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;

        internal override (Vector3 centre, Vector3 axis, float height, float radius)? WorldCapsule()
        {
            return CapsuleAlong(direction, center, height, radius);
        }
    }

    public class MeshCollider : Collider
    {
        Mesh mesh;
        bool meshSet;

        // Until one is set, the mesh of the object's MeshFilter, as the engine gives a collider added beside one.
        public Mesh sharedMesh
        {
            get { return meshSet ? mesh : GetComponent<MeshFilter>()?.sharedMesh; }
            set
            {
                mesh = value;
                meshSet = true;
            }
        }

        public bool convex { get; set; }

        // The nearest triangle that the ray meets on its front (the side from which its corners wind clockwise), in
        // the mesh's own space.
        internal override bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            Mesh shape = sharedMesh;
            if (shape == null)
                return false;
            Vector3 start = transform.InverseTransformPoint(origin), along = transform.InverseTransformVector(direction);
            Vector3[] points = shape.vertices;
            int[] triangles = shape.triangles;
            float best = float.PositiveInfinity;
            int found = -1;
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                Vector3 corner = points[triangles[i]], edge1 = points[triangles[i + 1]] - corner, edge2 = points[triangles[i + 2]] - corner;
                Vector3 across = Vector3.Cross(along, edge2);
                float det = Vector3.Dot(edge1, across);
                if (det <= 1e-12f)
                    continue;
                Vector3 fromCorner = start - corner, turn = Vector3.Cross(fromCorner, edge1);
                float u = Vector3.Dot(fromCorner, across) / det, v = Vector3.Dot(along, turn) / det, distance = Vector3.Dot(edge2, turn) / det;
                if (u >= 0f && v >= 0f && u + v <= 1f && distance >= 0f && distance < best)
                {
                    best = distance;
                    found = i;
                }
            }
            if (found < 0)
                return false;
            Vector3 a = transform.TransformPoint(points[triangles[found]]);
            hit = Hit(origin, direction, best, Vector3.Cross(transform.TransformPoint(points[triangles[found + 1]]) - a, transform.TransformPoint(points[triangles[found + 2]]) - a));
            hit.triangleIndex = found / 3;
            return true;
        }

        // By the mesh's bounds.
        internal override Vector3 ClosestPoint(Vector3 point)
        {
            Mesh shape = sharedMesh;
            return shape == null ? base.ClosestPoint(point) : BoxClosest(point, shape.bounds.center, shape.bounds.size);
        }
    }

    public class PhysicMaterial : Object
    {
    }
}
