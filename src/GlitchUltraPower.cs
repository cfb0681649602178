/*
 * Runs a lock-on finishing move from a per-frame Update. A camera ray that finds a live enemy
 * freezes time, moves the player to its head and blows up the body after a delay. With no enemy
 * targeted, the gun pickups, glass or bullets in front are broken directly. After each kill,
 * ReturnOverPyramid queues a flight back to RestingPlace that ends in HoverMode, which changes
 * what GetEnemy can hit. currentlyAnnihilatedEnemy stays set from AffectBody until ExplodeBody
 * clears it, which blocks a second lock-on in between.
 */
using System;
using Assets.Scripts.Utilities;
using Holoville.HOTween;
using UnityEngine;
using Utilities.CameraEffects;

internal class GlitchUltraPower
{
	public static GlitchUltraPower Instance;
	private BriraroAiBody currentlyAnnihilatedEnemy;
	public GameObject RestingPlace;
	/// <summary>
	/// Handle of the pending return flight, kept so that a new kill or return can cancel it.
	/// </summary>
	private Guid? ReturnOverPyramidHandle;

	public bool HoverMode = false;

	private AudioSource UltraKillSound;
	private AudioSource UltraKillFlightStartSound;
	private AudioSource UltraKillFlightReturnSound;
	private AudioSource UltraKillFlightEndSound;

	[HideInInspector]
	public float effectProgressCurrent;

	protected bool WasObjectInFront;

	private Tweener effectTween;

	public GlitchUltraPower(CameraEffectsInterpolator interpolator, PlayerHand playerHand, float acceleration = 0.25f, float decceleration = 5.00f)
	{
		Interpolator = interpolator;
		Acceleration = acceleration;
		Decceleration = decceleration;
		PlayerHand = playerHand;

		// Found by name; if it is absent, ReturnOverPyramid queues nothing.
		RestingPlace = GameObject.Find("HoverOverPyramidSpot");


		// The static Instance points at the most recently built object.
		Instance = this;
	}

	public float Acceleration { get; set; }

	public float Decceleration { get; set; }

	public float Value { get; protected set; }

	public float Speed { get; protected set; }

	public CameraEffectsInterpolator Interpolator { get; protected set; }
	public PlayerHand PlayerHand { get; protected set; }

	public virtual void Update(float deltaTime, GameObject objectInFront = null, Vector3? point = null)
	{
		var enemy = GetEnemy();
		if (enemy != null && currentlyAnnihilatedEnemy == null)
		{
			// Speed restarts from zero at each switch between having and lacking a target, then
			// builds by Acceleration. With 0.25 and a 0.02 step, the first frame adds 0.005 to
			// Speed and 0.0001 to Value.
			if (!WasObjectInFront) Speed = 0;

			Speed += Acceleration * deltaTime;
			Value += Speed * deltaTime;
			WasObjectInFront = true;

			Value = Mathf.Clamp01(Value);
			// After Clamp01 this test always passes, so AffectBody is tried every frame an enemy
			// is in view. It sets currentlyAnnihilatedEnemy, which sends later frames to the else
			// branch until ExplodeBody clears it.
			if (Value >= 0)
				AffectBody(enemy);
		}
		else
		{
			if (WasObjectInFront) Speed = 0;

			Speed += Decceleration * deltaTime;
			Value -= Speed * deltaTime;
			WasObjectInFront = false;

			if (objectInFront != null)
			{
				// The pickup may sit on the hit object or on its parent.
				var gunPickup = objectInFront.GetComponent<GunPickup>();
				if (gunPickup == null && objectInFront.transform.parent != null)
					gunPickup = objectInFront.transform.parent.GetComponent<GunPickup>();

				AffectGunPickup(gunPickup);
				AffectGlass(objectInFront.GetComponent<BreakGlass>(), point.HasValue ? point.Value : Vector3.zero);
				AffectBullet(objectInFront.GetComponent<Bullet>());
			}
		}

		Value = Mathf.Clamp01(Value);
		CameraEffectsManager.Instance["UltraPunchUpdateExternally"].SetTimeAndUpdate(effectProgressCurrent);
	}

	protected virtual bool AffectBullet(Bullet bullet)
	{
		if (bullet != null)
		{
			bullet.SliceInHalf(Vector3.up, 0f, true);
			PlayerActions.ShakeGlowReaction(0.5f);
			return true;
		}

		return false;
	}

	protected virtual bool AffectGunPickup(GunPickup gunPickup)
	{
		if (gunPickup != null)
		{
			PlayerActions.ShakeGlowReaction(0.5f);
			gunPickup.Shatter();
			return true;
		}

		return false;
	}

	protected virtual bool AffectGlass(BreakGlass glass, Vector3 point)
	{
		if (glass != null)
		{
			glass.Break();
			glass.InitRadialScattering(point, CameraManager.Instance.GetCrosshairRay().direction * 20f);
			PlayerActions.ShakeGlowReaction(0.1f);
			return true;
		}

		return false;
	}

	protected virtual bool AffectBody(BriraroAiBody body)
	{
		if (body != null && body.controller != null && !body.controller.IsDead)
		{
			UltraKillFlightStartSound = AudioManager.Instance.PlayClip(AudioManager.AudioClips["UltraKillFlightStart"], null, .4f, AudioManager.Instance.mixerInterfaceSFX);

			PlayerController.Instance.Stop();
			currentlyAnnihilatedEnemy = body;
			HoverMode = false;

			// Time is frozen, so the tween below uses time-scale-independent updates to keep
			// running.
			TimeControl.forcedTimeScale = 0;

			Utilities.CameraEffects.CameraEffectsManager.Instance["StaticPunch"].Play();

			if (ReturnOverPyramidHandle != null) DelayedInvokeMarshal.Instance.Cancel(ReturnOverPyramidHandle.Value);
			PlayerActions.CURRENT.KillsByJumping = false;

			PlayerActions.duration = .5f;
			LevelFlowControl.Instance.LockPlayerLookAt(body.head.transform, true, 0.4f);

			// Targets a spot half a unit back from the enemy's head along the camera's forward
			// direction, facing the head.
			PlayerActions.Teleport(body.head.transform.position - CameraManager.Instance.StandardCameraTransform.forward * 0.5f,
				body.head.transform.position, false, EaseType.EaseInOutExpo);

			if (effectTween != null)
				effectTween.Kill();

			// The target falls by 0.1 for each enemy left in the level. With 3 left it tweens to
			// 0.7 over 0.375, since duration was just set to 0.5.
			effectTween =
				HOTween.To(this, PlayerActions.duration * 0.75f, new TweenParms().Prop(
					"effectProgressCurrent", 1f - LevelFlowControl.Instance.GetCurrentEnemyCountWithSpawners()*0.1f).UpdateType(UpdateType.TimeScaleIndependentUpdate).Ease(EaseType.EaseInOutBounce).AutoKill(true));

			// Runs after the same 0.375 delay as the tween above.
			DelayedInvokeMarshal.Instance.Enqueue(() =>
			{
				ExplodeBody(body);
				TimeControl.GetNewSimplifiedTimeShifter(.5f, 1f);
				LevelFlowControl.Instance.ReleasePlayerLookAt();
				PlayerLookater.GetInstance().LookAtMePlayer(body.head.transform.position);
			}, PlayerActions.duration * 0.75f, true);

			return true;
		}

		return false;
	}

	protected virtual void ExplodeBody(BriraroAiBody body)
	{
		// Checked again because the enemy may have died during the delay. The field is cleared
		// below either way, so a new target can be taken.
		if (body != null && body.controller != null && !body.controller.IsDead)
		{
			UltraKillSound = AudioManager.Instance.PlayClip(AudioManager.AudioClips["UltraKill"], null, 0.3f, AudioManager.Instance.mixerInterfaceSFX);
			UltraKillSound.gameObject.AddComponent<RandomizePitchOnStart>().PitchRandomization = .7f;

			body.Explode();

			if (effectTween != null)
				effectTween.Kill();

			effectTween =
				HOTween.To(this, PlayerActions.duration * 0.75f, new TweenParms().Prop(
					"effectProgressCurrent", 0).UpdateType(UpdateType.TimeScaleIndependentUpdate).Ease(EaseType.EaseInOutBounce).AutoKill(true));

			LevelFlowControl.Instance.ReleasePlayerLookAt();

			// Time runs at 0.2 scale until the queued return freezes it again.
			TimeControl.forcedTimeScale = 0.2f;
			ReturnOverPyramid();

			CameraEffectsManager.Instance["UltraPunchUpdateExternally"].SetTimeAndUpdate(0);
		}

		currentlyAnnihilatedEnemy = null;
	}

	public void ReturnOverPyramid(bool withSound = true)
	{
		// Cancelling first keeps only one return queued.
		if (ReturnOverPyramidHandle != null) DelayedInvokeMarshal.Instance.Cancel(ReturnOverPyramidHandle.Value);

		if (RestingPlace != null)
		{
			ReturnOverPyramidHandle = DelayedInvokeMarshal.Instance.Enqueue(() =>
			{
				// Skipped if the player has left ULTRA during the wait.
				if (!PlayerActions.CURRENT.ULTRA) return;

				if (withSound) UltraKillFlightReturnSound = AudioManager.Instance.PlayClip(AudioManager.AudioClips["UltraKillFlightReturn"], null, channel: AudioManager.Instance.mixerInterfaceSFX);
				PlayerController.Instance.Stop();

				PlayerActions.duration = 0.75f;

				LevelFlowControl.Instance.LockPlayerLookAt(PlayerActions.CURRENT.transform.position + CameraManager.Instance.StandardCameraTransform.forward * 5, false, 1f);

				PlayerActions.Teleport(RestingPlace.transform.position, PlayerActions.CURRENT.transform.position + CameraManager.Instance.StandardCameraTransform.forward * 5, false, EaseType.EaseInExpo);

				if (withSound) DelayedInvokeMarshal.Instance.Enqueue(() =>
				{
					// Fades the return sound and starts the end sound at 0.85 of the 0.75
					// duration, about 0.64.
					UltraKillFlightReturnSound.gameObject.AddComponent<AudioFadeOutAndDestroy>().fadeoutTime = 0.2f;
					UltraKillFlightEndSound = AudioManager.Instance.PlayClip(AudioManager.AudioClips["UltraKillFlightEnd"], null, .2f, AudioManager.Instance.mixerInterfaceSFX);
				}, PlayerActions.duration * 0.85f, true);

				DelayedInvokeMarshal.Instance.Enqueue(() => {
					TimeControl.forcedTimeScale = 0; 
					LevelFlowControl.Instance.ReleasePlayerLookAt();
					PlayerLookater.GetInstance().LookAtMePlayer(PlayerActions.CURRENT.transform.position + CameraManager.Instance.StandardCameraTransform.forward * 5);
					// Hovering keeps GetEnemy from adding the Environment layer, so walls no
					// longer block the 40-unit ray.
					HoverMode = true;
				}, PlayerActions.duration, true);
			}, 1f, true);
		}
	}

	protected BriraroAiBody GetEnemy()
	{
		BriraroAiBody body = null;
		LayerMask playerLayers = 1 << LayerMask.NameToLayer("Enemies");

		if (!HoverMode)
			playerLayers |= 1 << LayerMask.NameToLayer("Environment");

		RaycastHit hit;
		hit = new RaycastHit();
		// Outside hover mode Environment is in the mask, so a wall nearer than an enemy takes the
		// hit and no body is returned. A hit on an enemy collider without a BriraroAiBodyPart also
		// gives null.
		if (Physics.Raycast(CameraManager.Instance.CurrentCameraTransform.position, CameraManager.Instance.CurrentCameraTransform.forward, out hit, 40, playerLayers))
			if (hit.collider.transform.gameObject.layer == LayerMask.NameToLayer("Enemies"))
			{
				var bodyPart = hit.collider.gameObject.GetComponent<BriraroAiBodyPart>();

				if (bodyPart != null) body = bodyPart.GetBody();
			}

		return body;
	}
}
