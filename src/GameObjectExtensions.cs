using System;
using UnityEngine;

public static class GameObjectExtensions
{
    /// <summary>
    /// Puts the object and every object below it on the layer.
    /// </summary>
    public static void SetLayerRecursively(this GameObject gameObject, int layer)
    {
        gameObject.layer = layer;
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            gameObject.transform.GetChild(i).gameObject.SetLayerRecursively(layer);
        }
    }

    /// <summary>
    /// The first component of the type on the object itself or below it, depth-first in child
    /// order; null when there is none.
    /// </summary>
    public static Component FindComponent(this GameObject gameObject, Type type)
    {
        Component component = gameObject.GetComponent(type);
        for (int i = 0; component == null && i < gameObject.transform.childCount; i++)
        {
            component = gameObject.transform.GetChild(i).gameObject.FindComponent(type);
        }
        return component;
    }
}
