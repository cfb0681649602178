/*
 * Implements the shared behaviour of ammo-fed firearms on top of Weapon: picking up with an ammo
 * count, firing pooled bullets from a point near the camera, empty-gun feedback, shell ejection
 * and recoil tweens. Attack is the entry point. It checks readiness, then branches on ammoCount,
 * which runs from positive through 0 to -1. Firing calls Fire, which aims from
 * GetVirtualMuzzlePosition and hands the direction to SpawnPooledBullet. When the gun is thrown,
 * SpawnThrowawayAdditional passes the remaining ammoCount to the thrown pickup.
 */
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;
using UnityEngine.Audio;

public abstract class Gun : Weapon
{
	public enum PooledBulletType
	{
		ShotGunBullet,
		NormalGunBullet
	}

	public Transform muzzle;

	public Transform muzzleFlash;

	public Transform ShellSpawn;

	public GameObject ShellPrefab;

	/// <summary>
	/// Goes below zero: after the empty click it sits at -1, which later code reads as the spent
	/// state.
	/// </summary>
	public int ammoCount;

	/// <summary>
	/// With the int overload of Random.Range the maximum is exclusive, so ammoMin 3 and ammoMax 6
	/// give 3, 4 or 5 rounds.
	/// </summary>
	public int ammoMin;

	public int ammoMax;

	public GameObject bulletPrefab;

	public GameObject muzzleFlashPrefab;

	public float bulletSpeed = 28f;

	private bool firstShot = true;

	protected override void Awake()
	{
		base.Awake();
		// Child lookups overwrite any inspector values, so the children must be named exactly
		// "Muzzle" and "MuzzleFlash".
		muzzle = base.transform.FindChild("Muzzle");
		muzzleFlash = base.transform.FindChild("MuzzleFlash");
		if (GameplayModifiers.CURRENT.NoShooting)
		{
			SwitchWeaponPositionToThrowing();
		}
	}

	protected override void Update()
	{
		base.Update();
		DebugText.WriteFloat("Ammo: ", ammoCount);
	}

	public override void Pickup(GunPickup pickup, bool silent = false)
	{
		base.Pickup(pickup, silent);
		TutorialManager.CURRENT.SetPlayerKnowledge("gunpickup", true);
		Crosshair2D.Instance.SetCrosshairType(CrosshairType.Gun, false);
		// A null pickup means a fresh gun that rolls its own ammo. A real pickup carries the count
		// kept when the gun was thrown, and OnlyOneBullet does not override it.
		if (pickup == null)
		{
			ammoCount = UnityEngine.Random.Range(ammoMin, ammoMax);
			if (GameplayModifiers.CURRENT.OnlyOneBullet)
			{
				ammoCount = 1;
			}
		}
		else
		{
			ammoCount = pickup.ammoCount;
		}
	}

	public override void Attack(Ray ray, LayerMask mask)
	{
		if (state == WeaponState.Thrown || !isWeaponReady())
		{
			return;
		}
		if (AdditionalShootingCheck != null && !AdditionalShootingCheck())
		{
			return;
		}
		// State by ammoCount: while it is positive, each call fires one round. The call at 0 plays
		// the empty feedback and moves it to -1. Later calls throw. With 1 round, three calls
		// give: shot, empty click, throw.
		if (ammoCount > 0)
		{
			// The "shooting" knowledge is set only from the second shot onward, because the first
			// call just clears firstShot.
			if (!firstShot)
			{
				TutorialManager.CURRENT.SetPlayerKnowledge("shooting", true);
			}
			if (firstShot)
			{
				firstShot = false;
			}
			BriraroAiManager.CURRENT.AlertInRadius(base.transform.position, 10f, 0f, 0f);
			// With the NoShooting modifier the gun is thrown instead, but a round is still used
			// up.
			if (!GameplayModifiers.CURRENT.NoShooting)
			{
				Fire(ray, mask);
			}
			else
			{
				Throw();
			}
			ammoCount--;
			if (SFXReadyToShoot != null)
			{
				// The delayed call checks the weapon state when it runs, so no sound plays if the
				// gun was thrown in the meantime.
				Invoke("PlayReadyToShootSound", attackDelay);
			}
			base.Attack(ray, mask);
			lastAttackTime = Time.time;
			Crosshair2D.Instance.PlayReloadAnim(attackDelay);
		}
		else if (ammoCount == 0)
		{
			FireNoAmmo();
			ammoCount--;
			// Called here so that the pose is already set for throwing when the next Attack call
			// reaches ThrowNoAmmo.
			SwitchWeaponPositionToThrowing();
		}
		else
		{
			ThrowNoAmmo();
		}
	}

	public void SwitchWeaponPositionToThrowing()
	{
		ThrowingRotationSwitcher[] componentsInChildren = base.transform.GetComponentsInChildren<ThrowingRotationSwitcher>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			componentsInChildren[i].SwitchToThrowing();
		}
	}

	protected virtual void Fire(Ray ray, LayerMask mask, Gun weapon = null)
	{
		if ((bool)AchievementManager.Instance)
		{
			AchievementManager.Instance.WeaponAchievement.BulletShot();
		}
		// The direction runs from the virtual muzzle near the camera to the aim target, not from
		// the model's real muzzle.
		Vector3 normalized = (GetTargetPoint(ray, mask) - GetVirtualMuzzlePosition()).normalized;
		Debug.DrawRay(GetVirtualMuzzlePosition(), normalized.normalized * 1f, Color.black, 0.7f);
		RaycastHit hitInfo;
		// Only enemies within 1 unit of the virtual muzzle count. The controller comes from either
		// a body or a body part collider, and its NotDeadlyTimer is set to 0.5 before the bullet
		// spawns.
		if (Physics.Raycast(GetVirtualMuzzlePosition(), normalized, out hitInfo, 1f, LayerMask.GetMask("Enemies")))
		{
			BriraroAiController briraroAiController = null;
			if (hitInfo.collider.GetComponent<BriraroAiBody>() != null)
			{
				briraroAiController = hitInfo.collider.GetComponent<BriraroAiBody>().controller;
			}
			else if (hitInfo.collider.GetComponent<BriraroAiBodyPart>() != null)
			{
				briraroAiController = hitInfo.collider.GetComponent<BriraroAiBodyPart>().GetBody().controller;
			}
			if (briraroAiController != null)
			{
				briraroAiController.NotDeadlyTimer = 0.5f;
			}
		}
		SpawnPooledBullet(normalized, bulletPrefab, false, weapon);
		AudioManager.Instance.PlayClip(SFXAttack, null, 1f, AudioManager.Instance.mixerGunshots, 1);
		SpawnMuzzleFlash();
		Recoil();
	}

	protected virtual void FireNoAmmo()
	{
		LaunchNoAmmoAnimation();
		float x = attackTimeShiftDurationAmount.x;
		float y = attackTimeShiftDurationAmount.y;
		TimeControl.GetNewSimplifiedTimeShifter(x, y);
		List<string[]> list = new List<string[]>
		{
			"Gun.01.IT_S_EMPTY".ListT().ToArray(),
			"Gun.02.NO_AMMO".ListT().ToArray(),
			"Gun.03.OUT__OF__AMMO".ListT().ToArray(),
			"Gun.04.IT_S__OUT".ListT().ToArray()
		};
		TextManager.DisplayQuick(list[UnityEngine.Random.Range(0, list.Count)], false, 0.2f);
		AudioManager.Instance.PlayClip(SFXNoAmmo, null, 1f, AudioManager.Instance.mixerSfxEnvironment);
		AnalProbe.ActionListBuilder.Append("a");
	}

	/// <summary>
	/// Returns the camera position moved 0.1 units toward the real muzzle. For a muzzle 2 units to
	/// the camera's right, the result is 0.1 units right of the camera.
	/// </summary>
	protected Vector3 GetVirtualMuzzlePosition()
	{
		Transform standardCameraTransform = CameraManager.Instance.StandardCameraTransform;
		Vector3 position = standardCameraTransform.position;
		Vector3 normalized = (muzzle.transform.position - standardCameraTransform.position).normalized;
		position += normalized * 0.1f;
		return position;
	}

	/// <summary>
	/// Bullets come from a pool, so every field set below is reset on each spawn; otherwise a
	/// reused bullet could keep the name, owner, weapon or shot id of an earlier shot. A shotId of
	/// -1 is the default when no shot id is given.
	/// </summary>
	protected GameObject SpawnPooledBullet(Vector3 bulletVector, GameObject bullet, bool useRandom, Gun weapon = null, int shotId = -1)
	{
		Quaternion rotation = Quaternion.LookRotation(bulletVector);
		GameObject @object = PoolerScript.Instance.GetObject(bullet);
		Bullet component = @object.GetComponent<Bullet>();
		component.SetParentWeaponId(base.gameObject);
		if (useRandom)
		{
			// The random offset lies within a sphere of radius 0.02, so shots with several pellets
			// do not start at the same point.
			@object.transform.position = GetVirtualMuzzlePosition() + UnityEngine.Random.insideUnitSphere * 0.02f;
		}
		else
		{
			@object.transform.position = GetVirtualMuzzlePosition();
		}
		@object.name = "PlayerBullet";
		@object.tag = "PlayerBullet";
		@object.transform.rotation = rotation;
		component.BulletRigidbody.freezeRotation = true;
		component.LaunchInDirectionWithSpeed(bulletVector, bulletSpeed);
		component.DelayBulletAndTrailAppearance();
		component.additionalContinousCheck = true;
		component.owner = null;
		component.Weapon = weapon;
		component.ShotId = shotId;
		SolidifyRigidbodies(1.5f);
		return @object;
	}

	public override void SpawnShell()
	{
		// Shells come only while ammoCount is 0 or more, so none appears once the empty click has
		// moved it to -1.
		if (ammoCount >= 0 && !(ShellPrefab == null))
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(ShellPrefab, ShellSpawn.position, ShellSpawn.rotation) as GameObject;
			if (gameObject != null)
			{
				// The sideways impulse has a size of 0.3 to 0.4. A further unit impulse pushes the
				// shell back against the main camera's forward direction.
				gameObject.GetComponent<Rigidbody>().AddForceAtPosition(ShellSpawn.right * 0.1f * UnityEngine.Random.Range(3f, 4f), ShellSpawn.position, ForceMode.Impulse);
				gameObject.GetComponent<Rigidbody>().AddRelativeTorque(UnityEngine.Random.insideUnitSphere * 1000f);
				gameObject.GetComponent<Rigidbody>().AddForce(Camera.main.transform.forward * -1f, ForceMode.Impulse);
				gameObject.AddComponent<BlendMaterialFov>().Setup(20f, 60f, 0.2f);
			}
		}
	}

	protected void SpawnMuzzleFlash()
	{
		if (muzzleFlashPrefab != null)
		{
			// The flash is parented to the weapon, so it follows the gun as the gun moves.
			StaticParticles.InstantiateParticles(muzzleFlashPrefab, muzzleFlash.position, muzzleFlash.rotation, base.transform);
		}
	}

	protected override void SpawnThrowawayAdditional(GameObject thrownGun)
	{
		// A spent gun cannot be picked up again and is destroyed 2 seconds after it is thrown. A
		// gun with ammo left passes its count to the pickup.
		if (ammoCount <= 0)
		{
			thrownGun.GetComponent<GunPickup>().MakeUnpickable();
			UnityEngine.Object.Destroy(thrownGun, 2f);
		}
		else
		{
			thrownGun.GetComponent<GunPickup>().SetAmmoCount(ammoCount);
		}
	}

	protected void GenericFireAnimation(float amountScale = 1f, float durationScale = 1f)
	{
		LaunchAnimationTrigger("Attack");
		// Clearing first makes a new shot replace any recoil still playing, so the tweens do not
		// fight over Container.
		ClearAnimationTweens();
		// Each half takes duration/2, and the return is delayed by the same amount. With
		// attackDelay 0.4 the gun kicks for 0.2 s and then returns over 0.2 s. The backward z
		// offset of -0.1 does not scale with amountScale.
		float duration = attackDelay * durationScale;
		Tweener tween = HOTween.To(Container, duration / 2f, new TweenParms().AutoKill(true).Ease(EaseType.Linear).Delay(0f)
			.Prop("localPosition", defaultContainerPosition + new Vector3(0.1f * amountScale, 0.15f * amountScale, -0.1f))
			.Prop("localRotation", Quaternion.Euler((0f - 30f) * amountScale, 0f * amountScale, UnityEngine.Random.Range((0f - 20f) * amountScale, 20f * amountScale)) * defaultContainerRotation));
		animationTweens.Add(tween);
		tween = HOTween.To(Container, duration / 2f, new TweenParms().AutoKill(true).Ease(EaseType.EaseInOutBack).Delay(duration / 2f)
			.Prop("localPosition", defaultContainerPosition)
			.Prop("localRotation", defaultContainerRotation));
		animationTweens.Add(tween);
	}

	protected void ShootGunFireAnimation(float amountScale = 1f, float durationScale = 1f)
	{
		PlayerActions.ShakeGlowReaction(2f);
		LaunchAnimationTrigger("Attack");
		ClearAnimationTweens();
		float duration = attackDelay * durationScale;
		// The kick takes 1/15 of the duration and the return takes the rest. With attackDelay 0.75
		// that is a 0.05 s kick, then a 0.7 s return starting at 0.05 s.
		float kickTime = duration / 15f;
		float time = duration - kickTime;
		Tweener tween = HOTween.To(Container, kickTime, new TweenParms().AutoKill(true).Ease(EaseType.Linear).Delay(0f)
			.Prop("localPosition", defaultContainerPosition + new Vector3(0f, 0f, -0.5f * amountScale))
			.Prop("localRotation", Quaternion.Euler(3f * amountScale, 0f * amountScale, UnityEngine.Random.Range((0f - 20f) * amountScale, 20f * amountScale)) * defaultContainerRotation));
		animationTweens.Add(tween);
		tween = HOTween.To(Container, time, new TweenParms().AutoKill(true).Ease(EaseType.EaseOutBack).Delay(kickTime)
			.Prop("localPosition", defaultContainerPosition)
			.Prop("localRotation", defaultContainerRotation));
		animationTweens.Add(tween);
	}

	protected void MachineGunFireAnimation(float amountScale = 1f, float durationScale = 1f)
	{
		LaunchAnimationTrigger("Attack");
		ClearAnimationTweens();
		// Fixed at 1, so amountScale scales only the backward kick, not the rotation.
		float rotationScale = 1f;
		float duration = attackDelay * durationScale;
		float kickTime = duration / 15f;
		float time = duration - kickTime;
		Tweener tween = HOTween.To(Container, kickTime, new TweenParms().AutoKill(true).Ease(EaseType.Linear).Delay(0f)
			.Prop("localPosition", defaultContainerPosition + new Vector3(0f, UnityEngine.Random.Range(0f, 0.02f), -0.1f * amountScale))
			.Prop("localRotation", Quaternion.Euler(1f * rotationScale, 0f * rotationScale, UnityEngine.Random.Range((0f - 5f) * rotationScale, 5f * rotationScale)) * defaultContainerRotation));
		animationTweens.Add(tween);
		tween = HOTween.To(Container, time, new TweenParms().AutoKill(true).Ease(EaseType.EaseInOutExpo).Delay(kickTime)
			.Prop("localPosition", defaultContainerPosition)
			.Prop("localRotation", defaultContainerRotation));
		animationTweens.Add(tween);
	}

	private void PlayReadyToShootSound()
	{
		if (state != WeaponState.Thrown)
		{
			AudioManager.Instance.PlayClip(SFXReadyToShoot, null, 1f, AudioManager.Instance.mixerSfxEnvironment);
		}
	}

	protected override void LaunchAttackAnimation()
	{
		GenericFireAnimation();
	}

	protected virtual void LaunchNoAmmoAnimation()
	{
		// Uses a smaller, faster version of the normal recoil: 0.2 of the movement in half the
		// time.
		GenericFireAnimation(0.2f, 0.5f);
	}
}
