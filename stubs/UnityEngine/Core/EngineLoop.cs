// Stand-in for the Unity engine: the frame loop (Awake/OnEnable/Start/FixedUpdate/Update/animation/LateUpdate/OnDisable/OnDestroy), the object registry and destroys.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static int buildingAssets, holdMessages;
        static readonly List<GameObject> gameObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<(Object target, float time)> destroys = new List<(Object, float)>();
        static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();

        // When set, an exception thrown by a script stops the caller (a test) instead of being logged.
        public static bool RethrowExceptions;

        // Set by Application.Quit.
        public static bool QuitRequested { get; internal set; }

        // Runs the fixed steps that fit into the elapsed time and one frame.
        public static void Step(float realDeltaSeconds)
        {
            Input.NewFrame();
            Time.BeginFrame(realDeltaSeconds);
            SceneManager.LoadPending();
            RunStarts();
            while (Time.NextFixedStep())
            {
                Broadcast("FixedUpdate");
                Time.EndFixedStep();
            }
            RunStarts();
            Broadcast("Update");
            RunInvokes();
            Coroutines.Step(false);
            Animation.StepAll(Time.deltaTime);
            Broadcast("LateUpdate");
            BroadcastToCameras("OnPreRender");
            BroadcastToCameras("OnPostRender");
            Coroutines.Step(true);
            RunDestroys();
        }

        // Sends OnApplicationQuit, as the player does when it ends.
        public static void ApplicationQuit()
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
                if (behaviour.awoken && !behaviour.destroyed)
                    Messages.Call(behaviour, "OnApplicationQuit");
        }

        // Ends the objects as the player does when it quits (OnDisable, OnDestroy; what they throw is only logged),
        // then forgets them and all engine state, for a fresh start (tests).
        public static void Reset()
        {
            RethrowExceptions = false;
            foreach (GameObject go in gameObjects.ToArray())
                if (!go.destroyed && go.transform.parent == null)
                    DestroyTree(go);
            foreach (GameObject go in gameObjects)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            gameObjects.Clear();
            behaviours.Clear();
            destroys.Clear();
            invokes.Clear();
            buildingAssets = holdMessages = 0;
            QuitRequested = false;
            Coroutines.Clear();
            Time.Reset();
            Input.Reset();
            SceneManager.Reset();
            Resources.ClearCache();
        }

        internal static void Register(GameObject go)
        {
            if (!go.isAsset)
                gameObjects.Add(go);
        }

        internal static void ComponentAdded(Component component)
        {
            if (component is MonoBehaviour behaviour && !component.owner.isAsset)
            {
                behaviours.Add(behaviour);
                if (holdMessages == 0 && component.owner.activeInHierarchy)
                    Wake(behaviour);
            }
        }

        internal static void ActiveStateMaybeChanged(GameObject go, bool wasActive)
        {
            bool isActive = go.activeInHierarchy;
            if (isActive == wasActive || holdMessages > 0 || go.isAsset)
                return;
            if (isActive)
                Activate(go);
            else
                Deactivate(go);
        }

        internal static void Activate(GameObject go)
        {
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToArray())
                Wake(behaviour);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    Activate(child.gameObject);
        }

        static void Wake(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken && !behaviour.destroyed)
            {
                behaviour.awoken = true;
                Messages.Call(behaviour, "Awake");
            }
            if (behaviour.enabled && !behaviour.onEnableCalled && !behaviour.destroyed && behaviour.owner.activeInHierarchy)
            {
                behaviour.onEnableCalled = true;
                Messages.Call(behaviour, "OnEnable");
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToArray())
            {
                Coroutines.StopAll(behaviour);
                Disable(behaviour);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    Deactivate(child.gameObject);
        }

        static void Disable(MonoBehaviour behaviour)
        {
            if (behaviour.onEnableCalled)
            {
                behaviour.onEnableCalled = false;
                Messages.Call(behaviour, "OnDisable");
            }
        }

        internal static void EnabledChanged(Behaviour changed)
        {
            if (!(changed is MonoBehaviour behaviour) || !behaviour.awoken || holdMessages > 0 || !behaviour.owner.activeInHierarchy)
                return;
            if (behaviour.enabled)
                Wake(behaviour);
            else
                Disable(behaviour);
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
                if (behaviour.started && !behaviour.destroyed && behaviour.isActiveAndEnabled)
                    Messages.Call(behaviour, message);
        }

        // Each enabled camera "renders" (nothing is drawn): the scripts on it hear of it as they would.
        static void BroadcastToCameras(string message)
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
                if (behaviour.started && !behaviour.destroyed && behaviour.isActiveAndEnabled && behaviour.GetComponent<Camera>() is Camera camera && camera.enabled)
                    Messages.Call(behaviour, message);
        }

        static void RunStarts()
        {
            MonoBehaviour[] pending;
            while ((pending = behaviours.Where(b => !b.started && b.awoken && !b.destroyed && b.isActiveAndEnabled).ToArray()).Length > 0)
                foreach (MonoBehaviour behaviour in pending)
                    if (!behaviour.started && !behaviour.destroyed && behaviour.isActiveAndEnabled)
                    {
                        behaviour.started = true;
                        Messages.Call(behaviour, "Start");
                    }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add((owner, method, Time.time + delay));
        }

        static void RunInvokes()
        {
            var due = invokes.Where(i => i.time <= Time.time).ToArray();
            invokes.RemoveAll(i => i.time <= Time.time);
            foreach (var invoke in due)
                if (!invoke.owner.destroyed)
                    Messages.Call(invoke.owner, invoke.method);
        }

        internal static void ScheduleDestroy(Object target, float time)
        {
            destroys.Add((target, time));
        }

        static void RunDestroys()
        {
            var due = destroys.Where(d => d.time <= Time.time).ToArray();
            destroys.RemoveAll(d => d.time <= Time.time);
            foreach (var destroy in due)
                DestroyNow(destroy.target);
        }

        internal static void DestroyNow(Object target)
        {
            if (target.destroyed)
                return;
            if (target is GameObject go)
            {
                if (go.activeInHierarchy && holdMessages == 0 && !go.isAsset)
                    Deactivate(go);
                DestroyTree(go);
                go.transform.Detach();
            }
            else if (target is Transform)
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (target is Component component)
            {
                if (component is MonoBehaviour behaviour)
                    Unload(behaviour);
                component.owner.components.Remove(component);
                component.destroyed = true;
            }
            else
                target.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToArray())
                Unload(behaviour);
            foreach (Transform child in go.transform.children.ToArray())
                DestroyTree(child.gameObject);
            go.components.ForEach(c => c.destroyed = true);
            go.destroyed = true;
            gameObjects.Remove(go);
        }

        static void Unload(MonoBehaviour behaviour)
        {
            Coroutines.StopAll(behaviour);
            Disable(behaviour);
            if (behaviour.awoken && !behaviour.destroyed)
                Messages.Call(behaviour, "OnDestroy");
            behaviour.destroyed = true;
            behaviours.Remove(behaviour);
        }

        // As a scene loads, its objects wake (Awake, OnEnable) only once all of them exist and are set up.
        internal static void BuildScene(System.Action build)
        {
            int first = gameObjects.Count;
            holdMessages++;
            try
            {
                build();
            }
            finally
            {
                holdMessages--;
            }
            foreach (GameObject go in gameObjects.Skip(first).ToArray())
                if (!go.destroyed && go.activeInHierarchy)
                    Activate(go);
        }

        internal static void SendLevelWasLoaded(int level)
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
                if (behaviour.awoken && !behaviour.destroyed && behaviour.owner.activeInHierarchy)
                    Messages.Send(behaviour, "OnLevelWasLoaded", level);
        }

        internal static void UnloadScene()
        {
            foreach (GameObject go in gameObjects.ToArray())
                if (go.transform.parent == null && !go.keptOnLoad)
                    DestroyNow(go);
        }

        internal static IEnumerable<GameObject> ActiveGameObjects()
        {
            return gameObjects.Where(go => !go.destroyed && go.activeInHierarchy);
        }

        internal static IEnumerable<Object> FindObjects(System.Type type, bool includeInactive)
        {
            foreach (GameObject go in gameObjects.ToArray())
            {
                if (go.destroyed || !includeInactive && !go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                    yield return go;
                foreach (Component component in go.components.ToArray())
                    if (type.IsInstanceOfType(component))
                        yield return component;
            }
        }

        internal static GameObject FindGameObject(string path)
        {
            string[] parts = path.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject go in ActiveGameObjects())
            {
                if (go.name != parts[0] || path.StartsWith("/") && go.transform.parent != null)
                    continue;
                if (parts.Length == 1)
                    return go;
                Transform found = go.transform.Find(parts[1]);
                if (found != null && found.gameObject.activeInHierarchy)
                    return found.gameObject;
            }
            return null;
        }
    }
}
