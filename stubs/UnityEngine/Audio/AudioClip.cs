// Stand-in for the Unity engine: a sound asset; a blank placeholder holds no samples and lasts 0 seconds.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public bool LoadAudioData()
        {
            return true;
        }
    }
}
