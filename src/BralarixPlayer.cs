/*
 * Drives replay playback each frame while SHReplaysManager reports playback. Update reads keyboard
 * and pad input, moves a local currentTime and hands it to SHReplaysManager.SetPlaybackTime. Time
 * advances in one of two ways: by unscaled frame time scaled by playbackSpeedMultiplier and 0.75,
 * or, while scrubbing, by easing toward targetTime. UpdateCurrentTimeAndCheckLooping wraps time
 * into the full or trimmed span and raises replayLooped for that frame, which capture mode uses to
 * stop capturing. StartPlayback hides scene objects and starts two ambient loops whose volumes
 * follow playback direction, and StopPlayback fades them out and calls RestoreScene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;
using InControl;
using SHReplays;
using Utilities.CameraEffects;
using Assets.Scripts.Utilities;

public class BralarixPlayer : MonoBehaviour
{

	/// <summary>
	/// Standard camera object taken in Start; screenshots render from it, and RestoreScene resets
	/// its rotation and position.
	/// </summary>
	private GameObject replayCamera;

	public static BralarixPlayer Current;

	/// <summary>
	/// Playback position in replay time; written to SHReplaysManager every frame and wrapped by
	/// UpdateCurrentTimeAndCheckLooping.
	/// </summary>
	public  float currentTime;
	/// <summary>
	/// The difference currentTime - previousTime is the per-frame movement that UpdateAmbientSound
	/// turns into audio speed and direction.
	/// </summary>
	public  float previousTime;

	private List<CameraEffectsInterpolator> interpolatorResetList;
	private CameraEffectsInterpolator replayEffect;
	
	/// <summary>
	/// Stays null when nothing is stored, and RestoreScene uses that null as its "nothing to
	/// restore" check.
	/// </summary>
	private List<GameObject> piotredObjects;
	private Quaternion piotredCameraRotation;

	public float currentNormalizedTime;

	public bool playback => SHReplaysManager.Instance.Playback;

	private float wordDelay = 1.0f;

	/// <summary>
	/// Kept in 0..1 by EffectControl: 0 while scrubbing back, 1 while scrubbing forward, 0.5
	/// otherwise.
	/// </summary>
	private float effectIntensity = 0.5f;

	private bool showUI = true;

	public GameObject playerBodyPrefab;
	/// <summary>
	/// Created from playerBodyPrefab on the first Keypad2 press; later presses only toggle it
	/// active or inactive.
	/// </summary>
	private GameObject PlayerBody;
	public bool useGlassGhostMaterial = false;
	public Material glassGhostMaterial;
	
	public GameObject enemyMimicPrefab;

	private void Start()
	{
		Current = this;

		replayCamera = CameraManager.Instance.StandardCamera.gameObject;

		replayEffect = CameraEffectsManager.Instance["ReplayRewindUpdateExternally"];

		cachedphotoMode = MainDebug.hideUI;

		IsTrimmed = false;
	}

	private float currentWordDelay = 0;

	private bool wordFlipper = false;

	/// <summary>
	/// Smoothed stick values used for scrubbing; they are reset to 0 on a direction change and
	/// inside the 0.05 dead zone.
	/// </summary>
	private float floatyAxisX = 0.0f;
	private float floatyAxisY = 0.0f;

	/// <summary>
	/// Countdown in unscaled seconds after the last scrub input. While it is 0 or above, normal
	/// playback halts (multiplier 0). Once it drops below 0, the multiplier ramps back toward 1.
	/// </summary>
	private float playbackManipulationStyleTimer = 0f;
	
	private bool photoMode = false;
    public bool cachedphotoMode = false;

	/// <summary>
	/// Can go negative when a keypad speed mode sets it, which plays the replay backwards.
	/// </summary>
	public float playbackSpeedMultiplier = 1f;


	private bool pause = false;
	/// <summary>
	/// Changed in steps of 0.2 (Keypad4/6) or 0.02 (Keypad1/3) and reset to 0 by Keypad5; it
	/// becomes the multiplier in any mode other than Standard.
	/// </summary>
	private float speedManipulator = 0.0f;
	private enum Speed { Pause, HalfBack, HalfForward, Standard }
	private Speed speedMode = Speed.Standard;

	private List<GameObject> currentWeapon;

	/// <summary>
	/// While true, currentTime eases toward targetTime, the normal time advance is skipped and the
	/// rewind effect follows the direction of the target.
	/// </summary>
	private bool targetPositionBlending = false;
	private float targetTime = 0f;

	/// <summary>
	/// Together with capturingReplay, this blocks AllowNextLevel; Update clears it once the editing
	/// app is gone or fading out.
	/// </summary>
	public bool Editing = false;

	public bool playTrimmed = false;

	public bool HiddenWeapons = false;

	private APPeditreplay replayEditingApp;
	
    public bool IsTrimmed { get; private set; }

    /// <summary>
    /// Bounds of the trimmed span, meaningful only while IsTrimmed; ClearTrimming sets both to -1.
    /// </summary>
    public float trimStart = float.MinValue;
    public float trimEnd = float.MaxValue;

	private bool playbackDirection = true;

	private float audioSpeed = 0.0f;

	private float maxAmbientVolume = 0.1f;

    /// <summary>
    /// True only for the frame in which a wrap happened, because every
    /// UpdateCurrentTimeAndCheckLooping call first resets it.
    /// </summary>
    public bool replayLooped;
    public int replayLoops;

	public bool forceSuper;

	/// <summary>
	/// Looping sources created by StartPlayback; UpdateAmbientSound crossfades them by playback
	/// direction.
	/// </summary>
	private AudioSource replayAmbientForward;
	private AudioSource replayAmbientBackward;

	private AudioSource replayRewindAmbient;
	
	/// <summary>
	/// While true, time advances by a fixed step and scrub input is not read.
	/// </summary>
	public bool capturingReplay = false;

	/// <summary>
	/// Kills any existing editing app and pushes a new one on top of the GUI, hiding the views
	/// below it, then clears overlay text.
	/// </summary>
	private void LaunchEditingApp()
	{
		Editing = true;
		
		if(replayEditingApp != null) 
		{
			replayEditingApp.Kill();
		}
		
		replayEditingApp = new APPeditreplay();
		
		SHGUI.current.AddViewOnTop(replayEditingApp);
		replayEditingApp.dontDrawViewsBelow = true;
		TextManager.THIS.Clear();
	}

	/// <summary>
	/// The name is a timestamp to the second, so two shots taken in the same second share a file
	/// and the later one overwrites the earlier.
	/// </summary>
	public static string ScreenShotName()
    {
        return String.Format("{0}/screenshots/screenshot_{1}.png", 
                             Application.dataPath, 
                             System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
    }

    /// <summary>
    /// Example: a trim from 1.5 to 3.0 gives 1.5 * 4/3 = 2.0.
    /// </summary>
    public float GetTrimmedLoopLength()
    {
        if(IsTrimmed)
        {
            //loop length is stretch by 4/3 -> normal 0.75 * 32ms from real time ticks

            return (trimEnd - trimStart) * (4f / 3f);
        }

        //loop length is stretch by 4/3 -> normal 0.75 * 32ms from real time ticks
        return (SHReplaysManager.Instance.ReplayTotalTime) * (4f / 3f);
    }

	/// <summary>
	/// Order matters: audio uses the previous frame's movement, wrapping happens before input
	/// changes time, and SetPlaybackTime runs last with the final value.
	/// </summary>
	private void Update()
	{
		if(!playback)
		{
			return;
		}
		
		UpdateAmbientSound();

		// Right mouse, pad Action2 release or Escape during a capture ends the capture, reports an
		// upload error to the editing app and reopens it.
		if(Input.GetMouseButtonDown(1) || InputManager.ActiveDevice.Action2.WasReleased || Input.GetKeyDown(KeyCode.Escape))
		{
                if (Utilities.Replays.ReplayManager.Instance.IsCapturing)
                {
	                    Utilities.Replays.ReplayManager.Instance.EndCapture();
	                    UploadError();

	                    replayEditingApp.TurboFresh();

	                    capturingReplay = false;
	                    LaunchEditingApp();
                }
        }
        // Wrapping here sets replayLooped before the capture branch below reads it in the same
        // frame.
        UpdateCurrentTimeAndCheckLooping();

		if(Input.GetKeyDown(KeyCode.F1) && MainDebug.allowDebugKeys)
		{
            return;
		}
		
		if(Input.GetKeyDown(KeyCode.F2) && MainDebug.allowDebugKeys)
		{
            return;
		}

		if(!playback)
		{
			return;
		}

		if(replayEditingApp == null || replayEditingApp.fadingOut)
		{
			Editing = false;
		}
		
		// F5 or pad Action3 opens the editor if it is not already open; a frame in which E is
		// released is ignored.
		if(Input.GetKeyDown(KeyCode.F5) || InputManager.ActiveDevice.Action3.WasReleased)
		{
			if(!Input.GetKeyUp(KeyCode.E))
			{
				if(!Editing)
				{
					LaunchEditingApp();
				}
			}
		}

		if(Input.GetKeyDown(KeyCode.Keypad7))
		{
			showUI = !showUI;
			MainDebug.hideUI = !showUI;
			
		}


		// Sets Pause mode with speed 0; the pause flag is toggled, but the speed comes from
		// speedManipulator.
		if(Input.GetKeyDown(KeyCode.Keypad5))
		{
			pause = !pause;

			speedMode = Speed.Pause;
			speedManipulator = 0f;
		}


		/*slowdown mode*/
		if(Input.GetKeyDown(KeyCode.Keypad4))
		{
			// Steps accumulate: two presses from 0 give -0.4.
			speedMode = Speed.HalfBack;
			speedManipulator -= 0.2f;
		}

		if(Input.GetKeyDown(KeyCode.Keypad6))
		{
			speedMode = Speed.HalfForward;
			speedManipulator += 0.2f;
		}

		if(Input.GetKeyDown(KeyCode.Keypad1))
		{
			// This changes the speed without changing the mode, so it takes effect only outside
			// Standard mode.
			speedManipulator -= 0.02f;
		}
		
		if(Input.GetKeyDown(KeyCode.Keypad3))
		{
			speedMode = Speed.HalfForward;
			speedManipulator += 0.02f;
		}

		if(Input.GetKeyDown(KeyCode.Keypad8))
		{
			// speedManipulator is kept, so the next non-Standard mode resumes from that value.
			speedMode = Speed.Standard;
		}

		// KeypadPlus renders a 3840x2160 shot from the replay camera into an offscreen
		// RenderTexture, reads it back and writes it as PNG.
		if(Input.GetKeyDown(KeyCode.KeypadPlus))
		{
			const int width = 3840;
			const int height = 2160;
			
			const float supersample = 1f;

			RenderTexture rt = new RenderTexture(width, height, 24);
			replayCamera.GetComponentInChildren<Camera>().targetTexture = rt;
			Texture2D screenShot = new Texture2D(width, height, TextureFormat.RGB24, false);
			
			// ReadPixels reads from RenderTexture.active, so this must be set before the read
			// below.
			RenderTexture.active = rt;
			replayCamera.GetComponentInChildren<Camera>().Render();
			
			screenShot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
			TextureScale.Bilinear(screenShot, (int)(width * supersample), (int)(height * supersample));
			
			// Detaching the target lets the camera draw to the screen again.
			replayCamera.GetComponentInChildren<Camera>().targetTexture = null;
			RenderTexture.active = null;
			
			byte[] bytes = screenShot.EncodeToPNG();
			string filename =  ScreenShotName();
			// Creates the screenshots folder if it is missing before writing.
			System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(filename));
			System.IO.File.WriteAllBytes(filename, bytes);
		}

		// Keypad9 toggles weapon mimic visibility through SHReplaysManager.
		if(Input.GetKeyDown(KeyCode.Keypad9))
		{
			if(!HiddenWeapons)
			{
				SHReplaysManager.Instance.HideWeaponMimics();
				HiddenWeapons = true;
			}
			else
			{
				SHReplaysManager.Instance.ShowWeaponMimics();
				HiddenWeapons = false;
			}
		}

		if(Input.GetKeyDown(KeyCode.Keypad2))
		{
			if(PlayerBody == null)
			{
				PlayerBody = Instantiate(playerBodyPrefab) as GameObject;
				PlayerBody.transform.SetParent(SHCameraMimicObject.Current.MimicObject.transform);

				PlayerBody.transform.ResetLocalTransform();
			}
			else
			{
				if(PlayerBody.activeSelf)
				{
					PlayerBody.SetActive(false);
				}
				else
				{
					PlayerBody.SetActive(true);
				}
			}
		}

		// Keypad0 toggles photo mode. Exiting puts the camera mimic's camera back as the standard
		// camera. Entering plays the title effects reversed. In both cases hideUI follows the new
		// state.
		if(Input.GetKeyDown(KeyCode.Keypad0))
		{
			if(CameraManager.Instance.IsPhotoModeActive())
			{
				CameraManager.Instance.ExitPhotoMode();

				CameraManager.Instance.ReplaceStandardCamera(SHCameraMimicObject.Current.MimicComponent.Camera);
				photoMode = false;
			}
			else
			{
				CameraEffectsManager.Instance["ShowUptitle"].Play(Utilities.CameraEffects.PlayMode.Reversed);
				CameraEffectsManager.Instance["ShowSubtitle"].Play(Utilities.CameraEffects.PlayMode.Reversed);
				CameraManager.Instance.EnterPhotoMode();
				photoMode = true;
			}

			MainDebug.hideUI = photoMode;
		}

		EffectControl();

		float deltaTime = 0.0f;


		if(capturingReplay)
		{
			playbackManipulationStyleTimer = -1;
			playbackSpeedMultiplier = 1f;
			// A fixed 0.008 * 1 * 0.75 = 0.006 per frame, so a capture advances the same amount
			// each frame whatever the frame rate.
			deltaTime = 0.008f * playbackSpeedMultiplier * 0.75f;

            // A wrap this frame during capture with the editor open ends the capture and starts
            // the upload.
            if (replayLooped && Editing)
            {
                capturingReplay = false;
                LevelFlowControl.StopCapturingReplay(true, LevelSetup.CurrentGameKills);
                replayEditingApp.UploadStarted();
            }

            
        }
		else
		{
			// Recorded before input and the advance, so the next frame's audio sees this frame's
			// movement.
			previousTime = currentTime;

			PlaybackControl();

			if (!targetPositionBlending)
			{
				// Example: at 60 fps (0.0167 s) with multiplier 1, time advances about 0.0125.
				deltaTime = Time.unscaledDeltaTime * playbackSpeedMultiplier * 0.75f;
			}
			else
			{
				// Moves a quarter of the remaining distance each frame: from 0 toward 1 it goes
				// 0.25, 0.4375, and so on. Blending ends within 0.001 without snapping to the
				// target.
				currentTime += (targetTime - currentTime) / 4f;

				if(Mathf.Abs(currentTime - targetTime) < 0.001f)
				{
					targetPositionBlending = false;
				}

				deltaTime = 0;
			}
		}

		currentTime += deltaTime;

		currentWordDelay += deltaTime;

		//only for display stuff
		currentNormalizedTime = SHReplaysManager.Instance.SetPlaybackTime(currentTime);
	}

	/// <summary>
	/// The target speed is the frame movement times 40, clamped to -1..1; a movement of 0.0125
	/// gives 0.5. audioSpeed eases 1/8 of the way to it each frame. Positive speed raises the
	/// forward loop, negative raises the rewind loop, and the magnitude sets the audio timescale.
	/// The sources must already exist from StartPlayback.
	/// </summary>
	private void UpdateAmbientSound()
	{
		float audioSpeedTarget = Mathf.Clamp((currentTime - previousTime) * 40.0f, -1.0f, 1.0f); //this way recording is hearable

		audioSpeed += (audioSpeedTarget - audioSpeed) / 8.0f;

		replayAmbientForward.volume = Mathf.Lerp(0.0f, maxAmbientVolume, Mathf.Clamp01(audioSpeed));
		replayAmbientBackward.volume = Mathf.Lerp(0.0f, maxAmbientVolume, Mathf.Clamp01(audioSpeed * -1.0f));

		AudioManager.Instance.CustomAudioTimescale = Mathf.Abs(audioSpeed);
	}

	private void PlaybackControl()
	{
		if(!targetPositionBlending)
		{
			// The countdown pauses while a scrub blend is running.
			playbackManipulationStyleTimer -= Time.unscaledDeltaTime;
		}

		float dirX = 0.0f;
		float dirY = 0.0f;

		// Left stick is summed over all devices. Non-keyboard axes are squared with the sign kept,
		// so 0.5 becomes 0.25 for finer control near the centre.
		foreach(InputDevice device in InputManager.Devices)
		{
			dirX += device.Name == "Keyboard/Mouse" ? device.LeftStickX : Mathf.Pow(Mathf.Abs(device.LeftStickX), 2.0f) * Mathf.Sign(device.LeftStickX);
			dirY += device.Name == "Keyboard/Mouse" ? device.LeftStickY : Mathf.Pow(Mathf.Abs(device.LeftStickY), 2.0f) * Mathf.Sign(device.LeftStickY);
		}

		var mouseSensitivity = Input.mouseScrollDelta;

		// One wheel notch up (y = 1) targets 0.05 earlier, or 0.01 with left shift. The 0.5 timer
		// holds normal playback for half a second.
		if(!mouseSensitivity.y.Equals(0))
		{
			//use lower speed with left/ right shift
			targetTime = currentTime - Input.mouseScrollDelta.y * 0.05f * (Input.GetKey(KeyCode.LeftShift) ? 0.2f : 1f);
			targetPositionBlending = true;

			playbackManipulationStyleTimer = 0.5f; // 0.5f shouldn't be enough
		}



		// On a direction reversal the smoothed axis restarts from 0 instead of unwinding through
		// zero.
		if(dirX > 0 && floatyAxisX < 0)
		{
			floatyAxisX = 0;
		}
		
		if(dirX < 0 && floatyAxisX > 0)
		{
			floatyAxisX = 0;
		}


		if(dirY > 0 && floatyAxisY < 0)
		{
			floatyAxisY = 0;
		}
		
		if(dirY < 0 && floatyAxisY > 0)
		{
			floatyAxisY = 0;
		}
		
		float floatySpeed = 0.01f;

		// Steps 0.01 per frame toward the raw axis.
		if(floatyAxisX < dirX)
		{
			floatyAxisX += floatySpeed;
		}
		else
		{
			floatyAxisX -= floatySpeed;
		}

		if(floatyAxisY < dirY)
		{
			floatyAxisY += floatySpeed;
		}
		else
		{
			floatyAxisY -= floatySpeed;
		}

		// For any other active device, smoothing is bypassed and raw values are used.
		if(InputManager.ActiveDevice.Name != "Keyboard/Mouse")
		{
			floatyAxisX = dirX;
			floatyAxisY = dirY;
		}

		if(Mathf.Abs(dirX) < 0.05f)
		{
			floatyAxisX = 0f; //do not drift aroung
		}

		if(Mathf.Abs(dirY) < 0.05f)
		{
			floatyAxisY = 0f; //do not drift aroung
		}


		// Full right (1) targets 0.075 ahead; positive Y targets that far back. Both are skipped
		// in photo mode, and when both axes are active the Y target replaces the X one.
		if(!floatyAxisX.Equals(0) & !photoMode)
		{
			targetTime = currentTime + floatyAxisX * (75f / 1000f);

			targetPositionBlending = true;

			playbackManipulationStyleTimer = 0.01f;
		}


		if(!floatyAxisY.Equals(0) && !photoMode)
		{
			targetTime = currentTime - floatyAxisY * (75f / 1000f);
			targetPositionBlending = true;

			playbackManipulationStyleTimer = 0.01f;
		}

		// On the first frame after the timer crosses zero the multiplier drops to 0, then it moves
		// 1/40 per frame toward 1, reaching 1 after 40 frames.
		if(playbackManipulationStyleTimer < 0) //normal drift animation here
		{
			//player stopped moving this frame   -0.01f - 0.02f < 0f && ... > 0
			if(playbackManipulationStyleTimer + Time.unscaledDeltaTime > 0)
			{
				playbackSpeedMultiplier = 0.0f;
			}

			if(playbackSpeedMultiplier < 1f)
			{
				playbackSpeedMultiplier += (1f / 40f);
			}
			else
			{
				playbackSpeedMultiplier -= (1f / 40f);
			}

			playbackSpeedMultiplier = Mathf.Clamp(playbackSpeedMultiplier, -1f, 1f);
		}
		else
		{
			playbackSpeedMultiplier = 0f;
		}

		// Non-Standard modes override everything above; all three cases assign speedManipulator.
		if(speedMode != Speed.Standard)
		{
			switch(speedMode)
			{
				case Speed.HalfBack:
					playbackSpeedMultiplier = speedManipulator;
				break;
				case Speed.HalfForward:
					playbackSpeedMultiplier = speedManipulator;
				break;
				case Speed.Pause:
					playbackSpeedMultiplier = speedManipulator;
				break;
			}
		}
	}

	/// <summary>
	/// Every call passes blendSpeed 1, so the intensity is set straight to 0, 1 or 0.5 with no
	/// easing.
	/// </summary>
	private void EffectControl()
	{
		if (targetPositionBlending) 
		{
			if (targetTime < currentTime)
			{
				// rewind is 0
				BlendEffectIntensityTo(0.0f, 1f);
			}
			else
			{
				//rewind is 1
				BlendEffectIntensityTo(1.0f, 1f);
			}
		}
		else
		{
			BlendEffectIntensityTo(0.5f, 1f);
		}

		effectIntensity = Mathf.Clamp01(effectIntensity);
	}

	/// <summary>
	/// Moves 1/blendSpeed of the way toward v; with the default of 60, a gap of 0.6 closes by 0.01
	/// per call.
	/// </summary>
	private void BlendEffectIntensityTo(float v, float blendSpeed = 60f)
	{
			effectIntensity += (v - effectIntensity) / blendSpeed;
	}

	/// <summary>
	/// Hides active objects carrying LanridorThis, or the gun pickup above them, so only replay
	/// mimics show; camera-mode objects release their mimic instead. Enemies are cleared and the AI
	/// environment is turned off.
	/// </summary>
	public void PreprareSceneForPlayback()
	{
		piotredCameraRotation = replayCamera.transform.rotation;
		piotredObjects = new List<GameObject>();
		LanridorThis[] allPioters = GameObject.FindObjectsOfType<LanridorThis>();

		for (int i = 0; i < allPioters.Length; i++)
        {
            // Objects that are already inactive are neither stored nor changed.
            if (allPioters[i].gameObject.activeInHierarchy)
            {
                if (allPioters[i].mode != LanridorThis.PiotringMode.Cam)
                {
                    GunPickup t = allPioters[i].gameObject.GetComponentInParent<GunPickup>();

                    if (t != null)
                    {
                        piotredObjects.Add(t.gameObject);
                        t.gameObject.SetActive(false);
                    }
                    else
                    {
                        piotredObjects.Add(allPioters[i].gameObject);
                        allPioters[i].gameObject.SetActive(false);
                    }
                }
                else
                {
                    allPioters[i].ReleaseMimic();
                }
            }
        }


		BriraroAiManager.CURRENT.CleanupAllEnemies();

		AIEnvironment.Instance.enabled = false;
	}

	/// <summary>
	/// Reactivates only stored objects that still exist, carry LanridorThis and are in Lightmapped
	/// mode. A GunPickup parent stored instead of its child comes back only if it has LanridorThis
	/// itself. The player is then placed at the camera and turned to look 10 units along the
	/// camera's previous forward direction.
	/// </summary>
	public void RestoreScene()
	{
		if(piotredObjects != null)
		{
			for(int i = 0; i < piotredObjects.Count; i++)
			{
				if(piotredObjects[i] != null)
				{
					var piotTujestem = piotredObjects[i].GetComponent<LanridorThis>();

					if(piotTujestem != null)
					{
						if(piotTujestem.mode == LanridorThis.PiotringMode.Lightmapped)
						{
							piotredObjects[i].SetActive(true);	
						}
					}
				}
			}


			piotredObjects = null;

			// Forward is read before the rotation reset, so the player faces where the replay
			// camera was looking.
			Vector3 f = replayCamera.transform.forward;
	        replayCamera.transform.localRotation = Quaternion.identity;

	        PlayerController.Instance.transform.position = replayCamera.transform.position;
	        PlayerLookater.GetInstance().LookAtMePlayer(PlayerController.Instance.transform.position + f * 10);
		}

		// Runs even when nothing was stored.
		replayCamera.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// After a wrap, the jump does not count as movement in currentTime - previousTime. Setting
	/// targetTime to currentTime makes any running blend finish on its next step.
	/// </summary>
	private void ResetCustomManipulation()
	{
		previousTime = currentTime;
		targetTime = currentTime;
	}

	/// <summary>
	/// With a trim active, time past either end jumps to the other end: a 2..5 trim at 5.01 goes to
	/// 2, and at 1.99 goes to 5. Otherwise CorrectPlaybackTime maps out-of-range times back.
	/// </summary>
	public void UpdateCurrentTimeAndCheckLooping()
	{
		replayLooped = false;

		
		if(IsTrimmed && playTrimmed)
		{
			if(currentTime < trimStart)
			{
				currentTime = trimEnd;
				ResetCustomManipulation();

				replayLooped = true;
			}
			else if(currentTime > trimEnd)
			{
				currentTime = trimStart;
				ResetCustomManipulation();

				replayLooped = true;
			}
		}
		else
		{
			if (currentTime < 0.0f)
	        {
	            currentTime = SHReplaysManager.Instance.CorrectPlaybackTime(currentTime);
	            ResetCustomManipulation();

	            replayLooped = true;
	        }
	        else if(currentTime > SHReplaysManager.Instance.ReplayTotalTime)
	        {
	            currentTime = SHReplaysManager.Instance.CorrectPlaybackTime(currentTime);
	            ResetCustomManipulation();

	            replayLooped = true;
	        }
		}
	}
	
    /// <summary>
    /// The forward loop starts at full ambient volume and the rewind loop silent. Recording is
    /// stopped before playback starts.
    /// </summary>
    public void StartPlayback()
    {
        PlayerActions.CURRENT.StopDeathCameraAnimation();
        PreprareSceneForPlayback();

        replayAmbientForward = AudioManager.Instance.PlayClip(AudioManager.AudioClips["ReplayAmbientForward"], null, maxAmbientVolume, AudioManager.Instance.mixerInterfaceAmbience, 128, true, true, true);
        replayAmbientBackward = AudioManager.Instance.PlayClip(AudioManager.AudioClips["ReplayAmbientRewind"], null, 0f, AudioManager.Instance.mixerInterfaceAmbience, 128, true, true, true);

        SHReplaysManager.Instance.StopRecording(false);
        SHReplaysManager.Instance.StartPlayback();
    }
	
	public void StopPlayback()
	{
		SHReplaysManager.Instance.StopPlayback();

		if(replayAmbientForward != null)
		{
			AudioManager.Instance.FadeoutAndDestroy(replayAmbientForward.gameObject, 1.0f);
		}

		if(replayAmbientBackward != null)
		{
			AudioManager.Instance.FadeoutAndDestroy(replayAmbientBackward.gameObject, 1.0f);
		}

		// Ambient sources are only faded if they exist; the timescale is set to -1.
		AudioManager.Instance.CustomAudioTimescale = -1f;

		// after replay or crash - run this
		RestoreScene();
	}

	/// <summary>
	/// Clears overlay text and shows one word with its sound: SUPER in the thin font or HOT in the
	/// bold one. The loop runs once.
	/// </summary>
	public void DisplaySuperOrHot(bool super)
	{
        AudioClip selected = AudioManager.AudioClips["Sounds/Source/super2"];
        AudioClip optional = AudioManager.AudioClips["Sounds/Source/hot2"];

        List<OverlayWord> str = new List<OverlayWord>();

        for (int i = 0; i < 1; i++)
        {
            if(super)
            {
            	str.Add(new OverlayWord("SUPER").SetAnimationType(TextOverlayAnimationTypes.NoEffect, 2f).SetFont(TextOverlayFonts.RobotoThin).SetAudio(
                    selected
                    ).SetColor(Color.white));
            }
            else
            {
            	str.Add(new OverlayWord("HOT").SetAnimationType(TextOverlayAnimationTypes.NoEffect, 2f).SetFont(TextOverlayFonts.RobotoBold).SetAudio(
                    optional
                    ).SetColor(Color.white));
            }
        }

        TextManager.THIS.Clear();
        TextManager.Display(str.ToArray());
	}

	/// <summary>
	/// Rewinds to trimStart when playTrimmed, otherwise to 0, then starts the level capture after a
	/// 0.1 delay through DelayedInvokeMarshal.
	/// </summary>
	public void CaptureReplay()
	{
		//resetting scene

		if(playTrimmed)
		{
			currentTime = trimStart;
			previousTime = trimStart;
		}
		else
		{
			currentTime = 0;
			previousTime = 0;
		}

		replayLoops = 0;

		capturingReplay = true;

		DelayedInvokeMarshal.Instance.Enqueue(LevelFlowControl.StartCapturingReplay, 0.1f, true);
	}
	

	/// <summary>
	/// Wraps first, and a wrap in this call cancels the mark. The first mark makes [t, t+step];
	/// later marks only widen it. Example: a mark at 2.0 gives [2.0, 2.032], then 1.5 gives [1.5,
	/// 2.032], then 3 gives [1.5, 3]. The result is clamped to 0..total time.
	/// </summary>
	public void MarkCurrentFrameForTrimming(float step = 0.032f /*track is basically frozen while 0.064 one frame is repeated twice, etc...*/)
    {
        UpdateCurrentTimeAndCheckLooping();

        if(replayLooped)
        {
            return;
        }
    	
		if(IsTrimmed)
		{
			if(currentTime < trimStart)
			{
				trimStart = currentTime;
			}

			if(currentTime > trimEnd)
			{
				trimEnd = currentTime;
			}
		}
		else
		{
			trimStart = currentTime;
			trimEnd = currentTime + step;
			
			IsTrimmed = true;
		}

		if(trimEnd > SHReplaysManager.Instance.ReplayTotalTime)
		{
			trimEnd = SHReplaysManager.Instance.ReplayTotalTime;
		}

		if(trimStart < 0)
		{
			trimStart = 0;
		}
	}

    public void ClearTrimming()
    {
        IsTrimmed = false;
        
        trimEnd = -1;
        trimStart = -1;
    }

    public bool AllowNextLevel()
    {
        return !(capturingReplay || Editing);
    }

    public void UploadFinished()
    {
        if(replayEditingApp != null)
        {
            replayEditingApp.UploadComplete();
        }
    }

    public void CaptureError()
    {
    	if(replayEditingApp != null)
    	{
			replayEditingApp.CaptureError();
    	}
    }

    /// <summary>
    /// Reports the error, then after 1 second LaunchEditingApp replaces the app with a fresh one.
    /// </summary>
    public void UploadError()
    {
        if(replayEditingApp != null)
		{
			replayEditingApp.UploadError();

			//slightly delayed!!

			DelayedInvokeMarshal.Instance.Enqueue(() => {
        		LaunchEditingApp();
        	}, 1.0f, true);         
		}
    }
}
