/*
 * Runs the hotswitch ability: aiming at a body or an enterable object, then possessing it. The
 * time field is a cooldown that counts down every frame, and a value below zero means ready. Each
 * Update raycasts with GetEnemy. While ready, it shows particles at the hit point, static input
 * prompts and a looping sound. When the action button is pressed or forceHotswitch is set, it
 * calls Use, which possesses the target and restarts the cooldown. SetReady and Clear both zero
 * the timer; Clear also turns off the ready announcement.
 */
using System;
using InControl;
using UnityEngine;

public class TeleportPower : MonoBehaviour
{
	public float time = -1f;
	public static TeleportPower Instance;
	public AppHotswitch OverlayApp;
	public GameObject ParticlesPrefab;
	public GameObject Particles;
	public float cooldownTime = 3f;
	public float EffectLength = 1f;
	public bool ShowEnding = true;
	public bool DisplayNextReadyNotification = true;
	public bool HotswitchUsed;
	private bool _soundSwitch;
	private float activeSound;
	private float activeUseInfo;
	private bool forceHotswitch;
	public bool IsHotswitching;
	private bool isNotificationVisible;
	private bool aimingAtServer;
	public bool DisplayTowerTopConstantNotification;
	public bool ForceDisplayHotswitchNotification;
	private AudioSource hotswitchActiveSound;
	private AudioSource hotswitchReadySound;
	public TeleportPower.OnHotswitchDelegate OnHotswitch;
	public AudioSource hotswitchUsedStart;

	public delegate void OnHotswitchDelegate();

	private void Awake()
	{
		// The most recent Awake wins if several instances exist.
		Instance = this;
		this.Particles = UnityEngine.Object.Instantiate<GameObject>(this.ParticlesPrefab);
		this.Particles.SetActive(false);
	}

	private void Start()
	{
		this.RecreateScrambleApp();
	}

	/// <summary>
	/// Post-increment means the first overlay is named "TeleportPower-1", the next
	/// "TeleportPower0", and so on.
	/// </summary>
	private static int Index = -1;

	public void RecreateScrambleApp()
	{
		this.OverlayApp = (AppHotswitch)SHGUI.current.LaunchAppByName("AppHotswitch");
		this.OverlayApp.Name = "TeleportPower" + TeleportPower.Index++;
		this.OverlayApp.hidden = true;
		this.OverlayApp.EffectLength = this.EffectLength;
		this.OverlayApp.dontDrawViewsBelow = false;
		this.OverlayApp.Scramble.Fill = 0f;
	}

	private void Update()
	{
		// True only on the frame the timer crosses zero, because the decrement comes after this
		// check. For example, time 0.01 with deltaTime 0.02 fires once, and the next frame time is
		// already negative.
		if (this.time >= 0f && this.time - Time.deltaTime < 0f && this.ShowEnding)
		{
			if (this.DisplayNextReadyNotification && !PlayerActions.CURRENT.IsDead())
			{
				TextManager.DisplayQuick("TeleportPower.01.HOTSWITCH_READY".T(), 0.4f);
			}

			// The suppression flag only skips one announcement, then it is re-armed.
			this.DisplayNextReadyNotification = true;
			this.hotswitchReadySound = AudioManager.Instance.PlayClip(AudioManager.AudioClips["HOTSWITCH_READY"], default(Vector3?), 1f, AudioManager.Instance.mixerSfxUnscaledEnvironment, 50, true, false, true);
			this.hotswitchReadySound.gameObject.AddComponent<AudioFadeOutAndDestroy>().fadeoutTime = 1f;
		}
		this.time -= Time.deltaTime;
		// Reset before GetEnemy, which sets it again only when the ray hits an enterable
		// hotswitchable object.
		this.aimingAtServer = false;
		Vector3 a;
		GameObject GameObject = this.GetEnemy(out a);
		if (this.time < 0f)
		{
			if (GameObject != null && !this.isNotificationVisible)
			{
				if (!this.Particles.activeSelf)
				{
					this.Particles.SetActive(true);
				}
				this.Particles.transform.position = a;
				// Prompt text is refreshed at most every 0.3 seconds of unscaled real time.
				if (this.activeUseInfo < Time.realtimeSinceStartup)
				{
					this.activeUseInfo = Time.realtimeSinceStartup + 0.3f;
					this.isNotificationVisible = true;
					// On TowerTop3 without the constant notification, no target prompt is shown
					// and the flag is cleared again.
					if (LevelSetup.CurrentLevelInfo.SceneFileName == "TowerTop3" && !this.DisplayTowerTopConstantNotification)
					{
						this.isNotificationVisible = false;
					}
					else if (this.aimingAtServer && this.DisplayTowerTopConstantNotification)
					{
						TextManager.SetStaticUptitle(LocalizationManager.Instance.GetLocalized("HOTSWITCH_SERVER_INPUT"), false);
						TextManager.SetStaticSubtitle(LocalizationManager.Instance.GetLocalized("HOTSWITCH_SERVER_INPUT"), false);
					}
					else
					{
						TextManager.SetStaticUptitle(LocalizationManager.Instance.GetLocalized("HOTSWITCH_INPUT"), false);
						TextManager.SetStaticSubtitle(LocalizationManager.Instance.GetLocalized("HOTSWITCH_INPUT"), false);
					}
				}
				if (this.isNotificationVisible && this.hotswitchActiveSound != null && this.hotswitchActiveSound.gameObject != null)
				{
					AudioManager.Instance.FadeoutAndDestroy(this.hotswitchActiveSound.gameObject, 0.1f);
				}
				// Enemy targets restart the enemy sound when the prompt was just shown or no handle
				// is held. Other targets start the pyramid sound only when no handle is held.
				if ((this.isNotificationVisible || this.hotswitchActiveSound == null) && GameObject.GetComponent<BriraroAiController>() != null)
				{
					this.hotswitchActiveSound = AudioManager.Instance.PlayClip(AudioManager.AudioClips["HOTSWITCH_ACTIVE"], default(Vector3?), 0.2f, AudioManager.Instance.mixerSfxUnscaledEnvironment, 50, true, true, true);
				}
				else if (this.hotswitchActiveSound == null)
				{
					this.hotswitchActiveSound = AudioManager.Instance.PlayClip(AudioManager.AudioClips["HOTSWITCH_ACTIVE_PYRAMID"], default(Vector3?), 0.02f, AudioManager.Instance.mixerSfxUnscaledEnvironment, 50, true, true, true);
				}
			}
			else if (GameObject == null && this.isNotificationVisible)
			{
				if (this.Particles.activeSelf)
				{
					this.Particles.SetActive(false);
				}
				TextManager.SetStaticUptitle(string.Empty, false);
				TextManager.SetStaticSubtitle(string.Empty, false);
				this.isNotificationVisible = false;
				if (this.hotswitchActiveSound)
				{
					AudioManager.Instance.FadeoutAndDestroy(this.hotswitchActiveSound.gameObject, 0.2f);
				}
			}
		}
		else if (this.Particles.activeSelf)
		{
			this.Particles.SetActive(false);
		}
		// Set after the branches above, so a forced prompt overwrites whatever they wrote this
		// frame.
		if (this.time < 0f && this.ForceDisplayHotswitchNotification)
		{
			TextManager.SetStaticUptitle(LocalizationManager.Instance.GetLocalized("HOTSWITCH_INPUT"), false);
			TextManager.SetStaticSubtitle(LocalizationManager.Instance.GetLocalized("HOTSWITCH_INPUT"), false);
		}
		// The pyramid hint shows only while ready and when no target prompt is visible.
		if (this.time < 0f && LevelSetup.CurrentLevelInfo.SceneFileName == "TowerTop3" && !this.isNotificationVisible && this.DisplayTowerTopConstantNotification && PlayerActions.CURRENT.CanPerformActions())
		{
			TextManager.SetStaticUptitle("TeleportPower.02.HOTSWITCH_INTO_THE_PYRAMID".T(), false);
			TextManager.SetStaticSubtitle("TeleportPower.03.HOTSWITCH_INTO_THE_PYRAMID".T(), false);
		}
		// && binds tighter than ||, so forceHotswitch triggers Use even when the player cannot
		// perform actions.
		if (PlayerActions.CURRENT.CanPerformActions() && InputManager.ActiveDevice.Action3.WasPressed || this.forceHotswitch)
		{
			// Use itself handles the cooldown and missing-target messages, while the titles and
			// sound here are cleared either way.
			this.Use(GameObject, default(Vector3?));
			TextManager.SetUptitle(string.Empty, true, false, true);
			TextManager.SetSubtitle(string.Empty, true, true);
			this.isNotificationVisible = false;
			this.forceHotswitch = false;
			if (this.hotswitchActiveSound)
			{
				AudioManager.Instance.FadeoutAndDestroy(this.hotswitchActiveSound.gameObject, 0.2f);
			}
		}
	}

	/// <summary>
	/// The next Update sees the timer cross zero and announces readiness if ShowEnding is set.
	/// </summary>
	public void SetReady()
	{
		this.time = 0f;
	}

	/// <summary>
	/// Casts a 40-unit ray from the camera against the environment, enemy and hotswitchable layers,
	/// so environment geometry blocks targets behind it. An enemy hit returns its controller's
	/// GameObject and sets hitPoint. A hotswitchable hit returns the object only if Enterable,
	/// leaving hitPoint at zero. While ready, it also triggers the target's highlight. Any other
	/// hit, or no hit, returns null.
	/// </summary>
	public GameObject GetEnemy(out Vector3 hitPoint)
	{
		GameObject result = null;
		hitPoint = Vector3.zero;
		// Builds one bitmask by OR-ing a shifted bit for each named layer.
		LayerMask layerMask = 1 << LayerMask.NameToLayer("Environment");
		layerMask |= 1 << LayerMask.NameToLayer("Enemies");
		layerMask |= 1 << LayerMask.NameToLayer("Hotswitchable");
		RaycastHit raycastHit = default(RaycastHit);
		if (Physics.Raycast(CameraManager.Instance.CurrentCameraTransform.position, CameraManager.Instance.CurrentCameraTransform.forward, out raycastHit, 40f, layerMask))
		{
			if (raycastHit.collider.transform.gameObject.layer == LayerMask.NameToLayer("Enemies"))
			{
				BriraroAiBody component = raycastHit.collider.gameObject.GetComponentInParent<BriraroAiBody>();
				if (HotswitchCrosshair.Instance.State == HotswitchCrosshair.HotswitchState.Active)
				{
				}
				if (this.time < 0f && component != null)
				{
					component.AvailableHotswitchEffectFadeIn();
				}
				if (component != null && component.controller != null && component.controller.gameObject)
				{
					result = component.controller.gameObject;
				}
				hitPoint = raycastHit.point;
			}
			else if (raycastHit.collider.transform.gameObject.layer == LayerMask.NameToLayer("Hotswitchable"))
			{
				HotswitchableObject component2 = raycastHit.collider.transform.gameObject.GetComponent<HotswitchableObject>();
				if (component2 != null && component2.Enterable)
				{
					this.aimingAtServer = true;
					result = raycastHit.collider.transform.gameObject;
				}
				if (this.time < 0f && component2 != null)
				{
					component2.SetHotswitchFocus(true);
				}
			}
		}
		return result;
	}

	/// <summary>
	/// When ready with a target, it possesses the target and restarts the cooldown at cooldownTime
	/// (3 seconds by default). It then invokes OnHotswitch and plays the start sound, choosing the
	/// enemy variant when the target has a BriraroAiController. Otherwise it shows a choose-a-body
	/// or not-ready message.
	/// </summary>
	public void Use(GameObject enemy, Vector3? lookAtAfterHotswitchForced = null)
	{
		if (this.time < 0f)
		{
			if (enemy != null)
			{
				// Re-enables the ready announcement that Clear turns off.
				this.ShowEnding = true;
				TextManager.CleartaticSubtitle();
				TextManager.ClearStaticUptitle();
				Vector3 position = DampedCameraFollower.current.transform.transform.position;
				TutorialManager.CURRENT.SetPlayerKnowledge("HOTSWITCH", true);
				PlayerActions.Possess(enemy, false, lookAtAfterHotswitchForced);
				this.time = this.cooldownTime;
				if (this.OnHotswitch != null)
				{
					this.OnHotswitch();
				}
				BriraroAiController component = enemy.GetComponent<BriraroAiController>();
				if (component != null)
				{
					this.hotswitchUsedStart = AudioManager.Instance.PlayClip(AudioManager.AudioClips["HOTSWITCH_USED_START"], default(Vector3?), 1f, AudioManager.Instance.mixerInterfaceSFX, 128, false, false, true);
				}
				else
				{
					this.hotswitchUsedStart = AudioManager.Instance.PlayClip(AudioManager.AudioClips["HOTSWITCH_USED_START_PYRAMID"], default(Vector3?), 0.2f, AudioManager.Instance.mixerInterfaceSFX, 128, false, false, true);
				}
				this.HotswitchUsed = true;
			}
			else
			{
				TextManager.DisplayQuick("TeleportPower.04.CHOOOSE_A_BODY".T(), 0.4f);
			}
		}
		else
		{
			TextManager.DisplayQuick("TeleportPower.05.HOTSWITCH_NOT_READY".T(), 0.4f);
		}
	}

	public void OnDestroy()
	{
	}

	/// <summary>
	/// Goes through Use, so the cooldown still applies; this does not set the forceHotswitch field.
	/// </summary>
	public void ForceHotswitch(GameObject enemy, Vector3? lookAtAfterHotswitchForced = null)
	{
		this.Use(enemy, lookAtAfterHotswitchForced);
	}

	/// <summary>
	/// Makes the ability ready on the next frame without the ready announcement or sound, because
	/// ShowEnding is false.
	/// </summary>
	public void Clear()
	{
		this.time = 0f;
		this.ShowEnding = false;
	}
}
