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

        // An upright capsule: along the object's y axis.
        internal override (Vector3 centre, Vector3 axis, float height, float radius)? WorldCapsule()
        {
            return CapsuleAlong(1, center, height, radius);
        }
    }

    public class ControllerColliderHit
    {
    }
}
