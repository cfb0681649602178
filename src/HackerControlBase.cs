/*
 * Empty MonoBehaviour base for HackerRoom; its Start and Update do nothing.
 */
using UnityEngine;

public class HackerControlBase : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
