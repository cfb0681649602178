// Stand-in for the Unity engine: UnityEvent, the calls that a scene stores on a component (such as a button's click):
// a method of a script, with the argument the scene gives it. Instantiate's copy calls the copied script.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent
    {
        [Serializable]
        class PersistentCall
        {
            public MonoBehaviour target;
            public string methodName;
            public object argument;
        }

        [SerializeField]
        List<PersistentCall> persistentCalls = new List<PersistentCall>();

        // What the scene's editor stores: the target's method, called with the argument (null: none).
        public void AddPersistentListener(MonoBehaviour target, string methodName, object argument = null)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        }

        public void Invoke()
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
                if (call.target != null)
                    Messages.Send(call.target, call.methodName, call.argument);
        }
    }
}
