// Stand-in for the Unity engine: the transform of a UI element.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
    }
}
