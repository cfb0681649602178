/*
 * Reacts to hits on one body part of an enemy body. Thrown katanas arrive through trigger
 * contacts, bullets and thrown guns through collisions, and melee, takedown, katana and jump
 * attacks are called from elsewhere. Awake finds the owning BriraroAiBody, and the reactions go
 * through it to stun, kill or reset velocities, while this part's BodyPartMeshCutter shatters,
 * cuts or de-armors the mesh. Collisions are stored in OnCollisionEnter and handled on the next
 * FixedUpdate. Most kills add a ConstantForce to push the part and its pieces, destroy it after a
 * short delay, and mark the recorder frame for a slowdown event.
 */
using System.Collections.Generic;
using UnityEngine;

public class BriraroAiBodyPart : MonoBehaviour
{
	public GameObject KatanaSnap;
	public BodyPartMeshCutter BodyPartMeshCutter;
	public bool isHead;
	public bool RemoveBodyPartOnBulletCollision = true;
	[HideInInspector]
	public bool AttachGlassBreaker = true;
	/// <summary>
	/// Owning body, found on this object or a parent in Awake; every reaction below dereferences it
	/// without a null check.
	/// </summary>
	private BriraroAiBody _body;
	private GameObject enemyGroundImpactParticlesPrefab;
	public bool ForceValid;
	public MaterialSwitchEffect MaterialSwitchEffect;
	[HideInInspector]
	public CustomEnemyHead CustomHead;
	/// <summary>
	/// Pending collision waiting for FixedUpdate; null means nothing is queued.
	/// </summary>
	private Collision collisionToBeHandled;
	private void Awake()
	{
		// The part may sit on the body's own object or on a child of it, so the own object is
		// checked first and then the parents.
		_body = base.gameObject.GetComponent<BriraroAiBody>();
		if (_body == null)
		{
			_body = base.gameObject.GetComponentInParent<BriraroAiBody>();
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		KatanaThrow component = other.gameObject.GetComponent<KatanaThrow>();
		// Ignores anything that is not a katana, katanas dropped by enemies, and blades moving at
		// 0.1 or slower.
		if (component == null || component.DroppedByEnemy || component.GetVelocity().magnitude <= 0.1f)
		{
			return;
		}
		// Push strength of 250 along the blade's direction: the part itself gets the full vector,
		// severed pieces get 250 / 25 = 10.
		Vector3 vector = component.GetVelocity().normalized * 250f;
		// The throw-kill achievement counts only while the target is still alive, with the
		// distance measured from the katana's start position to where it is now.
		if (AchievementManager.Instance != null && !_body.controller.IsDead)
		{
			float distance = Vector3.Distance(component.KatanaPickup.StartPosition, component.gameObject.transform.position);
			AchievementManager.Instance.KatanaAchievement.ThrowKill(distance);
		}
		// The torso is not shattered; it takes the katana cut reaction and slows the blade, while
		// any other part shatters.
		if (BodyPartMeshCutter.PartId == BodyMeshCutter.BodyPart.Torso)
		{
			KatanaAttackReaction(component.GetVelocity().normalized);
			component.KatanaPickup.SlowDown();
		}
		else
		{
			// The last argument is false for civilians.
			foreach (GameObject item in BodyPartMeshCutter.RemoveBodyPart(BodyPartMeshCutter.CutMode.Shatter, true, !_body.controller.IsCivilian()))
			{
				GameObject gameObject = item;
				ConstantForce constantForce = gameObject.GetComponent<ConstantForce>();
				if (constantForce == null)
				{
					constantForce = gameObject.AddComponent<ConstantForce>();
				}
				constantForce.force = vector / 25f;
				// Removing the ConstantForce after one second stops the push from acting forever.
				Object.Destroy(constantForce, 1f);
			}
		}
		ConstantForce constantForce2 = base.gameObject.GetComponent<ConstantForce>();
		if (constantForce2 == null)
		{
			constantForce2 = base.gameObject.AddComponent<ConstantForce>();
		}
		constantForce2.force = vector;
		Object.Destroy(constantForce2, 1f);
		// Checked before Kill so only the hit that actually kills marks the slowdown.
		if (!_body.controller.IsDead)
		{
			BralarixRecorder.Current.MarkCurrentFrameForSlowdownEvent(LanridorSlowdownEvent.BulletKill, true);
		}
		_body.Kill(GetComponent<Collider>(), null);
		// Velocities are reset after Kill so the body does not keep its motion from before the
		// hit.
		_body.ResetVelocities();
	}

	private void FixedUpdate()
	{
		// Only one collision is handled per physics step, then the slot is cleared for the next
		// one.
		if (collisionToBeHandled != null)
		{
			HandleCollision(collisionToBeHandled);
			collisionToBeHandled = null;
		}
	}

	private void OnCollisionEnter(Collision col)
	{
		// Only the first collision since the last FixedUpdate is kept; later ones in the same step
		// are dropped.
		if (collisionToBeHandled == null)
		{
			collisionToBeHandled = col;
		}
		// While the body is being killed, hitting the Environment layer breaks the part: a head
		// always shatters, other parts shatter with a 20% chance, and torso and shins never
		// shatter; the rest detach with CutMode.None.
		if (_body.beingKilled && col.gameObject.layer == LayerMask.NameToLayer("Environment"))
		{
			if ((Random.value > 0.8f || isHead) && BodyPartMeshCutter.PartId != BodyMeshCutter.BodyPart.Torso && BodyPartMeshCutter.PartId != BodyMeshCutter.BodyPart.LeftShin && BodyPartMeshCutter.PartId != BodyMeshCutter.BodyPart.RightShin)
			{
				BodyPartMeshCutter.RemoveBodyPart(BodyPartMeshCutter.CutMode.Shatter, true, false);
				AudioManager.Instance.PlaySound(AudioManager.AudioClipsGameObjects["Sounds/crystal_crush"], base.transform.position, 0f, 128);
			}
			else
			{
				BodyPartMeshCutter.RemoveBodyPart(BodyPartMeshCutter.CutMode.None, true, false);
			}
		}
	}

	private void OnCollisionStay(Collision col)
	{
	}

	public void HandleCollision(Collision col)
	{
		// Nothing to react to when the other collider is gone.
		if (col.collider == null)
		{
			return;
		}
		Bullet component = col.gameObject.GetComponent<Bullet>();
		if (component != null)
		{
			// With the BulletsOnlyStun modifier a bullet stuns instead of killing, unless the body
			// was stunned before this frame.
			if (GameplayModifiers.CURRENT.BulletsOnlyStun && (!_body.controller.IsStunned() || _body.stunnedThisFrame))
			{
				_body.Stun(col.gameObject.GetComponent<Rigidbody>().velocity.normalized);
			}
			else
			{
				// Bullet push of 650 along the preserved velocity; shattered pieces get 650 / 100
				// = 6.5, the part itself the full amount.
				Vector3 vector = component.GetPreservedVelocity().normalized * 650f;
				// Armor absorbs the bullet: it breaks, the body is stunned if it is not already,
				// and the impact particles follow the part with no time limit on the
				// CopyTransform.
				if (BodyPartMeshCutter.IsArmored)
				{
					BodyPartMeshCutter.Parent.BreakArmor(BodyPartMeshCutter.PartId);
					if (!_body.controller.IsStunned())
					{
						_body.Stun(col.gameObject.GetComponent<Rigidbody>().velocity.normalized);
					}
					Quaternion rotation = Quaternion.FromToRotation(Vector3.up, component.transform.forward * -1f);
					GameObject gameObject = StaticParticles.InstantiateParticles(component.enemyImpactParticlesPrefab, col.contacts[0].point, rotation, base.transform);
					CopyTransform copyTransform = gameObject.AddComponent<CopyTransform>();
					copyTransform.Parent = base.gameObject;
				}
				else if (component is Rocket)
				{
					// A rocket gives each body part of the parent body an independent 50% chance
					// to shatter.
					for (int i = 0; i < BodyPartMeshCutter.Parent.bodyPartMeshCutters.Count; i++)
					{
						BodyPartMeshCutter bodyPartMeshCutter = BodyPartMeshCutter.Parent.bodyPartMeshCutters[i];
						bodyPartMeshCutter.Parent.ExplosionForce *= 1f;
						if (Random.value < 0.5f)
						{
							bodyPartMeshCutter.RemoveBodyPart(BodyPartMeshCutter.CutMode.Shatter, true, true);
						}
					}
				}
				else
				{
					// When this is false the part stays attached but still gets the push and the
					// kill.
					if (RemoveBodyPartOnBulletCollision)
					{
						List<GameObject> list = BodyPartMeshCutter.RemoveBodyPart(BodyPartMeshCutter.CutMode.Shatter, true, !_body.controller.IsCivilian());
						for (int j = 0; j < list.Count; j++)
						{
							GameObject gameObject2 = list[j];
							ConstantForce constantForce = gameObject2.GetComponent<ConstantForce>();
							if (constantForce == null)
							{
								constantForce = gameObject2.AddComponent<ConstantForce>();
							}
							constantForce.force = vector / 100f;
							Object.Destroy(constantForce, 1f);
						}
					}
					ConstantForce constantForce2 = base.gameObject.GetComponent<ConstantForce>();
					if (constantForce2 == null)
					{
						constantForce2 = base.gameObject.AddComponent<ConstantForce>();
					}
					constantForce2.force = vector;
					Object.Destroy(constantForce2, 1f);
					if (!_body.controller.IsDead)
					{
						BralarixRecorder.Current.MarkCurrentFrameForSlowdownEvent(LanridorSlowdownEvent.BulletKill, true);
					}
					_body.Kill(GetComponent<Collider>(), component);
					_body.ResetVelocities();
					// Headshot commentary and achievement follow the kill only for parts flagged
					// isHead.
					if (isHead)
					{
						CommentaryManager.RegisterAction(CommentedAction.headshot);
						if (AchievementManager.Instance != null)
						{
							AchievementManager.Instance.WeaponAchievement.HeadshotKill();
						}
					}
				}
			}
			// Impact particles for every bullet outcome on non-civilians; the CopyTransform is
			// removed after 0.25 seconds, so the particles follow the part only briefly.
			if (component.enemyImpactParticlesPrefab != null && !_body.controller.IsCivilian())
			{
				Quaternion rotation2 = Quaternion.FromToRotation(Vector3.up, component.transform.forward * -1f);
				GameObject gameObject3 = StaticParticles.InstantiateParticles(component.enemyImpactParticlesPrefab, col.contacts[0].point, rotation2, base.transform);
				CopyTransform copyTransform2 = gameObject3.AddComponent<CopyTransform>();
				copyTransform2.Parent = base.gameObject;
				Object.Destroy(copyTransform2, 0.25f);
			}
			// The bullet is straightened at the first contact point and destroyed, and the return
			// keeps the gun pickup handling from running.
			component.Straighten(col.contacts[0].point);
			component.DestroyBullet();
			return;
		}
		GunPickup component2 = col.gameObject.GetComponent<GunPickup>();
		// A gun pickup only reacts when it has a Rigidbody moving faster than 0.1, the body is
		// alive, it is set to stun on enemy collision, and it may still shatter with this body's
		// instance id.
		if (component2 == null || !(component2.GetComponent<Rigidbody>() != null) || !(component2.GetComponent<Rigidbody>().velocity.magnitude > 0.1f) || _body.controller.IsDead || !component2.stunsOnEnemyCollision || !component2.CanShatterWithBriraroAiBody(_body.transform.GetInstanceID()))
		{
			return;
		}
		// Clears the pickup's player-thrown flag before any reaction.
		component2.SetJustThrownByPlayer(false);
		if (!_body.controller.IsDead)
		{
			// The lethal branch runs for civilians, bodies stunned before this frame, the
			// KillingThrows modifier or a killer pickup; otherwise the throw only stuns.
			if (_body.controller.IsCivilian() || (_body.controller.IsStunned() && !_body.stunnedThisFrame) || GameplayModifiers.CURRENT.KillingThrows || component2.isKiller)
			{
				if (component2.isKiller && BodyPartMeshCutter.IsArmored)
				{
					BodyPartMeshCutter.RemoveBodyPart(BodyPartMeshCutter.CutMode.BreakArmor, true, true);
					if (!_body.controller.IsStunned())
					{
						_body.Stun(col.gameObject.GetComponent<Rigidbody>().velocity.normalized);
					}
				}
				else if (_body.controller.ReduceAndGetStunHitpointCount() < 0 || GameplayModifiers.CURRENT.KillingThrows)
				{
					_body.Kill(GetComponent<Collider>(), null);
					GetComponent<Rigidbody>().AddForceAtPosition(col.relativeVelocity.normalized * 100f, base.transform.position, ForceMode.Impulse);
				}
				else if (!_body.stunnedThisFrame)
				{
					StaticParticles.InstantiateParticles(_body.stunImpactParticles, base.transform.position, base.transform.rotation);
					_body.Stun(component2.oldVelocity);
				}
			}
			else if (!_body.stunnedThisFrame)
			{
				StaticParticles.InstantiateParticles(_body.stunImpactParticles, base.transform.position, base.transform.rotation);
				_body.Stun(component2.oldVelocity);
			}
		}
		// The thrown gun shatters after the reaction unless the WeaponsDontBreakThrow modifier is
		// set.
		if (component2.shattersOnEnemyHit && !GameplayModifiers.CURRENT.WeaponsDontBreakThrow)
		{
			component2.Shatter();
		}
	}

	public void TakeDownAttackReaction(Vector3 pushDirection)
	{
		// Stun instead of kill when the body is not stunned yet, or is stunned but still has stun
		// hitpoints above zero, and KillingTakedown is off; armored parts are always only stunned.
		// The hitpoint count is only touched for stunned bodies; a result of 1 stuns again, 0
		// kills.
		if (((!_body.controller.IsStunned() || _body.controller.ReduceAndGetStunHitpointCount() > 0) && !GameplayModifiers.CURRENT.KillingTakedown) || BodyPartMeshCutter.IsArmored)
		{
			TutorialManager.CURRENT.SetPlayerKnowledge("takedown", true);
			if (!_body.stunnedThisFrame)
			{
				StaticParticles.InstantiateParticles(_body.stunImpactParticles, base.transform.position, base.transform.rotation);
			}
			_body.Stun(pushDirection);
			return;
		}
		TutorialManager.CURRENT.SetPlayerKnowledge("takedown", true);
		if (!_body.controller.IsDead && AchievementManager.Instance != null)
		{
			AchievementManager.Instance.MeleeAchievement.PrimaryKill();
		}
		_body.Kill(null, null);
		BralarixRecorder.Current.MarkCurrentFrameForSlowdownEvent(LanridorSlowdownEvent.MeleeKill, false);
		Debug.DrawRay(_body.head.transform.position, pushDirection.normalized * 1f, Color.magenta, 10f);
		// Forearm and shin hits push the parent limb's first rigidbody instead; shatter chance is
		// 0.5 for the head, 0.25 for forearms and shins, 0 for the rest.
		GameObject gameObject = base.gameObject;
		float num = 0f;
		switch (BodyPartMeshCutter.PartId)
		{
		case BodyMeshCutter.BodyPart.Head:
			num = 0.5f;
			break;
		case BodyMeshCutter.BodyPart.LeftShin:
			gameObject = BodyPartMeshCutter.Parent.GetBodyPart(BodyMeshCutter.BodyPart.LeftThigh).RigidBodies[0].gameObject;
			num = 0.25f;
			break;
		case BodyMeshCutter.BodyPart.RightShin:
			gameObject = BodyPartMeshCutter.Parent.GetBodyPart(BodyMeshCutter.BodyPart.RightThigh).RigidBodies[0].gameObject;
			num = 0.25f;
			break;
		case BodyMeshCutter.BodyPart.LeftForearm:
			gameObject = BodyPartMeshCutter.Parent.GetBodyPart(BodyMeshCutter.BodyPart.LeftUpperArm).RigidBodies[0].gameObject;
			num = 0.25f;
			break;
		case BodyMeshCutter.BodyPart.RightForearm:
			gameObject = BodyPartMeshCutter.Parent.GetBodyPart(BodyMeshCutter.BodyPart.RightUpperArm).RigidBodies[0].gameObject;
			num = 0.25f;
			break;
		case BodyMeshCutter.BodyPart.Torso:
		case BodyMeshCutter.BodyPart.LeftUpperArm:
		case BodyMeshCutter.BodyPart.RightUpperArm:
		case BodyMeshCutter.BodyPart.Hips:
		case BodyMeshCutter.BodyPart.LeftThigh:
		case BodyMeshCutter.BodyPart.RightThigh:
			num = 0f;
			break;
		}
		if (Random.Range(0f, 1f) < num)
		{
			BodyPartMeshCutter.RemoveBodyPart(BodyPartMeshCutter.CutMode.Shatter, true, true);
		}
		ConstantForce constantForce = gameObject.GetComponent<ConstantForce>();
		if (constantForce == null)
		{
			constantForce = gameObject.AddComponent<ConstantForce>();
		}
		// Mostly forward with small random sideways and vertical jitter, normalized, then turned
		// into world space by the camera matrix; the Vector4 cast sets w to 0, so only rotation
		// and scale apply.
		Vector3 vector = new Vector3(Random.Range(-0.15f, 0.15f), Random.Range(-0.25f, 0.25f), 1f);
		vector.Normalize();
		vector = (Vector3)(CameraManager.Instance.StandardCameraTransform.localToWorldMatrix * (Vector4)vector);
		// A strong 2500 push that lasts only 0.1 seconds.
		constantForce.force = vector * 2500f;
		Object.Destroy(constantForce, 0.1f);
		// Takedown particles follow the part with no time limit on the CopyTransform.
		GameObject gameObject2 = StaticParticles.InstantiateParticles(BodyPartMeshCutter.Parent.Particles, base.transform.position, base.transform.rotation, base.transform);
		CopyTransform copyTransform = gameObject2.AddComponent<CopyTransform>();
		copyTransform.Parent = base.gameObject;
	}

	public void MeleeeAttackReaction(ShardsChunk.DamageMode damageMode, Vector3 pushDirection)
	{
		// Civilians cannot be stunned by melee, so a stun becomes a kill.
		if (_body.controller.IsCivilian() && damageMode == ShardsChunk.DamageMode.Stun)
		{
			damageMode = ShardsChunk.DamageMode.Kill;
		}
		switch (damageMode)
		{
		case ShardsChunk.DamageMode.Kill:
			// Armor absorbs a kill: it breaks and the body is only stunned.
			if (BodyPartMeshCutter.IsArmored)
			{
				BodyPartMeshCutter.RemoveBodyPart(BodyPartMeshCutter.CutMode.BreakArmor, true, true);
				if (!_body.controller.IsStunned())
				{
					_body.Stun(pushDirection);
					StaticParticles.InstantiateParticles(_body.stunImpactParticles, base.transform.position, base.transform.rotation);
				}
			}
			else
			{
				if (!_body.controller.IsDead && AchievementManager.Instance != null)
				{
					AchievementManager.Instance.MeleeAchievement.PrimaryKill();
				}
				_body.Kill(null, null);
				BralarixRecorder.Current.MarkCurrentFrameForSlowdownEvent(LanridorSlowdownEvent.MeleeKill, false);
				ConstantForce constantForce = _body.head.gameObject.GetComponent<ConstantForce>();
				if (constantForce == null)
				{
					constantForce = _body.head.gameObject.AddComponent<ConstantForce>();
				}
				// The head is driven along the push and downward; for a push of (1, 0, 0) this
				// gives about (0.71, -0.71, 0) times 2500 for half a second.
				constantForce.force = (pushDirection.normalized + Vector3.down).normalized * 2500f;
				Object.Destroy(constantForce, 0.5f);
			}
			break;
		case ShardsChunk.DamageMode.Stun:
			if (!_body.stunnedThisFrame)
			{
				StaticParticles.InstantiateParticles(_body.stunImpactParticles, base.transform.position, base.transform.rotation);
			}
			_body.Stun(pushDirection);
			break;
		case ShardsChunk.DamageMode.Shatter:
			if (BodyPartMeshCutter.IsArmored)
			{
				BodyPartMeshCutter.RemoveBodyPart(BodyPartMeshCutter.CutMode.BreakArmor, true, true);
				if (!_body.controller.IsStunned())
				{
					_body.Stun(pushDirection);
					StaticParticles.InstantiateParticles(_body.stunImpactParticles, base.transform.position, base.transform.rotation);
				}
			}
			else
			{
				// pushDirection is not normalized here, so its length scales the push; shattered
				// pieces get a twenty-fifth of it.
				Vector3 vector = pushDirection * 100f;
				if (RemoveBodyPartOnBulletCollision)
				{
					foreach (GameObject item in BodyPartMeshCutter.RemoveBodyPart(BodyPartMeshCutter.CutMode.Shatter, true, !_body.controller.IsCivilian()))
					{
						GameObject gameObject = item;
						ConstantForce constantForce2 = gameObject.GetComponent<ConstantForce>();
						if (constantForce2 == null)
						{
							constantForce2 = gameObject.AddComponent<ConstantForce>();
						}
						constantForce2.force = vector / 25f;
						Object.Destroy(constantForce2, 1f);
					}
				}
				StaticParticles.InstantiateParticles(_body.stunImpactParticles, base.transform.position, base.transform.rotation);
				ConstantForce constantForce3 = base.gameObject.GetComponent<ConstantForce>();
				if (constantForce3 == null)
				{
					constantForce3 = base.gameObject.AddComponent<ConstantForce>();
				}
				constantForce3.force = vector;
				Object.Destroy(constantForce3, 1f);
				if (!_body.controller.IsDead && AchievementManager.Instance != null)
				{
					AchievementManager.Instance.MeleeAchievement.PrimaryKill();
				}
				_body.Kill(GetComponent<Collider>(), null);
				BralarixRecorder.Current.MarkCurrentFrameForSlowdownEvent(LanridorSlowdownEvent.MeleeKill, false);
				_body.ResetVelocities();
			}
			break;
		// A cut is handled exactly like a katana hit.
		case ShardsChunk.DamageMode.Cut:
			KatanaAttackReaction(pushDirection);
			break;
		}
	}

	public void KatanaAttackReaction(Vector3 pushDirection)
	{
		// A head is cut off, spun with a random torque up to 50 and knocked along the push with an
		// impulse of 10.
		if (isHead)
		{
			BodyPartMeshCutter.RemoveBodyPart(BodyPartMeshCutter.CutMode.Cut, true, !_body.controller.IsCivilian());
			Rigidbody component = base.gameObject.GetComponent<Rigidbody>();
			component.AddTorque(Random.insideUnitSphere * 50f);
			component.AddForce(pushDirection * 10f, ForceMode.Impulse);
		}
		else
		{
			// Any non-head part cuts the body at the hips, whichever part was hit, if the hips
			// exist.
			BodyPartMeshCutter bodyPart = BodyPartMeshCutter.Parent.GetBodyPart(BodyMeshCutter.BodyPart.Hips);
			if (bodyPart != null)
			{
				BodyPartMeshCutter.Parent.GetBodyPart(BodyMeshCutter.BodyPart.Hips).RemoveBodyPart(BodyPartMeshCutter.CutMode.Cut, true, !_body.controller.IsCivilian());
			}
			BodyPartMeshCutter bodyPart2 = BodyPartMeshCutter.Parent.GetBodyPart(BodyMeshCutter.BodyPart.Torso);
			if (bodyPart2 != null)
			{
				bodyPart2.SetHDRAnimPhase();
			}
			BodyPartMeshCutter bodyPart3 = BodyPartMeshCutter.Parent.GetBodyPart(BodyMeshCutter.BodyPart.Head);
			// The still-attached head gets a 1000 push for 0.1 seconds.
			if (bodyPart3 != null && !bodyPart3.IsCutOff())
			{
				ConstantForce constantForce = _body.head.gameObject.GetComponent<ConstantForce>();
				if (constantForce == null)
				{
					constantForce = _body.head.gameObject.AddComponent<ConstantForce>();
				}
				constantForce.force = pushDirection.normalized * 1000f;
				Object.Destroy(constantForce, 0.1f);
			}
		}
		// Unlike the bullet path, the slowdown mark here does not depend on the body being alive.
		_body.Kill(null, null);
		BralarixRecorder.Current.MarkCurrentFrameForSlowdownEvent(LanridorSlowdownEvent.MeleeKill, false);
	}

	/// <summary>
	/// Kills without any stun check, passing on the bullet if given, then knocks the part with an
	/// impulse of 100.
	/// </summary>
	public void JumpedOnAttackReaction(Vector3 pushDirection, Bullet bullet = null)
	{
		_body.Kill(null, bullet);
		GetComponent<Rigidbody>().AddForceAtPosition(pushDirection.normalized * 100f, base.transform.position, ForceMode.Impulse);
	}

	public void ExplodeParent()
	{
		_body.Explode();
	}

	/// <summary>
	/// Gives other code access to the owning body found in Awake.
	/// </summary>
	public BriraroAiBody GetBody()
	{
		return _body;
	}
}
