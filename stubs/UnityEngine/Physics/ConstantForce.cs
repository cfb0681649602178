// Stand-in for the Unity engine: a constant force that keeps its value; nothing simulates it.
namespace UnityEngine
{
    public class ConstantForce : Behaviour
    {
        public Vector3 force { get; set; }
    }
}
