using System.Reflection;
using UnityEngine;

public static class ComponentCopyExtensions
{
	/// <summary>
	/// Adds a component of toAdd's type and copies the field values that the game's own classes
	/// declare on it. The engine's part of a component (a collider's shape, say) is not copied.
	/// </summary>
	public static T AddComponent<T>(this GameObject gameObject, T toAdd) where T : Component
	{
		T copy = (T)gameObject.AddComponent(toAdd.GetType());
		const BindingFlags declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (System.Type t = toAdd.GetType(); t != null && t.Assembly != typeof(Component).Assembly; t = t.BaseType)
		{
			foreach (FieldInfo field in t.GetFields(declared))
			{
				field.SetValue(copy, field.GetValue(toAdd));
			}
		}
		return copy;
	}
}
