// Stand-in for the Unity engine: the assertion helpers' namespace, which a script names in a using line and calls nothing from.
namespace UnityEngine.Assertions.Must
{
    public static class MustExtensions
    {
    }
}
