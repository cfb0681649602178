/*
 * A melee weapon that takes on the look of a given pickup. Setup clones the pickup as a child of
 * this weapon. It copies the clone's mesh, material, grip and damage-ray poses, attack distance
 * and colliders onto this weapon, then hides the clone. Drop shows the clone again, moves it under
 * Folders.Pickups, makes it instantly pickable and non-kinematic, and returns it. Drop depends on
 * Setup having run, since it uses pickupObject.
 */
using UnityEngine;

public class MeleeWeaponBriraroAiWeapon : KatanaBriraroAiWeapon
{
	public MeshRenderer Renderer;

	public MeshFilter Mesh;

	protected GameObject pickupObject;

	public override void Setup(GameObject weaponPickup, BriraroAiController controller)
	{
		base.Setup(weaponPickup, controller);
		// Unlike the base Setup, this override needs a non-null weaponPickup.
		pickupObject = Object.Instantiate(weaponPickup);
		pickupObject.transform.parent = base.gameObject.transform;
		pickupObject.transform.localPosition = Vector3.zero;
		pickupObject.transform.localRotation = Quaternion.identity;
		// Moves the weapon to the pickup's world pose again and recaptures the animator's base
		// pose from it.
		base.gameObject.transform.position = weaponPickup.transform.position;
		base.gameObject.transform.rotation = weaponPickup.transform.rotation;
		controller._animator.weaponBasePosition = base.gameObject.transform.localPosition;
		controller._animator.weaponBaseRotation = base.gameObject.transform.localRotation;
		// The pickup's scale moves onto this object and the clone is reset to 1, so the clone
		// keeps its original size as a child.
		base.gameObject.transform.localScale = pickupObject.transform.localScale;
		pickupObject.transform.localScale = Vector3.one;
		SimpleMeleeWeaponPickup component = pickupObject.GetComponent<SimpleMeleeWeaponPickup>();
		BriraroAiWeaponPickup component2 = pickupObject.GetComponent<BriraroAiWeaponPickup>();
		MeshRenderer meshRenderer = component.GetMeshRenderer();
		if (component.shatteredInstance.activeSelf)
		{
		}
		Renderer.sharedMaterial = meshRenderer.sharedMaterial;
		Mesh.mesh = meshRenderer.GetComponent<MeshFilter>().mesh;
		Mesh.transform.localPosition = meshRenderer.transform.localPosition;
		Mesh.transform.localRotation = meshRenderer.transform.localRotation;
		if (component2.LeftHandGrip != null)
		{
			LeftHandGrip.localPosition = component2.LeftHandGrip.localPosition;
			LeftHandGrip.localRotation = component2.LeftHandGrip.localRotation;
		}
		else
		{
			IsOneHanded = true;
		}
		if (component2.DamageRaycastStart != null)
		{
			DamageRaycastStart.localPosition = component2.DamageRaycastStart.localPosition;
			DamageRaycastStart.localRotation = component2.DamageRaycastStart.localRotation;
		}
		if (component2.DamageRaycastEnd != null)
		{
			DamageRaycastEnd.localPosition = component2.DamageRaycastEnd.localPosition;
			DamageRaycastEnd.localRotation = component2.DamageRaycastEnd.localRotation;
		}
		AttackDistance = component2.AttackDistance;
		// The colliders are copied while the clone is still in hand, so this weapon gets the same
		// collision shapes before the clone is deactivated.
		CopyColliders(base.gameObject, pickupObject);
		pickupObject.SetActive(false);
	}

	public override GameObject Drop(Vector3 generalDirection, int OwnerID = -1, Collider[] handCollidersToIgnore = null)
	{
		pickupObject.SetActive(true);
		pickupObject.transform.parent = Folders.Pickups;
		ThrowableItem component = pickupObject.GetComponent<ThrowableItem>();
		component.OwnerID = OwnerID;
		component.MakeInstantlyPickable();
		Rigidbody component2 = pickupObject.GetComponent<Rigidbody>();
		if (component2 != null)
		{
			component2.isKinematic = false;
		}
		else
		{
			// With no Rigidbody on the clone, the non-kinematic setting goes to the ThrowableItem
			// instead.
			component.defaultKinematic = false;
		}
		pickupObject.AddComponent<ShatterGunPickup>();
		return pickupObject;
	}

	/// <summary>
	/// Adds one collider to dst for each box, sphere, capsule and mesh collider on src. Shape
	/// fields are then copied for box, sphere and capsule. Mesh colliders get no fields copied
	/// here.
	/// </summary>
	public static void CopyColliders(GameObject dst, GameObject src)
	{
		BoxCollider[] components = src.GetComponents<BoxCollider>();
		foreach (BoxCollider boxCollider in components)
		{
			BoxCollider component = dst.AddComponent(boxCollider);
			component.center = boxCollider.center;
			component.size = boxCollider.size;
		}
		SphereCollider[] components2 = src.GetComponents<SphereCollider>();
		foreach (SphereCollider sphereCollider in components2)
		{
			SphereCollider component2 = dst.AddComponent(sphereCollider);
			component2.center = sphereCollider.center;
			component2.radius = sphereCollider.radius;
		}
		CapsuleCollider[] components3 = src.GetComponents<CapsuleCollider>();
		for (int k = 0; k < src.GetComponents<CapsuleCollider>().Length; k++)
		{
			CapsuleCollider capsuleCollider = components3[k];
			CapsuleCollider component3 = dst.AddComponent(capsuleCollider);
			component3.center = capsuleCollider.center;
			component3.radius = capsuleCollider.radius;
			component3.height = capsuleCollider.height;
			component3.direction = capsuleCollider.direction;
		}
		MeshCollider[] components4 = src.GetComponents<MeshCollider>();
		foreach (MeshCollider collider in components4)
		{
			dst.AddComponent(collider);
		}
	}
}
