// Stand-in for the Unity engine: calls the messages (Awake, Update, OnDestroy…) that scripts declare, by name, through reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    static class Messages
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string, bool), MethodInfo> cache = new Dictionary<(Type, string, bool), MethodInfo>();

        static MethodInfo Find(Type type, string name, bool withArgument)
        {
            if (cache.TryGetValue((type, name, withArgument), out MethodInfo found))
                return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (MethodInfo method in t.GetMethods(Declared))
                    if (method.Name == name && method.GetParameters().Length == (withArgument ? 1 : 0) && !method.ContainsGenericParameters)
                        found = method;
            cache[(type, name, withArgument)] = found;
            return found;
        }

        internal static void Call(MonoBehaviour behaviour, string name)
        {
            MethodInfo method = Find(behaviour.GetType(), name, false);
            if (method != null)
                Invoke(behaviour, method, null);
        }

        internal static bool Send(MonoBehaviour behaviour, string name, object argument)
        {
            MethodInfo method = Find(behaviour.GetType(), name, true);
            if (method != null && (argument == null || method.GetParameters()[0].ParameterType.IsInstanceOfType(argument)))
                Invoke(behaviour, method, new[] { argument });
            else if ((method = Find(behaviour.GetType(), name, false)) != null)
                Invoke(behaviour, method, null);
            return method != null;
        }

        static void Invoke(MonoBehaviour behaviour, MethodInfo method, object[] arguments)
        {
            try
            {
                // Any message that returns an IEnumerator is started as a coroutine here,
                // including Update or FixedUpdate. Unity runs Start and some other messages as
                // coroutines, but never Update.
                if (method.Invoke(behaviour, arguments) is IEnumerator routine)
                    behaviour.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        internal static void Report(Exception e)
        {
            // When RethrowExceptions is set, the script's exception escapes the loop. Unity always
            // logs an exception from a message and goes on with the next call.
            if (EngineLoop.RethrowExceptions)
                ExceptionDispatchInfo.Throw(e);
            Debug.LogException(e);
        }
    }
}
