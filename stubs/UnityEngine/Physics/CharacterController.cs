// Stand-in for the Unity engine: a character controller that moves its transform by the asked motion, with nothing to
// collide with; a ray or an overlap query meets it as an upright capsule.
namespace UnityEngine
{
    public class CharacterController : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public Vector3 center { get; set; }
        public Vector3 velocity { get; private set; }

        public CollisionFlags Move(Vector3 motion)
        {
            transform.position += motion;
            velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
            return CollisionFlags.None;
        }

        // In world space: an upright capsule whose height follows the vertical scale, its radius the larger across.
        (Vector3 centre, float height, float radius) WorldShape()
        {
            Vector3 scale = transform.lossyScale;
            return (transform.TransformPoint(center), height * Mathf.Abs(scale.y), radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.z)));
        }

        internal override bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
        {
            var shape = WorldShape();
            return CapsuleRaycast(origin, direction, shape.centre, transform.up, shape.height, shape.radius, out hit);
        }

        internal override Vector3 ClosestPoint(Vector3 point)
        {
            var shape = WorldShape();
            return CapsuleClosest(point, shape.centre, transform.up, shape.height, shape.radius);
        }
    }

    public class ControllerColliderHit
    {
    }
}
