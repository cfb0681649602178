/*
 * OnTriggerEnter is empty, so colliders entering this trigger produce no effect.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class UniversalDeathTrigger : MonoBehaviour
{
	void OnTriggerEnter(Collider col)
	{
	}
}
