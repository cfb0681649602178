/*
 * Each frame, copies only Parent's world position, not its rotation or scale.
 */
using UnityEngine;

public class CopyTransform : MonoBehaviour
{
	public GameObject Parent;

	private void Update()
	{
		if (Parent != null)
		{
			base.gameObject.transform.position = Parent.transform.position;
		}
	}
}
