/*
 * When the object first touches the Environment layer, it removes this component and breaks itself
 * apart with Cutinator. Ten rounds then cut every piece by a plane through the object's position
 * with a new random normal each round.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShatterOnCollision : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnCollisionEnter(Collision col)
	{
		if (col.gameObject.layer == LayerMask.NameToLayer("Environment"))
		{
			UnityEngine.Object.Destroy(this);
			// Slices once; when that yields no pieces, the rounds below have nothing to cut.
			List<GameObject> list = Cutinator.Slice(base.gameObject, 0f, false);
			for (int i = 0; i < 10; i++)
			{
				list = this.CutAllItemsInList(list, base.gameObject.transform.position, UnityEngine.Random.insideUnitSphere);
			}
		}
	}

	private List<GameObject> CutAllItemsInList(List<GameObject> list, Vector3 pos, Vector3 norm)
	{
		// A piece that splits is removed and its parts are appended, so parts made during this
		// pass can be cut again in the same pass.
		for (int i = 0; i < list.Count; i++)
		{
			int index = i;
			List<GameObject> list2 = Cutinator.Slice(list[index], pos, norm, 0.1f, true, false);
			if (list2.Count > 0)
			{
				list.RemoveAt(index);
				for (int j = 0; j < list2.Count; j++)
				{
					list.Add(list2[j]);
				}
			}
		}
		return list;
	}
}
