using UnityEngine;

/// <summary>
/// Shatters its body part on first contact with the Environment layer, then stops listening.
/// </summary>
public class ShatterPartOnCollision : MonoBehaviour
{
	public BodyPartMeshCutter Part;

	private void OnCollisionEnter(Collision col)
	{
		if (col.gameObject.layer == LayerMask.NameToLayer("Environment"))
		{
			Object.Destroy(this);
			Part.ShatterOnHit();
		}
	}
}
