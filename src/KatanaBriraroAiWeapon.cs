/*
 * A melee weapon held in the controller's melee socket. Setup places it at the pickup's world
 * pose, or at the socket origin without a pickup. It then stores the resulting local pose as the
 * animator's weapon base pose. CheckDamage raycasts between two transforms through the given
 * CustomCollider. It returns false if either transform is missing.
 */
using UnityEngine;

public class KatanaBriraroAiWeapon : BriraroAiWeapon
{
	public Transform LeftHandGrip;

	public float AttackDistance;

	public Transform DamageRaycastStart;

	public Transform DamageRaycastEnd;

	public bool IsOneHanded;

	public override void Setup(GameObject weaponPickup, BriraroAiController controller)
	{
		base.Setup(weaponPickup, controller);
		base.gameObject.transform.parent = controller._meleeWeaponSocket.transform;
		if (weaponPickup != null)
		{
			base.gameObject.transform.position = weaponPickup.transform.position;
			base.gameObject.transform.rotation = weaponPickup.transform.rotation;
		}
		else
		{
			base.gameObject.transform.localPosition = Vector3.zero;
			base.gameObject.transform.localRotation = Quaternion.identity;
		}
		controller._animator.weaponBasePosition = base.gameObject.transform.localPosition;
		controller._animator.weaponBaseRotation = base.gameObject.transform.localRotation;
	}

	/// <summary>
	/// The object from base.Drop must have KatanaThrow and GunPickup in its children, or these
	/// lines dereference null.
	/// </summary>
	public override GameObject Drop(Vector3 generalDirection, int OwnerID = -1, Collider[] handCollidersToIgnore = null)
	{
		GameObject gameObject = base.Drop(generalDirection, OwnerID, handCollidersToIgnore);
		gameObject.GetComponentInChildren<KatanaThrow>().DroppedByEnemy = true;
		gameObject.GetComponentInChildren<GunPickup>().unpickableByEnemy = false;
		return gameObject;
	}

	public bool CheckDamage(CustomCollider customCollider)
	{
		bool result = false;
		if (DamageRaycastStart != null && DamageRaycastEnd != null)
		{
			result = customCollider.Raycast(DamageRaycastStart.position, DamageRaycastEnd.position);
		}
		return result;
	}
}
