// Stand-in for the Unity engine: quality settings kept as plain values.
namespace UnityEngine
{
    public static class QualitySettings
    {
        static int level;

        public static string[] names { get; } = { "Low", "Medium", "High" };
        public static float shadowDistance { get; set; } = 150f;
        public static int vSyncCount { get; set; } = 1;

        public static int GetQualityLevel()
        {
            return level;
        }

        public static void SetQualityLevel(int index)
        {
            level = Mathf.Clamp(index, 0, names.Length - 1);
        }
    }
}
