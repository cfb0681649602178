// Stand-in for the Unity engine: the listener and the audio filters, which keep their settings; the output is silence.
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
        public static void GetOutputData(float[] samples, int channel)
        {
            System.Array.Clear(samples, 0, samples.Length);
        }
    }

    public class AudioLowPassFilter : Behaviour
    {
        public float cutoffFrequency { get; set; } = 5000f;
    }

    public class AudioReverbFilter : Behaviour
    {
    }
}
