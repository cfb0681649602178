/*
 * Depth-first search of a GameObject hierarchy for the first object, the root included, whose name
 * matches exactly. Children are visited in transform index order, and null comes back when nothing
 * matches.
 */
using UnityEngine;

namespace Assets.Scripts.Other
{
	public static class GameObjectExetensions
	{
		public static GameObject GetFirstChildByNameRecursive(this GameObject gameObject, string childName)
		{
			if (gameObject.name == childName)
			{
				return gameObject;
			}
			for (int i = 0; i < gameObject.transform.childCount; i++)
			{
				GameObject gameObject2 = gameObject.transform.GetChild(i).gameObject;
				GameObject firstChildByNameRecursive = gameObject2.GetFirstChildByNameRecursive(childName);
				if (firstChildByNameRecursive != null)
				{
					return firstChildByNameRecursive;
				}
			}
			return null;
		}
	}
}
