// Stand-in for the Unity engine: scene loading; the host builds each scene's objects through SceneBuilder.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }

        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        // Set by the host: builds the objects of the named scene.
        public static Action<string> SceneBuilder;

        // Set by the host: the scenes in build order, for loads by index and Scene.buildIndex.
        public static readonly List<string> SceneNames = new List<string>();

        static Scene active = new Scene { name = "", buildIndex = -1 };
        static string pending;
        static AsyncOperation pendingOperation;

        public static Scene GetActiveScene()
        {
            return active;
        }

        // As in the player, the load happens at the start of the next frame.
        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadScene(SceneNames[sceneBuildIndex]);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName);
            return pendingOperation = new AsyncOperation();
        }

        internal static void LoadPending()
        {
            if (pending == null)
                return;
            string sceneName = pending;
            AsyncOperation operation = pendingOperation;
            pending = null;
            pendingOperation = null;
            EngineLoop.UnloadScene();
            active = new Scene { name = sceneName, buildIndex = SceneNames.IndexOf(sceneName) };
            Time.LevelLoaded();
            if (SceneBuilder != null)
                EngineLoop.BuildScene(() => SceneBuilder(sceneName));
            EngineLoop.SendLevelWasLoaded(active.buildIndex);
            if (operation != null)
                operation.isDone = true;
        }

        internal static void Reset()
        {
            active = new Scene { name = "", buildIndex = -1 };
            pending = null;
            pendingOperation = null;
        }
    }
}
