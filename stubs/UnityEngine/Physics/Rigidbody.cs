// Stand-in for the Unity engine: a rigid body that keeps its settings; nothing simulates it.
namespace UnityEngine
{
    /// <summary>
    /// Plain settable properties with Unity's defaults; position reads and writes the transform.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public bool freezeRotation { get; set; }
        public bool detectCollisions { get; set; } = true;
        public float maxAngularVelocity { get; set; } = 7f;
        public int solverIterationCount { get; set; } = 6;
        public RigidbodyInterpolation interpolation { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }
        public RigidbodyConstraints constraints { get; set; }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Vector3 worldCenterOfMass
        {
            // The transform's position; Unity uses the centre of mass, derived from the colliders
            // by default.
            get { return transform.position; }
        }

        // Only the instant modes change the velocity at once; forces over time need the simulation this stand-in leaves out.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic)
            {
                return;
            }
            if (mode == ForceMode.Impulse)
            {
                velocity += force / mass;
            }
            else if (mode == ForceMode.VelocityChange)
            {
                velocity += force;
            }
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            // Ignores position, so no torque results, unlike Unity for an off-centre point.
            AddForce(force, mode);
        }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
        }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
        }

        public Vector3 GetPointVelocity(Vector3 worldPoint)
        {
            return velocity + Vector3.Cross(angularVelocity, worldPoint - worldCenterOfMass);
        }

        public void WakeUp()
        {
        }
    }
}
