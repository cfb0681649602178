using UnityEngine;

/// <summary>
/// Marks a melee item that enemies may take, and holds the grip, blade and reach that the enemy's
/// weapon copies from it.
/// </summary>
public class BriraroAiWeaponPickup : MonoBehaviour
{
	public Transform LeftHandGrip;

	public Transform DamageRaycastStart;

	public Transform DamageRaycastEnd;

	public float AttackDistance = 1.5f;
}
