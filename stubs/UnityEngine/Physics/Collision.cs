// Stand-in for the Unity engine: the data of a collision; the inert physics makes none, a caller builds one to deliver it.
namespace UnityEngine
{
    /// <summary>
    /// Holds collision, contact and ray-hit data exactly as callers set it.
    /// </summary>
    public class Collision
    {
        public Collision(Collider collider, ContactPoint[] contacts, Vector3 relativeVelocity)
        {
            this.collider = collider;
            this.contacts = contacts;
            this.relativeVelocity = relativeVelocity;
        }

        public Collider collider { get; private set; }
        public ContactPoint[] contacts { get; private set; }
        public Vector3 relativeVelocity { get; private set; }

        public GameObject gameObject
        {
            get { return collider != null ? collider.gameObject : null; }
        }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }

    public struct ContactPoint
    {
        public ContactPoint(Vector3 point, Vector3 normal)
        {
            this.point = point;
            this.normal = normal;
        }

        public Vector3 point { get; private set; }
        public Vector3 normal { get; private set; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public int triangleIndex { get; set; }
        public Collider collider { get; set; }

        /// <summary>
        /// The collider's own transform here; Unity gives an attached rigidbody's instead.
        /// </summary>
        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }
}
