/*
 * An enemy firearm. When the base class reports ready, Attack queues a bullet and marks the shot.
 * It plays the shot sound and a delayed shell drop, resets the delay, and alerts AIs within 10
 * units. Spawning is deferred: SpawnBullet and SpawnBulletInDirection only store a target and
 * speed. UpdateDeferredBulletSpawn, which must be called from elsewhere, then launches at most one
 * pooled bullet. A second request before that call overwrites the first.
 */
using UnityEngine;

public class GunBriraroAiWeapon : BriraroAiWeapon
{
	public GameObject bulletPrefab;

	public GameObject muzzleFlashPrefab;

	public GameObject shootSfxPrefab;

	public GameObject shellDropSfxPrefab;

	public Transform bulletSpawnPoint;

	protected bool deferredBulletSpawn;

	protected float deferredBulletSpeed;

	protected Vector3 deferredBulletSpawnTarget = Vector3.zero;

	public virtual void UpdateDeferredBulletSpawn()
	{
		if (deferredBulletSpawn)
		{
			// A stored speed of -1 makes the spawn fall back to projectileSpeed.
			SpawnBulletKurwaLate(deferredBulletSpawnTarget, deferredBulletSpeed);
			deferredBulletSpawn = false;
		}
	}

	private void DeferredBulletSpawn(Vector3 target, float speed = -1f)
	{
		deferredBulletSpawn = true;
		deferredBulletSpawnTarget = target;
		deferredBulletSpeed = speed;
	}

	private void Awake()
	{
		VirtualPosition = new Vector3(-0.03877486f, 0.2355008f, -0.07063121f);
		BriraroAiPosition = new Vector3(-0.107f, 0.135f, -0.016f);
		Initialize();
	}

	private void Start()
	{
	}

	public override void Attack(Vector3 target)
	{
		if (IsAttackReady())
		{
			SpawnBullet(target);
			ShootHappened = true;
			if (shootSfxPrefab != null)
			{
				AudioManager.Instance.PlaySound(shootSfxPrefab, base.transform.position, 0.4f);
				if (shellDropSfxPrefab != null)
				{
					Invoke("ShellDropSound", 0.8f);
				}
			}
			ResetAttackDelay();
			BriraroAiManager.CURRENT.AlertInRadius(base.transform.position, 10f, 0f, 0f);
		}
	}

	/// <summary>
	/// Runs 0.8 s after a shot. It plays only if the shot sound has a recorded play time more than
	/// 2 s in the past.
	/// </summary>
	private void ShellDropSound()
	{
		if (AudioManager.Instance.lastPlayTime.ContainsKey(shootSfxPrefab) && AudioManager.Instance.lastPlayTime[shootSfxPrefab] + 2f < Time.realtimeSinceStartup)
		{
			AudioManager.Instance.PlaySound(shellDropSfxPrefab, base.transform.position + new Vector3(0f, -1f, 0f));
		}
	}

	protected void SpawnBullet(Vector3 target)
	{
		DeferredBulletSpawn(target);
	}

	/// <summary>
	/// The target is the spawn point plus bulletVector, so the bullet flies along bulletVector
	/// normalized.
	/// </summary>
	protected void SpawnBulletInDirection(Vector3 bulletVector, float speed = -1f)
	{
		if (speed < 0f)
		{
			speed = projectileSpeed;
		}
		DeferredBulletSpawn(bulletSpawnPoint.position + bulletVector, speed);
	}

	/// <summary>
	/// The direction runs from the spawn point to the target. If the pool returns null, nothing is
	/// configured and null is returned. The speed is scaled by the enemy bullet speed modifier, and
	/// the bullet ignores this weapon's own collider. The object is activated only after setup is
	/// done.
	/// </summary>
	protected GameObject SpawnBulletKurwaLate(Vector3 target, float speed = -1f, bool muzzleFlash = true)
	{
		if (speed < 0f)
		{
			speed = projectileSpeed;
		}
		Vector3 normalized = (target - bulletSpawnPoint.position).normalized;
		Quaternion rotation = Quaternion.LookRotation(normalized);
		GameObject gameObject = PoolerScript.Instance.GetObject(bulletPrefab);
		if (gameObject != null)
		{
			gameObject.transform.position = bulletSpawnPoint.position;
			gameObject.transform.rotation = rotation;
			gameObject.GetComponent<Rigidbody>().freezeRotation = true;
			Bullet component = gameObject.GetComponent<Bullet>();
			Collider component2 = gameObject.GetComponent<Collider>();
			gameObject.name = "EnemyBullet";
			gameObject.tag = "EnemyBullet";
			component.LaunchInDirectionWithSpeed(normalized, speed * GameplayModifiers.CURRENT.GetEnemyBulletSpeedModifier());
			component.SetParentWeaponId(base.gameObject);
			if (_bodyPart != null)
			{
				component.owner = _bodyPart.GetBody().controller;
			}
			if (GetComponent<Collider>() != null)
			{
				Physics.IgnoreCollision(GetComponent<Collider>(), component2);
			}
			if (muzzleFlashPrefab != null && muzzleFlash)
			{
				StaticParticles.InstantiateParticles(muzzleFlashPrefab, bulletSpawnPoint.position, rotation);
			}
			PlayerActions.CURRENT.customCollider.RegisterBody(gameObject);
			gameObject.SetActive(true);
			component2.enabled = true;
		}
		return gameObject;
	}
}
