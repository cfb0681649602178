using UnityEngine;

/// <summary>
/// Holds the second object of an off-mesh link, the one at its other end.
/// </summary>
public class OffMeshLinkHelper : MonoBehaviour
{
	public GameObject link;
}
