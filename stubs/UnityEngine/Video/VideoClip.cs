// Stand-in for the Unity engine: UnityEngine.Video, which src/ names in a using line only.
namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
    }
}
