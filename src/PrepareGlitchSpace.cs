/*
 * At startup, adds a ClientBlock to each object under this one that has a MeshRenderer and gives
 * it this Target.
 */
using UnityEngine;

public class PrepareGlitchSpace : MonoBehaviour
{
	public Transform Target;

	private void Start()
	{
		MeshRenderer[] componentsInChildren = GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer meshRenderer in componentsInChildren)
		{
			ClientBlock clientBlock = meshRenderer.gameObject.AddComponent<ClientBlock>();
			clientBlock.Target = Target;
		}
	}

	private void Update()
	{
	}
}
