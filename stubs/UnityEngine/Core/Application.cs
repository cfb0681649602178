// Stand-in for the Unity engine: Application (paths, the loaded level, settings that have no effect here) and Cursor.
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }

    public static class Application
    {
        public static bool isPlaying
        {
            get { return true; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        // GAME_DATA_PATH points the saves elsewhere (tests give each run its own folder).
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "terminal-game");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string dataPath
        {
            // The program's own folder, where a Unity player gives its data folder.
            get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

        public static string loadedLevelName
        {
            get { return SceneManager.GetActiveScene().name; }
        }

        public static int loadedLevel
        {
            get { return SceneManager.GetActiveScene().buildIndex; }
        }

        public static void LoadLevel(string name)
        {
            SceneManager.LoadScene(name);
        }

        public static void LoadLevel(int index)
        {
            SceneManager.LoadScene(index);
        }

        public static void CaptureScreenshot(string filename, int superSize = 0)
        {
            // Writes no file, where Unity saves a PNG of the screen under that name.
            Debug.Log("CaptureScreenshot: nothing is drawn, no picture for " + filename);
        }

        // The player ends: the host stops running frames when it sees EngineLoop.QuitRequested.
        public static void Quit()
        {
            EngineLoop.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            // Only logs the address; Unity opens it with the system's default handler.
            Debug.Log("OpenURL (not opened): " + url);
        }
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }

        public static bool visible { get; set; } = true;
    }
}
