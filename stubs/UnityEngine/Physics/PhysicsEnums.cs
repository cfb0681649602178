// Stand-in for the Unity engine: the physics enums that the game's code names.
namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5,
        Impulse = 1,
        VelocityChange = 2
    }

    public enum CollisionDetectionMode
    {
        Discrete,
        Continuous,
        ContinuousDynamic
    }

    public enum RigidbodyInterpolation
    {
        None,
        Interpolate
    }

    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePosition = 14,
        FreezeAll = 126
    }

    public enum QueryTriggerInteraction
    {
        UseGlobal,
        Ignore
    }

    public enum CollisionFlags
    {
        None = 0
    }
}
