using UnityEngine;

public static class TransformSearchExtensions
{
    /// <summary>
    /// Depth-first search of the transforms below this one (not itself) for the first with the
    /// name, in child order; null when there is none.
    /// </summary>
    public static Transform FindChildRecursive(this Transform transform, string name)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.name == name)
            {
                return child;
            }
            Transform found = child.FindChildRecursive(name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}
