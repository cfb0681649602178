using UnityEngine;

/// <summary>
/// Base of every enemy weapon: attack countdown, alertness (how far the weapon is raised, 0 to 1)
/// and the pickup it turns into when dropped.
/// </summary>
public class BriraroAiWeapon : MonoBehaviour
{
	public GameObject pickupPrefab;

	public float attackDelay = 1f;

	public float projectileSpeed = 28f;

	/// <summary>
	/// Alertness change per second while the controller asks to raise or lower the weapon.
	/// </summary>
	public float alertnessSpeed = 2f;

	public Vector3 VirtualPosition;

	public Vector3 BriraroAiPosition;

	public float WeaponSpeedMultiplier = 1f;

	public bool ShootHappened;

	protected float _currentAttackDelay;

	protected float _weaponAlertness;

	/// <summary>
	/// The body part whose hierarchy holds the weapon; null for a weapon that no enemy holds.
	/// </summary>
	protected BriraroAiBodyPart _bodyPart
	{
		get { return GetComponentInParent<BriraroAiBodyPart>(); }
	}

	protected void Initialize()
	{
		_currentAttackDelay = attackDelay;
		_weaponAlertness = 0f;
		ShootHappened = false;
	}

	void Update()
	{
		_currentAttackDelay -= Time.deltaTime * WeaponSpeedMultiplier;
	}

	/// <summary>
	/// The base weapon needs nothing from the pickup or the controller; the animator places it in
	/// its socket.
	/// </summary>
	public virtual void Setup(GameObject weaponPickup, BriraroAiController controller)
	{
	}

	/// <summary>
	/// The base weapon only marks the attack for the animator and restarts the countdown.
	/// </summary>
	public virtual void Attack(Vector3 target)
	{
		if (IsAttackReady())
		{
			ShootHappened = true;
			ResetAttackDelay();
		}
	}

	public bool IsAttackReady()
	{
		return _currentAttackDelay <= 0f;
	}

	public void SetAttackReady()
	{
		_currentAttackDelay = 0f;
	}

	public float GetTimeToReady()
	{
		return Mathf.Max(0f, _currentAttackDelay);
	}

	/// <summary>
	/// Adds up to a tenth of attackDelay as jitter, so enemies that fire together drift apart.
	/// </summary>
	public void ResetAttackDelay()
	{
		_currentAttackDelay = attackDelay + Random.Range(0f, attackDelay / 10f);
	}

	public virtual bool IsInMiddleOfSeries()
	{
		return false;
	}

	public virtual float GetWeaponAlertness()
	{
		return _weaponAlertness;
	}

	/// <summary>
	/// One step per call towards raised (true) or lowered (false); the controller asks every frame.
	/// </summary>
	public void SetWeaponAlertness(bool rising)
	{
		float step = alertnessSpeed * Time.deltaTime;
		_weaponAlertness = Mathf.Clamp01(_weaponAlertness + (rising ? step : -step));
	}

	public void SetFullyAlerted()
	{
		_weaponAlertness = 1f;
	}

	public void ForceMaxWeaponAlertness()
	{
		_weaponAlertness = 1f;
	}

	public void ForceMinWeaponAlertness()
	{
		_weaponAlertness = 0f;
	}

	/// <summary>
	/// Hitting the weapon counts as a takedown of the enemy holding it.
	/// </summary>
	public void TakeDownReaction(Vector3 pushDirection)
	{
		BriraroAiBodyPart bodyPart = _bodyPart;
		if (bodyPart != null)
		{
			bodyPart.TakeDownAttackReaction(pushDirection);
		}
	}

	/// <summary>
	/// Leaves a free pickup at the weapon's pose, owned by OwnerID and pushed along
	/// generalDirection. The hands' colliders are kept from touching it. Without pickupPrefab
	/// nothing is left and null is returned.
	/// </summary>
	public virtual GameObject Drop(Vector3 generalDirection, int OwnerID = -1, Collider[] handCollidersToIgnore = null)
	{
		if (pickupPrefab == null)
		{
			return null;
		}
		GameObject pickup = (GameObject)Instantiate(pickupPrefab, transform.position, transform.rotation);
		pickup.transform.parent = Folders.Pickups;
		GunPickup gunPickup = pickup.GetComponent<GunPickup>();
		if (gunPickup != null)
		{
			gunPickup.OwnerID = OwnerID;
		}
		Rigidbody rb = pickup.GetComponent<Rigidbody>();
		if (rb != null)
		{
			rb.isKinematic = false;
			rb.velocity = generalDirection;
		}
		Collider pickupCollider = pickup.GetComponent<Collider>();
		if (handCollidersToIgnore != null && pickupCollider != null)
		{
			foreach (Collider hand in handCollidersToIgnore)
			{
				Physics.IgnoreCollision(hand, pickupCollider);
			}
		}
		return pickup;
	}
}
