// Stand-in for the Unity engine: joints keep their bodies and limits; nothing simulates them.
namespace UnityEngine
{
    /// <summary>
    /// Plain settable properties, with autoConfigureConnectedAnchor on by default as in Unity.
    /// </summary>
    public class Joint : Component
    {
        public Rigidbody connectedBody { get; set; }
        public bool autoConfigureConnectedAnchor { get; set; } = true;
        public Vector3 connectedAnchor { get; set; }
    }

    public class FixedJoint : Joint
    {
    }

    public class SpringJoint : Joint
    {
    }

    public class CharacterJoint : Joint
    {
        public SoftJointLimit swing1Limit { get; set; }
        public SoftJointLimit swing2Limit { get; set; }
        public SoftJointLimit lowTwistLimit { get; set; }
        public SoftJointLimit highTwistLimit { get; set; }
    }

    public struct SoftJointLimit
    {
        public float limit { get; set; }
    }
}
