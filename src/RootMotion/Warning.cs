/*
 * Logs at most one warning through the shared static logged flag. Both overloads skip output
 * outside play mode unless logInEditMode is set, and once any message goes out, logged blocks
 * every later one until the flag is cleared.
 */
using UnityEngine;

namespace RootMotion
{
    public static class Warning
    {
        public static bool logged;

        public delegate void Logger(string message);

        public static void Log(string message, Logger logger, bool logInEditMode = false)
        {
            if (!logInEditMode && !Application.isPlaying)
            {
                return;
            }
            if (logged)
            {
                return;
            }

            if (logger != null)
            {
                logger(message);
            }
            // A null logger still sets logged here, so the message is dropped and later warnings
            // stay blocked.
            logged = true;
        }

        public static void Log(string message, Transform context, bool logInEditMode = false)
        {
            if (!logInEditMode && !Application.isPlaying)
            {
                return;
            }
            if (logged)
            {
                return;
            }

            Debug.LogWarning(message, context);
            logged = true;
        }
    }
}
