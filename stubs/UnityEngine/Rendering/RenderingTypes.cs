// Stand-in for the Unity engine: the UnityEngine.Rendering settings that the game reads and sets.
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
