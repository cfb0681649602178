/*
 * Pins the object at the world origin with identity rotation in Awake, Update and LateUpdate,
 * overriding moves made earlier in the frame.
 */
using UnityEngine;

public class ResetTransform : MonoBehaviour
{
	private void Awake()
	{
		base.transform.position = new Vector3(0f, 0f, 0f);
		base.transform.rotation = Quaternion.identity;
	}

	private void Update()
	{
		base.transform.position = new Vector3(0f, 0f, 0f);
		base.transform.rotation = Quaternion.identity;
	}

	private void LateUpdate()
	{
		base.transform.position = new Vector3(0f, 0f, 0f);
		base.transform.rotation = Quaternion.identity;
	}
}
