// Stand-in for the Unity engine: UnityEngine.Events, which src/ names in a using line only.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
