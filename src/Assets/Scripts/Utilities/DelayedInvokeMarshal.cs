using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Utilities
{
    /// <summary>
    /// Runs actions after a delay. The delay counts real time, so the actions run while time is
    /// stopped: the callers need it whichever fromTimeControlScale they pass (the hotswitch's steps
    /// while time is forced to 0, the restart's and the exit's after their realtime effect while the
    /// player stands still, DogPrison's countdown beside its unscaled timer). Created on first use
    /// and kept across scene loads.
    /// </summary>
    public class DelayedInvokeMarshal : MonoBehaviour
    {
        private class DelayedAction
        {
            public Guid Handle;
            public Action Action;
            public float TimeLeft;
        }

        private static DelayedInvokeMarshal instance;

        private List<DelayedAction> actions = new List<DelayedAction>();

        public static DelayedInvokeMarshal Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject holder = new GameObject("DelayedInvokeMarshal");
                    DontDestroyOnLoad(holder);
                    instance = holder.AddComponent<DelayedInvokeMarshal>();
                }
                return instance;
            }
        }

        public Guid Enqueue(Action action, float timeout = 0f, bool fromTimeControlScale = false)
        {
            DelayedAction delayed = new DelayedAction
            {
                Handle = Guid.NewGuid(),
                Action = action,
                TimeLeft = timeout
            };
            // Locked: the messages client enqueues from its download thread (SupershoutHandler).
            lock (actions)
            {
                actions.Add(delayed);
            }
            return delayed.Handle;
        }

        public void Cancel(Guid handle)
        {
            lock (actions)
            {
                actions.RemoveAll(a => a.Handle == handle);
            }
        }

        public void CancelAll()
        {
            lock (actions)
            {
                actions.Clear();
            }
        }

        void Update()
        {
            // Works on a copy, since an action may enqueue or cancel others while it runs.
            List<DelayedAction> due = new List<DelayedAction>();
            lock (actions)
            {
                foreach (DelayedAction delayed in actions)
                {
                    delayed.TimeLeft -= Time.unscaledDeltaTime;
                    if (delayed.TimeLeft <= 0f)
                    {
                        due.Add(delayed);
                    }
                }
            }
            foreach (DelayedAction delayed in due)
            {
                bool removed;
                lock (actions)
                {
                    removed = actions.Remove(delayed);
                }
                if (removed)
                {
                    delayed.Action();
                }
            }
        }
    }
}
