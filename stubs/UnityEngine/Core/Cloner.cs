// Stand-in for the Unity engine: Instantiate's copy of an object, or of a GameObject hierarchy with its components' fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Cloner
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, Action<Transform> place)
        {
            if ((object)original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
                return original.Copy(original.name + "(Clone)");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            EngineLoop.holdMessages++;
            try
            {
                root = CopyTree(source, map);
                foreach (var pair in map)
                    if (pair.Key is Component component)
                        CopyComponent(component, (Component)pair.Value, map);
                root.name = source.name + "(Clone)";
                root.transform.position = source.transform.position;
                root.transform.rotation = source.transform.rotation;
                place?.Invoke(root.transform);
            }
            finally
            {
                EngineLoop.holdMessages--;
            }
            if (root.activeInHierarchy && !root.isAsset && EngineLoop.holdMessages == 0)
                EngineLoop.Activate(root);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelfValue = source.activeSelfValue;
            copy.hideFlags = source.hideFlags;
            map[source] = copy;
            foreach (Component component in source.components)
                map[component] = component is Transform ? copy.AddComponentRaw(component.GetType()) : Added(copy, component.GetType());
            copy.transform.CopyPose(source.transform);
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static Component Added(GameObject go, Type type)
        {
            Component component = go.AddComponentRaw(type);
            EngineLoop.ComponentAdded(component);
            return component;
        }

        static void CopyComponent(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Behaviour behaviour)
                ((Behaviour)to).enabled = behaviour.enabled;
            bool engineType = from.GetType().Assembly == typeof(Object).Assembly;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
                CopyFields(t, from, to, engineType, map, 0);
        }

        static void CopyFields(Type type, object from, object to, bool all, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo field in type.GetFields(Declared))
            {
                if (!all && (field.IsInitOnly || field.IsNotSerialized || !field.IsPublic && !field.IsDefined(typeof(SerializeField))))
                    continue;
                object value = field.GetValue(from);
                if (TryCopy(value, all, map, depth, out object copy))
                    field.SetValue(to, copy);
            }
        }

        // Gives the value a copy should hold: objects inside the copied hierarchy point at their copies,
        // arrays, lists and serializable classes are copied, other objects are shared.
        static bool TryCopy(object value, bool all, Dictionary<object, object> map, int depth, out object copy)
        {
            copy = value;
            // Structs are copied whole, so a list or an object of the hierarchy held inside one
            // stays shared with the original, where Unity copies or remaps it; a null field of a
            // serializable class also stays null, where Unity's serializer fills it with a new
            // instance.
            if (value == null || value is string || value.GetType().IsValueType)
                return true;
            if (value is Object unityObject)
            {
                if (map.TryGetValue(unityObject, out object mapped))
                    copy = mapped;
                return true;
            }
            // Nesting ends after eight levels of arrays, lists and classes here, where Unity's
            // serializer goes ten deep.
            if (depth > 7)
                return false;
            // Arrays and lists nested in arrays or lists are copied too, where Unity's serializer
            // skips such fields in scripts.
            if (value is Array array)
            {
                Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    if (TryCopy(array.GetValue(i), all, map, depth + 1, out object element))
                        newArray.SetValue(element, i);
                copy = newArray;
                return true;
            }
            Type type = value.GetType();
            if (value is IList list && type.IsGenericType)
            {
                IList newList = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                    newList.Add(TryCopy(item, all, map, depth + 1, out object element) ? element : null);
                copy = newList;
                return true;
            }
            if (type.IsSerializable && !(value is Delegate) && !(value is IEnumerable))
            {
                bool plain = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null;
                copy = plain ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    CopyFields(t, value, copy, all, map, depth + 1);
                return true;
            }
            if (value is IDictionary && all)
            {
                copy = Activator.CreateInstance(type, value);
                return true;
            }
            return all;
        }
    }
}
