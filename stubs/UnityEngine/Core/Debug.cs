// Stand-in for the Unity engine: Debug, whose messages go to stderr so that they stay off the terminal picture.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Unity returns true in the editor and in development builds; this stub always returns
        /// false.
        /// </summary>
        public static bool isDebugBuild
        {
            get { return false; }
        }

        public static void Log(object message, Object context = null)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message, Object context = null)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogError(object message, Object context = null)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception, Object context = null)
        {
            Console.Error.WriteLine("Exception: " + exception);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f, bool depthTest = true)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 direction, Color color = default, float duration = 0f, bool depthTest = true)
        {
        }

        public static void Break()
        {
        }
    }
}
