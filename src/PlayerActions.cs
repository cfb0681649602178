/*
 * Drives the player's side of gameplay from one MonoBehaviour. Each Update reads the active input
 * device to steer a forced look, handle hold-to-restart, fire the held weapon and throw it, with
 * the state field gating what runs. Kill moves state to Dying and starts camera, sound and
 * time-scale effects; OnCameraDeathComplete later sets Dead and then restarts, exits to menu or
 * freezes time. The static Possess and PossessObject hotswitch into an enemy or object: they tween
 * the player there with HOTween and schedule the remaining steps through DelayedInvokeMarshal,
 * timed from the shared static duration. Static helpers reach the instance through CURRENT, which
 * Awake assigns, so an Awake must have run before they are called.
 */
using Assets.Scripts;
using Assets.Scripts.Utilities;
using Holoville.HOTween;
using InControl;
using RootMotion.FinalIK;
using SHReplays;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using DelayedInvokeMarshal = Assets.Scripts.Utilities.DelayedInvokeMarshal;
using Object = UnityEngine.Object;
using PlayMode = Utilities.CameraEffects.PlayMode;

[SHConsoleCommand(Object = "CURRENT")]
public class PlayerActions : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Assigned in Awake, so the most recently awakened instance wins; Possess and its delayed
    /// callbacks dereference it without a null check.
    /// </summary>
    public static PlayerActions CURRENT;
    public LayerMask attackMask;
    public PlayerState state;
    /// <summary>
    /// Overwritten on every Attack call that passes the CanAttack gate (or is forced), then handed
    /// straight to the weapon.
    /// </summary>
    private Ray firingRay;
    private InstantTimeShifter triggerPulledTimeShifter;
    /// <summary>
    /// Created with a modifier of 0 in Awake; Update raises it to 0.2 on every frame while state is
    /// Dying.
    /// </summary>
    private SmoothInstantTimeShifter deathTimeShifter;
    public AudioClip deathSound;
    /// <summary>
    /// Possess clears this for the length of a hotswitch and its delayed callback sets it back to
    /// true.
    /// </summary>
    public bool KillsByJumping = true;
    /// <summary>
    /// Gates both the attack and the throw input in Update; ForceAttack does not check it.
    /// </summary>
    public bool CanPlayerAttack = true;
    /// <summary>
    /// Checked first in Kill, so while true every Kill returns at once. Start overwrites the
    /// inspector value with MainDebug.defaultGodmode. Kill sets it itself so a second hit during
    /// the death sequence is ignored, and Possess holds it true until its delayed callback clears
    /// it.
    /// </summary>
    public bool LaughsInTheFaceOfDeath;
    /// <summary>
    /// Stops Kill only when hardKill is false, unlike LaughsInTheFaceOfDeath and ULTRA, which stop
    /// every Kill.
    /// </summary>
    public bool Immortality = false;
    public bool ULTRA = false;
    /// <summary>
    /// True when attack input was held at the end of the previous Update. CanAttack uses it to let
    /// requiresReclick weapons fire only on the first frame of a press, and HasPlayerMoved counts
    /// it as player activity.
    /// </summary>
    public bool lastFrameAttackWasPressed { get; private set; }

    public PlayerLookData ObjectInFrontOfPlayer;

    public LayerMask LookLayers;

    public ExactCyllinderCollisionChecker checker;

    public CustomCollider customCollider;

    /// <summary>
    /// Static, so it is shared by every instance. Together with lookLockPosition it turns on the
    /// look-steering block in Update; when both are set, the position wins because it is assigned
    /// second.
    /// </summary>
    public static Transform lookTarget = null;
    private Vector3? lookLockPosition = null;

    /// <summary>
    /// Update returns after the look-steering block but before time-scale and gameplay input, so a
    /// forced look keeps working while actions are blocked.
    /// </summary>
    public bool BlockPlayerActions=false;

    /// <summary>
    /// When true, OnCameraDeathComplete freezes time instead of restarting the level or leaving to
    /// the menu.
    /// </summary>
    public bool WinOnDeath = false;

    /// <summary>
    /// Set in Awake when a GameObject named "_SegwayOmni" exists; Update then returns immediately
    /// on every frame and Start disables the Antialiasing component.
    /// </summary>
    public bool WydmuszkaMode = false;

    /// <summary>
    /// Refilled on each FindAndDestroyAllMusic call; nothing else reads it.
    /// </summary>
    GameObject[] allGameObjects;

    /// <summary>
    /// In Possess, true kills the left-behind enemy body through KillOnNextFixedUpdate after 0.75;
    /// false calls ai.Kill after duration.
    /// </summary>
    public bool DropHostAfterHotswitch = true;

    /// <summary>
    /// -1 picks PlayerDeath0, 1 or 2 at random in Kill. Any other value is appended to
    /// "PlayerDeath" to name the effect, e.g. 3 plays "PlayerDeath3", and it also adds a 3.8 s
    /// AudioFadeOut to the death sound.
    /// </summary>
    public int ForceDeathInterpolator = -1;

    public float ForcedLookSpeed = 1f;

    /// <summary>
    /// Set to the angle in degrees between the camera forward and the target, so the per-second
    /// step toward the target grows with how far off the view is.
    /// </summary>
    private float lookingSpeed;

    private float zoomLevel;

    public LayerMask teleportLayers;

    private bool showModsOnlyOnce=false;

    /// <summary>
    /// Cleared right after a restart request so holding the button cannot issue a second
    /// RestartLevel. Kill also reads it to decide whether to show the instant-restart subtitle.
    /// </summary>
    public bool allowPlayerRestart = true;

    /// <summary>
    /// Update skips CheckRestarting while this is above 0 and decrements it each frame, so restart
    /// input is ignored for the first two frames.
    /// </summary>
    private int restartDelayCounter = 2;

    /// <summary>
    /// Seconds of unscaled time the restart button has been held; it is reset to 0 on release and
    /// after a blocked restart.
    /// </summary>
    private float restartPressTimer;

    /// <summary>
    /// Whether restart was held on the previous frame. It keeps the hold prompt from being re-shown
    /// each frame and triggers the text cleanup on release.
    /// </summary>
    private bool restartButtonPressed;

    /// <summary>
    /// Starts false and becomes true the first frame Action4 is seen released, so Action4 held
    /// since the level began is ignored until let go. Only Action4 counts here; Select does not.
    /// </summary>
    private bool readyForRestart;

    /// <summary>
    /// Hold threshold in seconds; the prompt is displayed for 1.5 times this, 0.975 s.
    /// </summary>
    private float restartButtonPressTimeRequired = 0.65f;

    private AnimationState deathAnimState;

    private Tweener deathMovement;

    /// <summary>
    /// The AudioSource returned by PlayClip for the death sound in Kill.
    /// </summary>
    private AudioSource playerDyingFadeOut;

    /// <summary>
    /// Shared by SwitchPositionsWithEnemy: even values activate "Enemy" and hide "EnemyX", odd
    /// values do the reverse, and each call increments it.
    /// </summary>
    private static int counter;

    /// <summary>
    /// Looked up by name on the first SwitchPositionsWithEnemy call and reused while the object
    /// still exists.
    /// </summary>
    private static GameObject enemy;

    private static GameObject enemyx;

    public GameObject EnemyPrefab;

    /// <summary>
    /// Shared timing base for Teleport tweens and the delayed steps of the hotswitch methods.
    /// Possess sets it to 0.5 and PossessObject to 1.5, and the last value stays for later callers.
    /// </summary>
    public static float duration = 0.5f;

    #endregion

    #region Unity functions

    private void Awake()
    {
        CURRENT = this;

        // The death shifter starts with a modifier of 0; Update sets its modifier only during
        // Dying.
        triggerPulledTimeShifter = TimeControl.GetNewAsymmetricSmoothLinearInstantTimeShifter(0.05f, 1f);
        deathTimeShifter = TimeControl.GetNewSmoothInstantTimeShifter(0);
        deathSound = AudioManager.AudioClips["Sounds/Source/player_death"];

        state = PlayerState.None;
        lastFrameAttackWasPressed = false;

        // GameObject.Find only returns active objects, so an inactive "_SegwayOmni" does not turn
        // the mode on.
        GameObject segway = GameObject.Find("_SegwayOmni");
        if (segway != null)
        {
            WydmuszkaMode = true;
        }

        // Requires a CustomCollider among the children. Every body it reports kills the player,
        // with the killer position placed 5 units back along the body's velocity direction: a body
        // at (0,0,10) moving along +z gives (0,0,5). The reported object must carry a Rigidbody.
        customCollider = gameObject.GetComponentInChildren<CustomCollider>();
        customCollider.OnCollision += (go) =>
        {
            Kill(go.transform.position - go.GetComponent<Rigidbody>().velocity.normalized*5);
        };
    }

    private void Start()
    {
        // Runs after Awake, so the inspector value of LaughsInTheFaceOfDeath is replaced here by
        // the debug default.
        LaughsInTheFaceOfDeath = MainDebug.defaultGodmode;
        if (WydmuszkaMode)
        {
            var antialiasing =FindObjectOfType<Antialiasing>();
            antialiasing.enabled = false;
        }
        
    }

    /// <summary>
    /// The order of early returns is what matters: Wydmuszka mode, then the cursor re-lock, then
    /// pause, then look steering, then BlockPlayerActions, then death states. Anything placed
    /// before a return keeps running in the states that return.
    /// </summary>
    void Update()
    {
        if (WydmuszkaMode)
        {
            return;
        }
        // Shows the active gameplay modifiers once, on the first frame that gets past the
        // Wydmuszka check.
        if (!showModsOnlyOnce)
        {
            GameplayModifiers.CURRENT.ShowActiveMods(false);
            showModsOnlyOnce = true;
        }

        // The restart check runs before the pause check, so hold-to-restart also works while
        // paused.
        if (restartDelayCounter <= 0)
        {
            CheckRestarting();
        }else
        {
            restartDelayCounter--;
        }
        // Pressing RightBumper re-locks and hides the cursor unless the player is Dead. This also
        // runs while paused.
        if (Cursor.lockState != CursorLockMode.Locked && InputManager.ActiveDevice.RightBumper.IsPressed && state != PlayerState.Dead)
        {
            
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }

        if(Pause.PAUSED)
            return;

        // Steers the view toward a locked target. currentLookTarget is the point straight ahead at
        // the target's distance, and each frame the look point moves from there toward the target
        // by angle × unscaled delta × ForcedLookSpeed units. Example: a 30° offset at 0.016 s per
        // frame with speed 1 moves it 0.48 units.
        if (lookTarget != null || lookLockPosition!=null)
        {
            var target = Vector3.zero;
            if(lookTarget!=null)
                target = lookTarget.position;
            if(lookLockPosition!=null)
                target = lookLockPosition.Value;
            var currentLookTarget = transform.position +
                                    CameraManager.Instance.StandardCameraTransform.forward*
                                    Vector3.Distance(target, transform.position);
            var realLookTarget = currentLookTarget;

            var direction = target - currentLookTarget;
            // Right-stick input converted into world space, so it can be compared with the
            // direction toward the target.
            var rotationVector = Camera.main.gameObject.transform.TransformDirection(new Vector3(
                InputManager.ActiveDevice.RightStick.X,
                InputManager.ActiveDevice.RightStick.Y,
                0
                ));
            
            // The rumble strength grows with the angular offset and with stick push away from the
            // target. Example: 45° with a neutral stick gives 0.5, which stays after the 0.1–1.1
            // clamp and becomes 0.4 after the subtraction, so the rumble is (0.2, 0.4). Pushing
            // fully toward the target at 45° gives -0.5, which clamps to 0.1 and ends at 0.
            var dot = Vector3.Dot(rotationVector,direction.normalized);
            var angle = Vector3.Angle(Camera.main.gameObject.transform.forward, target - transform.position);
            var lerpMagnitude = angle/90;
            lerpMagnitude += dot*-1;
            lerpMagnitude = Mathf.Clamp(lerpMagnitude, 0.1f, 1.1f);
            lerpMagnitude -=0.1f;

            InputManager.ActiveDevice.Vibrate(lerpMagnitude/2, lerpMagnitude);

            lookingSpeed = angle;

            // Unscaled delta time keeps the steering speed the same under slow motion or a forced
            // time scale of 0.
            realLookTarget += direction.normalized*lookingSpeed*Time.unscaledDeltaTime*ForcedLookSpeed;
            PlayerLookater.GetInstance().LookAtMePlayer(realLookTarget);
        }
        if(BlockPlayerActions)
            return;
        // With playable pause on and actions allowed, the forced time scale is rewritten every
        // frame: 0.03 normally, 0.4 while LeftShift is held.
        if(GameplayModifiers.CURRENT.PlayablePause && CanPerformActions())
        {
            if(Input.GetKey(KeyCode.LeftShift))
                TimeControl.forcedTimeScale = 0.4f;
            else
                TimeControl.forcedTimeScale = 0.03f;
        }
        if (state == PlayerState.Dying)
        {
            // The next check does not exclude Dying, so when neither button is held, control falls
            // into the input section. There CanAttack and CanThrow reject everything because
            // IsDead counts Dying, but the throw button still breaks the slow-motion jump.
            deathTimeShifter.CurrentTimeModifier = 0.2f;
            // we don't want to die again, but we might be interested in breaking slowmo jump if player presses attack button
            if (InputManager.ActiveDevice.RightBumper.IsPressed || InputManager.ActiveDevice.Action1.IsPressed)
                return;

        }
        if(state == PlayerState.Dead || state == PlayerState.FadeOut)
            return;

        #region Gameplay controls

        // attack
        if ((InputManager.ActiveDevice.RightBumper.IsPressed || (float) InputManager.ActiveDevice.RightTrigger > 0.5f ||
            InputManager.ActiveDevice.Action1.IsPressed) && CanPlayerAttack)
        {
            Attack();
            // The time shifter is created only on the first frame of a press; holding the button
            // keeps it from being re-created.
            if (!lastFrameAttackWasPressed)
            {
                TimeControl.GetNewSimplifiedTimeShifter(0.05f, 0.2f);
            }

            lastFrameAttackWasPressed = true;
        }
        else
        {
            lastFrameAttackWasPressed = false;
        }

        // throw
        if (InputManager.ActiveDevice.Action2.WasPressed && CanPlayerAttack)
        {
            // The slow-motion jump breaks on every throw press, even when no throw happens.
            PlayerController.Instance.BreakSlomoJump();
            if (CanThrow())
            {
                HandManager.THIS.Throw();
                BralarixRecorder.Current.MarkCurrentFrameForSlowdownEvent(LanridorSlowdownEvent.Throw, false);
                AnalProbe.ActionListBuilder.Append("T");
            }
            // On any device other than keyboard and mouse, with the takedown weapon and the hand
            // crosshair showing, the throw button also attacks.
            if (InputManager.ActiveDevice.Name != "Keyboard/Mouse" && HandManager.THIS.weapon.GetType() == typeof(TakedownWeapon) && Crosshair2D.Instance.GetCurrentType()==CrosshairType.Hand)
            {
                Attack();
            }
        }
        #endregion
    }

    /// <summary>
    /// Turns the restart input into a RestartLevel call. While alive, the button must be held
    /// longer than restartButtonPressTimeRequired: about 40 frames at 60 fps. In LevelWin, FadeOut,
    /// Dead or Dying, one press restarts on the same frame, with no prompt.
    /// </summary>
    private void CheckRestarting()
    {
        bool forceRestart = false;

        bool showKey = true;
        if (state == PlayerState.LevelWin || state == PlayerState.FadeOut || state == PlayerState.Dead || state == PlayerState.Dying)
        {
            showKey = false;
        }

        if (!InputManager.ActiveDevice.Action4.IsPressed)
        {
            readyForRestart = true;
        }
        // Ignored while the SHGUI background is active, after a restart has already been issued,
        // or before Action4 has been seen released.
        if ((InputManager.ActiveDevice.Action4.IsPressed || (bool)InputManager.ActiveDevice.GetControl(InputControlType.Select))
            && !SHGUI.current.Background.IsActive() && allowPlayerRestart && readyForRestart)
        {
            if (!showKey)
            {
                forceRestart = true;
            }
            restartPressTimer += Time.unscaledDeltaTime;
            // The prompt is shown only on the first held frame, because restartButtonPressed is
            // set true right after.
            if (!restartButtonPressed && showKey)
            {
                TextManager.THIS.ClearOnlyMainText();
                TextManager.DisplayQuick("PlayerActions.01.V_HOLD_TO_RESTART".T(), restartButtonPressTimeRequired * 1.5f);
            }

            if (restartPressTimer > restartButtonPressTimeRequired)
            {
                forceRestart = true;
            }
            restartButtonPressed = true;
        }
        else
        {
            // On release after a hold, the prompt is cleared and the crosshair is enabled again.
            if (restartButtonPressed)
            {
                TextManager.THIS.ClearOnlyMainText();
                if (Crosshair2D.Instance != null)
                {
                    Crosshair2D.Instance.SetEnabled(true);
                }
            }
            restartButtonPressed = false;
            restartPressTimer = 0;
        }

        if (forceRestart)
        {
            // With restarts disabled by a modifier, the timer is zeroed, so a continued hold plays
            // StaticPunch again every 0.65 s instead of restarting.
            if (GameplayModifiers.CURRENT.noRestarts)
            {
                Utilities.CameraEffects.CameraEffectsManager.Instance["StaticPunch"].Play();
                restartPressTimer = 0f;
            }
            else {
                LevelSetup.RestartLevel ();
                // Prevents repeated restarts while the button stays held during the frames before
                // the level reloads.
                allowPlayerRestart = false;
                if (Input.GetKey (KeyCode.LeftShift))
                {
                    // LeftShift held during the restart also resets the level's play count.
                    LevelSetup.LevelResetPlaycount();
                }
            }
        }
    }

    
    private void LateUpdate()
    {

    }
    #endregion

    #region Death

    // suicide, use for end gameplay debugging only
    [SHConsoleCommand(Alias = "sudoku", Autokill = true)]
    public void InstantKill()
    {
        // Puts the killer point 2 units in front of the camera, so the death look-at barely turns
        // the view.
        Kill(CameraManager.Instance.CurrentCameraTransform.position + CameraManager.Instance.CurrentCameraTransform.forward*2);
    }
    
    /// <summary>
    /// puts the player in "death mode", shifts time etc
    /// </summary>
    public void Kill(Vector3 killerObjectPosition, bool switchToBlack = false, bool hardKill = false) {
		// These guards run in this order: god mode, immortality (bypassed by hardKill), ULTRA,
		// then any dead or level-won state. The first that matches returns without effect.
		if (LaughsInTheFaceOfDeath) {
			return;
		}
		if (Immortality && !hardKill) {
			return;
		}
        if (ULTRA)
        {
            return;
        }
        if (!CanPerformActions())
        {
            return;
        }

        // The death sequence runs only from a living state; the CanPerformActions guard above
        // already covers the dead states.
        if (!IsDead()) {

            CommentaryManager.RegisterAction(CommentedAction.playerDied);

            Crosshair2D.Instance.TurnOffRenderers();
            Crosshair2D.Instance.CrosshairCamera.enabled=false;

            TextManager.THIS.ShowSubtitle(string.Empty);

            if (ForceDeathInterpolator != -1)
            {
                Utilities.CameraEffects.CameraEffectsManager.Instance["PlayerDeath" + ForceDeathInterpolator].Play();
            }
            else {
                switch (UnityEngine.Random.Range(0, 3)) {
                    case 0:
                        Utilities.CameraEffects.CameraEffectsManager.Instance["PlayerDeath0"].Play();
                        break;
                    case 1:
                        Utilities.CameraEffects.CameraEffectsManager.Instance["PlayerDeath1"].Play();
                        break;
                    case 2:
                        Utilities.CameraEffects.CameraEffectsManager.Instance["PlayerDeath2"].Play();
                        break;
                    default:
                        Utilities.CameraEffects.CameraEffectsManager.Instance["PlayerDeath0"].Play();
                        break;
                }
            } if (switchToBlack) {
                Utilities.CameraEffects.CameraEffectsManager.Instance["SwitchToBlack"].Play();
            }

            // Turns the view to the killer over 1 second, while time is slowed to 0.2 just below.
            PlayerLookater.GetInstance().LookAtMeTweened(killerObjectPosition, 1f);
			// Makes every later Kill return at the first guard until something clears the flag,
			// e.g. a restart.
			LaughsInTheFaceOfDeath = true;
            TimeControl.forcedTimeScale = 0.2f;

            state = PlayerState.Dying;

            // lower the weapon hack hack hack
            HandManager.THIS.weapon.LaunchHideWeaponAnimationHackHackHack();

			// push camera forward
			Animation anim = CameraManager.Instance.CameraAnimation;

			// The camera death clip plays additively on layer 10 at weight 0.75, once, over an
			// idle loop slowed to 0.1 speed. Both clips must exist on CameraAnimation.
			deathAnimState = anim["PlayerCameraDeath"];

            AnimationState idleState = anim["PlayerCameraIdle"];
            idleState.wrapMode = WrapMode.Loop;
            idleState.normalizedSpeed = 0.1f;

            deathAnimState.layer = 10;
			deathAnimState.enabled = true;
			deathAnimState.blendMode = AnimationBlendMode.Additive;
			deathAnimState.weight = 0.75f;
			deathAnimState.wrapMode = WrapMode.Once;

            anim.Play("PlayerCameraIdle");
            anim.Play("PlayerCameraDeath");

			// stop the player from moving anymore
			gameObject.GetComponent<PlayerController>().Stop();
            gameObject.GetComponent<PlayerController>().enabled = false;

			// disable camera look
			foreach (CameraLook l in gameObject.GetComponentsInChildren<CameraLook>()) {
				l.enabled = false;
			}

			// random interpolation effect
			int random = UnityEngine.Random.Range(0, 5);

            if (TeleportPower.Instance != null)
            {
                TeleportPower.Instance.OverlayApp.Kill();
            }

            // The instant-restart hint appears only when a restart is still allowed.
            if (allowPlayerRestart)
            {
                TextManager.THIS.ShowSubtitle("SUBTITLE_INSTARESTART_INPUT");
            }

            GlowHitter.HitDieHard();

            // Death sound at 0.7 volume on the interface SFX mixer.
            playerDyingFadeOut = AudioManager.Instance.PlayClip(deathSound, null, 0.7f,
                AudioManager.Instance.mixerInterfaceSFX, 128, false, false, true);
            if (ForceDeathInterpolator != -1)
            {
                playerDyingFadeOut.gameObject.AddComponent<AudioFadeOut>().fadeoutTime = 3.8f;
            }
            
            // Level music is faded out as part of dying.
            FindAndDestroyAllMusic();

            if (MainDebug.AnalyticsActive)
            {
                // Records the death for analytics: player and killer positions, the unsigned angle
                // (0–180°) between the facing and world forward, and game and real time since the
                // level started.
                AnalProbe.CurrentPlaythrough.X = transform.position.x;
                AnalProbe.CurrentPlaythrough.Y = transform.position.y;
                AnalProbe.CurrentPlaythrough.Z = transform.position.z;

                AnalProbe.CurrentPlaythrough.FacingRotation = Vector3.Angle(transform.forward, Vector3.forward);

                AnalProbe.CurrentPlaythrough.KillerX = killerObjectPosition.x;
                AnalProbe.CurrentPlaythrough.KillerY = killerObjectPosition.y;
                AnalProbe.CurrentPlaythrough.KillerZ = killerObjectPosition.z;

                AnalProbe.CurrentPlaythrough.AttemptGametime = Time.time - LevelSetup.GameTimeStartTime;
                AnalProbe.CurrentPlaythrough.AttemptRealtime = Time.realtimeSinceStartup - LevelSetup.RealTimeStartTime;
                AnalProbe.CurrentPlaythrough.AttemptSuccessful = false;

                int currLevelIndex = LevelSetup.GetLevelIndexByID(LevelSetup.CurrentLevelInfo.ID);
                // FinishedBefore is true when the saved highest finished level sits at a later
                // index than the current one. The save value defaults to an empty string when
                // absent.
                int highestLevelIndex = LevelSetup.GetLevelIndexByLevelName((string)SaveManager.Instance.GetValue("highestfinishedLevel", string.Empty));
                AnalProbe.CurrentPlaythrough.FinishedBefore = highestLevelIndex > currLevelIndex;
                AnalProbe.PushProbeAsync(AnalProbe.CurrentPlaythrough);
            }
        }
    }

    /// <summary>
    /// Applies the same state setup as Kill, then anim.Stop stops every clip on that Animation
    /// component, so nothing of the death motion keeps playing.
    /// </summary>
    public void StopDeathCameraAnimation()
    {
        Animation anim = CameraManager.Instance.CameraAnimation;

        deathAnimState = anim["PlayerCameraDeath"];

        AnimationState idleState = anim["PlayerCameraIdle"];
        idleState.wrapMode = WrapMode.Loop;
        idleState.normalizedSpeed = 0.1f;

        deathAnimState.layer = 10;
        deathAnimState.enabled = true;
        deathAnimState.blendMode = AnimationBlendMode.Additive;
        deathAnimState.weight = 0.75f;
        deathAnimState.wrapMode = WrapMode.Once;

        anim.Stop();
    }

    // called by camera
    public void OnCameraDeathComplete()
    {
        // Dead blocks all input in Update and, through CanPerformActions, any further Kill.
        state = PlayerState.Dead;

        if (!WinOnDeath)
        {
            // With restarts disabled by a modifier, death leaves to the menu instead of reloading
            // the level.
            if (GameplayModifiers.CURRENT.noRestarts)
            {
                Pause.Instance.ExitToMenu();
            }
            else {
                LevelSetup.RestartLevel();
            }
        }
        else {
            TimeControl.forcedTimeScale = 0;
        }
    }

    /// <summary>
    /// Marks the player Dead with no restart, menu exit or time freeze, leaving the next step to
    /// the caller.
    /// </summary>
    public void OnCameraDeathCompleteEndless()
    {
        state = PlayerState.Dead;
    }

    /// <summary>
    /// Requires active objects named "Enemy" and "EnemyX" and a Player-tagged object. Only the
    /// player moves: it is placed 1.6 above the cached enemy's position, e.g. an enemy at y=0 puts
    /// the player at y=1.6. The enemy's navigation, AI, IK and animator are then switched off, and
    /// it is left facing the player.
    /// </summary>
    public static void SwitchPositionsWithEnemy()
    {
        if (enemy == null)
        {
            enemy = GameObject.Find("Enemy");
        }
        GameObject player = GameObject.FindWithTag("Player");
        if (enemyx == null) {
            enemyx = GameObject.Find("EnemyX");
        }
        if (counter % 2 == 0)
        {
            enemy.SetActive(true);
            enemyx.SetActive(false);

        }
        else {
            enemy.SetActive(false);
            enemyx.SetActive(true);
        }
        counter++;

        Vector3 enemyPos = enemy.transform.position;
        Vector3 playerPos = player.transform.position;

        enemyPos.y += 1.6f;
        playerPos.y -= 1.6f;

        Vector3 tempPos = (enemyPos + playerPos)/2;

        player.transform.position = enemyPos;

        enemy.GetComponent<NavMeshAgent>().enabled = false;
        enemy.GetComponent<BriraroAiController>().InstantAimAtTarget(player);
        enemy.GetComponent<BriraroAiController>().enabled = false;
        enemy.GetComponent<BriraroAiController>().Body.GetComponent<FullBodyBipedIK>().enabled = false;
        enemy.GetComponent<BriraroAiController>().Body.GetComponent<BriraroAiAnimator>().enabled = false;

        Vector3 enemyEyesTarget = enemy.transform.position;
        enemyEyesTarget.y += 1.6f;
        // The enemy's transform is still at its base position, so adding 1.6 aims the player's
        // view at the same height the player was just moved to.
        PlayerLookater.GetInstance().LookAtMePlayer(enemyEyesTarget);
        enemy.transform.LookAt(player.transform);
    }

	/// <summary>
	/// Hotswitches into a non-enemy object. The view is locked on it, the weapon renderer hidden,
	/// duration set to 1.5, and the player tweened to the object's position, or to
	/// HotswitchableObject.TargetPosition when that component exists. Blackness punches in at
	/// 1.3875, and at 1.5 the remaining steps run. duration must be set before Teleport, because
	/// Teleport reads it for the tween length.
	/// </summary>
	public static void PossessObject(GameObject target) {
        LevelFlowControl.Instance.LockPlayerLookAt(target.transform, true, 1f);
        if (HandManager.THIS.weapon.GetComponentInChildren<Renderer>() != null)
        {
            HandManager.THIS.weapon.GetComponentInChildren<Renderer>().enabled = false;
        }
        

        duration = 1.5f;
	    Vector3 teleportTarget = target.transform.position;

	    if (target.GetComponent<HotswitchableObject>() != null)
	    {
	        LevelFlowControl.Instance.LockPlayerLookAt(target.GetComponent<HotswitchableObject>().TargetPosition, true, 1f);
	        teleportTarget = target.GetComponent<HotswitchableObject>().TargetPosition.position;
	    }

        Teleport(teleportTarget, Vector3.zero, false);

		// Plays the realtime hotswitch effect backwards at four times speed.
		Utilities.CameraEffects.CameraEffectsManager.Instance["HotswitchRealtime"].TimeScale = 4f;
		Utilities.CameraEffects.CameraEffectsManager.Instance["HotswitchRealtime"].Play (PlayMode.Reversed);

        TutorialManager.CURRENT.SetPlayerKnowledge("hotswitchObject", true);

        TextManager.THIS.Clear();
        var hotswitchableObjectTarget = target.GetComponent<HotswitchableObject>();
        if (hotswitchableObjectTarget != null)
        {
            // EnteringStarted and its callback fire right away; Entered and OnEnter wait for the
            // last delayed step.
            hotswitchableObjectTarget.EnteringStarted = true;
            if (hotswitchableObjectTarget.OnEnteringStarted != null)
            {
                hotswitchableObjectTarget.OnEnteringStarted.Invoke();
            }
        }

        DelayedInvokeMarshal.Instance.Enqueue(()=>
        {
            SHGUIrect blackness = new SHGUIrect(0, 0, SHGUI.current.resolutionX, SHGUI.current.resolutionY, '0', '█', 2);
            blackness.PunchIn(1f);
            CameraManager.Instance.BlacknessCamera.enabled = true;
        }, duration * 0.925f);

		DelayedInvokeMarshal.Instance.Enqueue(()=>
        {
           
            // Clears every pending delayed invoke, including ones queued by other systems, before
            // the GUI is torn down and time is frozen at 0.
            DelayedInvokeMarshal.Instance.CancelAll();
            
            SHGUI.current.TurnBackgroundOn(true);
            SHGUI.current.KillAll();
            TimeControl.forcedTimeScale = 0;
            if (hotswitchableObjectTarget != null)
            {
                hotswitchableObjectTarget.Entered = true;
                if (hotswitchableObjectTarget.OnEnter != null)
                {
                    hotswitchableObjectTarget.OnEnter.Invoke();
                }
            }
		}, duration * 1);
	}
    
    /// <summary>
    /// Hotswitches into an enemy: the player is frozen in time and tweened to the enemy's head over
    /// duration (0.5). After that delay one callback restores control, moves the enemy body to
    /// where the player stood and swaps weapons between them. With no targetEnemy it uses the
    /// object named "Enemy". A target without BriraroAiController is sent to PossessObject instead.
    /// Needs CURRENT, TeleportPower.Instance and a held weapon with a renderer.
    /// </summary>
    public static void Possess(GameObject targetEnemy=null, bool killEnemy=false, Vector3? lookAtAfterHotswitchForced = null) {
		duration = 0.5f;
        CURRENT.KillsByJumping = false;
        CURRENT.LaughsInTheFaceOfDeath = true;
        var enemy = targetEnemy ?? GameObject.Find("Enemy");
        var ai = enemy.GetComponent<BriraroAiController>();

        TeleportPower.Instance.IsHotswitching = true;

        // Clears the hotswitching flag after 0.5, even when the object path below replaces
        // duration with 1.5.
        DelayedInvokeMarshal.Instance.Enqueue(() =>
        {
            TeleportPower.Instance.IsHotswitching = false;
        }, duration);
        

        // case of possessing exploding object
        if (ai == null)
        {

            PossessObject(targetEnemy);
            return;
        }

        var controller = PlayerController.Instance;
        controller.PlayerControlled = false;

        LevelFlowControl.Instance.BlockPlayerLooking(true);
        CURRENT.BlockPlayerActions = true;
        HandManager.THIS.weapon.GetComponentInChildren<Renderer>().enabled = false;
        TextManager.DisplayQuick("PlayerActions.02.S".T(), 0.5f);
        
        Vector3 oldEnemyPos = enemy.transform.position;
        var player = GameObject.FindWithTag("Player");
		enemy.GetComponent<NavMeshAgent>().enabled = false;
        // The enemy's new spot is 1.6 below the player's current position, e.g. player at y=1.6
        // gives y=0; it is applied in the delayed callback.
        Vector3 newEnemyPos = player.transform.position;
        newEnemyPos.y -= 1.6f;
        NavMeshHit h = new NavMeshHit();
        NavMesh.SamplePosition(newEnemyPos, out h, 20, NavMesh.AllAreas);
        bool normalPossess = true;
        ai.InstantDetachPickups();
        // Time stops at once; the delayed callbacks and the Teleport tween must therefore run on
        // unscaled time.
        TimeControl.forcedTimeScale = 0f;

		Vector3 enemyRotationEuler = player.transform.rotation.eulerAngles;
        // Defaults the view after the switch to a point 10 units ahead of the enemy's head, unless
        // the caller forces another point.
        Vector3 lookAtAfterHotswitch = ai._animator.Head.transform.position + ai._animator.Head.transform.forward*10;
        if (lookAtAfterHotswitchForced != null)
        {
            lookAtAfterHotswitch = lookAtAfterHotswitchForced.Value;
        }

        // No rotation tween: the camera is aimed at lookAtAfterHotswitch inside the delayed
        // callback instead.
        Teleport(ai._animator.Head.transform.position, lookAtAfterHotswitch, false);

        enemyRotationEuler.x = 0;
        enemyRotationEuler.z = 0;

        if (LevelFlowControl.Instance.OverlayApp != null)
        {
            LevelFlowControl.Instance.OverlayApp.KillInstant();
        }

        DelayedInvokeMarshal.Instance.Enqueue(() =>
        {
            if (enemy != null)
            {
                ai.canPickupWeapons = true;
            }
            
        }, 0.1f);


		ai.Body.gameObject.GetComponent<MaterialSwitchEffectManager>().StartSwitchEffect();
		// Restarts the realtime hotswitch effect backwards only when it is past 0.9 of its time.
		if (Utilities.CameraEffects.CameraEffectsManager.Instance["HotswitchRealtime"].Time > 0.9f) {
			Utilities.CameraEffects.CameraEffectsManager.Instance["HotswitchRealtime"].TimeScale = 4f;
			Utilities.CameraEffects.CameraEffectsManager.Instance["HotswitchRealtime"].Play (PlayMode.Reversed);
		}

		// The scramble starts at 0.375 (0.75 of duration), and its own steps are timed from that
		// moment.
		DelayedInvokeMarshal.Instance.Enqueue (() => {
			PlayerActions.CURRENT.TeleportScrambleEffect();
		}, duration * 0.75f);

        DampedCameraFollower.SnapInstant();

		LanridorThis[] tempPiotreplayRecorders = player.GetComponentsInChildren<LanridorThis>();
		foreach (LanridorThis pt in tempPiotreplayRecorders)
			pt.Record();

        ai.DisableBrickMode();

        // Runs at duration: control, looking, attacks and mortality come back before the enemy
        // check, so they are restored even when the enemy was destroyed in the meantime.
        DelayedInvokeMarshal.Instance.Enqueue (() => {

			PlayerController.Instance.PlayerControlled = true;
			PlayerActions.CURRENT.BlockPlayerActions=false;
            LevelFlowControl.Instance.BlockPlayerLooking(false);
		    PlayerActions.CURRENT.KillsByJumping = true;
            PlayerActions.CURRENT.LaughsInTheFaceOfDeath = false;
		    PlayerActions.CURRENT.CanPlayerAttack = true;

			if (enemy == null) {
                return;
            }

            SHReplaysManager.Instance.InsertDelay(0.2f);
            LanridorThis[] tempPiotreplayRecorders2 = ai.GetComponentsInChildren<LanridorThis>();
            foreach (LanridorThis pt in tempPiotreplayRecorders2)
            {
                pt.Record();
            }

            enemy.transform.position = newEnemyPos;
            enemy.transform.rotation = Quaternion.Euler(enemyRotationEuler);

            ai.Body.gameObject.transform.position = newEnemyPos;

            Quaternion temp = Quaternion.Euler(0, player.transform.rotation.eulerAngles.y, 0f);
            ai.Body.gameObject.transform.rotation = temp;

            // The enemy drops its weapon, which the player later takes.
            ai.DropWeapon(true, true, false);
            
            GameObject throwed = ai.GetLastDroppedWeapon();
            ai.canPickupWeapons = false;
            // The player's own weapon goes to the enemy. A melee pickup is placed in the melee
            // socket and shatters if damaged, otherwise the enemy takes it. A ranged pickup goes
            // to the socket matching its type, or the melee socket when none matches, and the
            // enemy takes it. A pickup with no enemy prefab shatters at the melee socket. With
            // nothing to give, the enemy gets its default melee prefab.
            GameObject t = HandManager.THIS.weapon.GetThrowawayGameObject();
            if (t != null)
            {
                if (t.GetComponent<GunPickup>().enemyGunPrefab != null)
                {
                    var gunPickup = t.GetComponent<GunPickup>();
                    if (gunPickup.enemyGunPrefab.GetComponent<MeleeWeaponBriraroAiWeapon>() != null)
                    {
                        var meleePickup = gunPickup as SimpleMeleeWeaponPickup;
                        gunPickup.used = false;
                        meleePickup.DefaultMeshRenderer.enabled = true;
                        gunPickup.AvailablePickupEffectReset();
                        t.transform.position = ai._animator.MeleeWeaponSocket.position;
                        t.transform.rotation = ai._animator.MeleeWeaponSocket.rotation;
                        if (meleePickup.IsDamaged)
                        {
                            meleePickup.Shatter();
                        }
                        else
                        {
                            ai.PickupWeapon(gunPickup.enemyGunPrefab, t, true);
                            t.SetActive(false);
                            UnityEngine.Object.Destroy(t);
                        }
                    }
                    else {
                        var weaponSocket =
                            ai._animator.GetWeaponSocket(
                                WeaponSocket.CheckWeaponType(gunPickup.enemyGunPrefab.GetComponent<BriraroAiWeapon>()));
                        if (weaponSocket != null)
                        {
                            t.transform.position = weaponSocket.transform.position;
                            t.transform.rotation = weaponSocket.transform.rotation;
                        }
                        else {
                            t.transform.position = ai._animator.MeleeWeaponSocket.position;
                            t.transform.rotation = ai._animator.MeleeWeaponSocket.rotation;
                        }

                        ai.PickupWeapon(gunPickup.enemyGunPrefab, t, true);
                        UnityEngine.Object.Destroy(t);
                    }
                }
                else {
                    t.transform.position = ai._animator.MeleeWeaponSocket.position;
                    t.transform.rotation = ai._animator.MeleeWeaponSocket.rotation;
                    t.GetComponent<GunPickup>().Shatter();
                }
                

            }
            else {
                ai.PickupWeapon(ai.MeleeWeaponPrefab, null, true);
            }
            ai.SetBodyFocusToForward();
            ai.RefreshAimTarget();
            ai.animationAimTarget.position = ai.aimTarget.position;
            ai.ForceMaxWeaponAlertness();
            ai.StartLookingAt(player.transform);
            ai.StopLooking();
            ai._animator.LookAtIK.ForceInstantLook();
            ai._animator.Reset();

            enemy.GetComponent<NavMeshAgent>().enabled = true;

            ai.Stun();
            ai.UpdateBrickGrounding();



			// The player's weapon is removed only after its throwaway copy has been handed over
			// above.
			HandManager.THIS.RemoveWeapon (false, true);

            // The enemy's dropped weapon is picked up, hidden and thrown 0.1 later with its ammo
            // set to 0 when it is a gun. With nothing dropped, the player gets the takedown
            // weapon.
            if (throwed != null)
            {
                var throwedScript = throwed.GetComponent<GunPickup>();
                if (throwedScript != null)
                {
                    throwedScript.used = false;
                    throwedScript.Pickup();
                    throwedScript.gameObject.SetActive(false);
                    if ((HandManager.THIS.weapon != null) && (HandManager.THIS.weapon as Gun))
                    {
                        (HandManager.THIS.weapon as Gun).ammoCount = 0;
                    }

                    DelayedInvokeMarshal.Instance.Enqueue(HandManager.THIS.Throw, 0.1f);
                }
            }
            else {
                HandManager.THIS.GiveTakeDownWeapon(true);
            }

            Crosshair2D.Instance.SetEnabled(true);

            DampedCameraFollower.SnapInstant();

			foreach (LanridorThis pt in tempPiotreplayRecorders)
				pt.Record();
            HandManager.THIS.weapon.InstantWeaponDraw();
            // Aims the view at the precomputed point, now that the player stands at the enemy's
            // head.
            PlayerLookater.GetInstance().LookAtMePlayer(lookAtAfterHotswitch);
            CameraLookTimeControl.ResetRotationAccumulated();
            Utilities.CameraEffects.CameraEffectsManager.Instance["HotSwitchFov"].Play();

            foreach (LanridorThis pt in tempPiotreplayRecorders2)
                pt.Record();

            SHReplaysManager.Instance.Slowmo(0.5f, 0.2f, 0);

            TimeControl.forcedTimeScale = -1;
            TeleportPower.Instance.OverlayApp.DrawProgressbar = true;
            ai.Body.gameObject.GetComponent<MaterialSwitchEffectManager>().StopSwitchEffect();
            TeleportPower.Instance.hotswitchUsedStart.gameObject.AddComponent<AudioFadeOutAndDestroy>();
            AudioManager.Instance.PlayClip(AudioManager.AudioClips["HOTSWITCH_USED_END"], null, 1f,
                AudioManager.Instance.mixerInterfaceSFX, 128, true, false, false);

            // Every gun pickup in the scene is made instantly pickable once the switch completes.
            var pickups = Object.FindObjectsOfType<GunPickup>();
            foreach (var pickupled in pickups)
            {
                pickupled.MakeInstantlyPickable();
            }
            

		}, duration);

        // The old body is taken out of play at once (AI and agent off, death marked inevitable)
        // and killed later, at a time set by DropHostAfterHotswitch.
        if (normalPossess)
        {
            ai.enabled = false;
            ai._agent.enabled = false;
            ai.DeathInevitable = true;
            if (CURRENT.DropHostAfterHotswitch)
            {
                DelayedInvokeMarshal.Instance.Enqueue(() =>
                {
                    ai.enemyBody.KillOnNextFixedUpdate();
                }, 0.75f, false);
            }
            else {
                DelayedInvokeMarshal.Instance.Enqueue(() =>
                {
                    ai.Kill(null);
                }, duration);
            }
        }
        
        // Bullets still tagged PlayerBullet become enemy bullets and are registered with the
        // CustomCollider, so through the Awake handler they can kill the player after the switch.
        var enemyBullets = GameObject.FindGameObjectsWithTag("PlayerBullet");
        foreach (var t in enemyBullets)
        {
            t.tag = "EnemyBullet";
            CURRENT.customCollider.RegisterBody(t);
        }

        // create fake collider between enemy and player so bullets can kill player until he is in player position
        var fakePlayerCollider = GameObject.CreatePrimitive(PrimitiveType.Cube);
        fakePlayerCollider.tag = "Player";
        fakePlayerCollider.layer = LayerMask.NameToLayer("Player");

        fakePlayerCollider.transform.position = (enemy.transform.position + player.transform.position) / 2;

        var rb = fakePlayerCollider.AddComponent<Rigidbody>();
        rb.freezeRotation = true;
        rb.constraints = RigidbodyConstraints.FreezeAll;

        fakePlayerCollider.GetComponent<Renderer>().enabled = false;

        fakePlayerCollider.transform.LookAt(player.transform.position);
        fakePlayerCollider.transform.localScale = new Vector3(1f, 1f, Vector3.Distance(enemy.transform.position, player.transform.position));

        DelayedInvokeMarshal.Instance.Enqueue(() =>
        {
            Destroy(fakePlayerCollider);
        }, 1f);
    }

	/// <summary>
	/// Returns both hotswitch effects and the two shader globals to their start values. An existing
	/// overlay is killed at maximum fade speed with its progress bar hidden.
	/// </summary>
	private void ResetScrambleEffect()
	{
		Utilities.CameraEffects.CameraEffectsManager.Instance["HotswitchRealtime"].Reset();
		Utilities.CameraEffects.CameraEffectsManager.Instance["Hotswitch"].Reset();
		GlobalShaderValueControl.Instance.GlobalKaszetaX = 0f;
		GlobalShaderValueControl.Instance.GlobalKaszetaY = 0f;
		Shader.SetGlobalFloat("_KaszetaRemovalX", 0f);
		Shader.SetGlobalFloat("_KaszetaRemovalY", 0f);

		if (LevelFlowControl.Instance.OverlayApp != null)
		{
            LevelFlowControl.Instance.OverlayApp.overrideFadeOutSpeed = float.MaxValue;
			LevelFlowControl.Instance.OverlayApp.KillInstant();
            LevelFlowControl.Instance.OverlayApp.DrawProgressbar = false;
			Utilities.CameraEffects.CameraEffectsManager.Instance["HotswitchRealtime"].Reset();
		}
	}

	/// <summary>
	/// Runs a three-step overlay scramble timed from duration. With duration 0.5: fill starts now
	/// and completes at 0.06; at 0.125 the normal overlay returns and the effects play; at 0.25
	/// fill resets and both shader globals are set to 55. ResetScrambleEffect first clears any
	/// earlier run.
	/// </summary>
	public void TeleportScrambleEffect()
	{
		ResetScrambleEffect ();

		#region scramble effect with ascii conversion
		CyberspaceFlowControl.PrepareForAsciiOverlay();
		TeleportPower.Instance.OverlayApp.hidden = false;
		TeleportPower.Instance.OverlayApp.Scramble.Fill = 0;
		TeleportPower.Instance.OverlayApp.IsFilling = true;

        TeleportPower.Instance.OverlayApp.DrawProgressbar = false;
		Utilities.CameraEffects.CameraEffectsManager.Instance["BlackMenuIn"].Play ();
        Shader.SetGlobalFloat("_KaszetaRemovalX", 0f);
        Shader.SetGlobalFloat("_KaszetaRemovalY", 0f);
        DelayedInvokeMarshal.Instance.Enqueue(() =>
        {
            TeleportPower.Instance.OverlayApp.Scramble.Fill = 1;
            TeleportPower.Instance.OverlayApp.IsFilling = false;
        }, duration * 0.12f);

		DelayedInvokeMarshal.Instance.Enqueue(() =>
        {
            CyberspaceFlowControl.PrepareForNormalOverlay();
            Utilities.CameraEffects.CameraEffectsManager.Instance["HotswitchRealtime"].Play();
            Utilities.CameraEffects.CameraEffectsManager.Instance["BlackMenuIn"].Play(PlayMode.Reversed);
            Utilities.CameraEffects.CameraEffectsManager.Instance["TextPunch"].Play();
            TeleportPower.Instance.OverlayApp.IsFilling = false;
        }, duration*0.25f);
		DelayedInvokeMarshal.Instance.Enqueue(() =>
        {
            TeleportPower.Instance.OverlayApp.Scramble.Fill = 0;
			Shader.SetGlobalFloat("_KaszetaRemovalX", 55f);
			Shader.SetGlobalFloat("_KaszetaRemovalY", 55f);
		}, duration*0.5f);
		#endregion




	}
    #endregion

    #region Somewhat outdated tutorial-related functions
    
    /// <summary>
    /// Unlike LockLookAt, this turns the view once over time and does not hold it.
    /// </summary>
    public void LockLookAtTweened(Transform t, float time=1)
    {
        PlayerLookater.GetInstance().LookAtMeTweened(t.position, time);
    }

    /// <summary>
    /// Holds the view on the transform through the steering block in Update until ReleaseLookAt
    /// clears it.
    /// </summary>
    public void LockLookAt(Transform t)
    {
        lookTarget = t;
    }

    /// <summary>
    /// Holds the view on a fixed point; passing null clears only the point and leaves a transform
    /// lock in place.
    /// </summary>
    public void LockLookAtPosition(Vector3? position = null)
    {
        lookLockPosition = position;
    }

    /// <summary>
    /// Clears both lock kinds and stops the look controller.
    /// </summary>
    public void ReleaseLookAt()
    {
        lookTarget = null;
        lookLockPosition = null;
        PlayerLookater.GetInstance().StopLooking();
    }
    
    /// <summary>
    /// shakes the cam heavily and applies glow reaction : player was hit
    /// </summary>
	public static void ShakeGlowReaction()
    {
        CameraShaker.Shake(1);
        GlowHitter.HitHard();
    }

    /// <summary>
    /// Glow is a sixth of the shake, capped at 1: power 3 gives 0.5 glow, power 12 gives 1.
    /// </summary>
    public static void ShakeGlowReaction(float power)
    {
        CameraShaker.Shake(power);
        GlowHitter.Hit(Mathf.Clamp(power/6, 0, 1));
    }

    public static void ShakeGlowReaction(float shake, float glow)
    {
        CameraShaker.Shake(shake);
        GlowHitter.Hit(glow);
    }

    /// <summary>
    /// same as above only the shaking and hitting depends on the distance to the specific point
    /// </summary>
    /// <param name="position"></param>
    /// <param name="maxDistance"></param>
    /// <param name="minpower"></param>
    /// <param name="maxpower"></param>
    public void ShakeGlowReaction(Vector3 position, float maxDistance=100, float minpower=0, float maxpower=1)
    {

        if (!IsDead())
        {
            // calculate the distance - how it is influenced by player
            float distance = (gameObject.transform.position - position).magnitude;

            // if he stands somewhere where it's hard to hear it
            float power = (((maxDistance - distance) / maxDistance) * maxpower);
            // something went wrong, limit the power so it doesn't affect us negatively
            if (power > maxpower)
            {
                power = maxpower;
            }else if (power < minpower)
            {
                power = minpower;
            }
            // else, shaking the camera
            ShakeGlowReaction(power);
        }
    }

    /// <summary>
    /// Bypasses CanAttack: the weapon fires even when dead, won or mid-reclick, and CanPlayerAttack
    /// is not checked.
    /// </summary>
    public void ForceAttack()
    {
        Attack(true);
    }
    #endregion

    #region Attacking and crosshair related

    /// <summary>
    /// The slow-motion jump breaks on every call, even when the attack is refused.
    /// </summary>
    private void Attack(bool forced=false)
    {
        PlayerController.Instance.BreakSlomoJump();
        if (CanAttack() || forced) {

            // get the ray from screen center
            firingRay = CameraManager.Instance.GetCrosshairRay();
            // and attack
            HandManager.THIS.weapon.Attack(firingRay, attackMask);
        }
    }

    #endregion

    #region Helpers
    /// <summary>
    /// Excludes Dying, unlike IsDead, so it is true only once the death animation has ended or a
    /// fade-out is running.
    /// </summary>
    public bool IsReallyDead()
    {
        return state == PlayerState.Dead || state == PlayerState.FadeOut;
    }

    public bool IsDead()
    {
        return state == PlayerState.Dead || state == PlayerState.Dying || state == PlayerState.FadeOut;
    }

    /// <summary>
    /// False in every death state and after a level win.
    /// </summary>
    public bool CanPerformActions()
    {
        
        return !(IsDead() || state == PlayerState.LevelWin);
    }

    /// <summary>
    /// Inherits CanAttack's reclick rule, so a requiresReclick weapon cannot be thrown while the
    /// attack input is held.
    /// </summary>
    public bool CanThrow()
    {
        if (!CanAttack())
        {
            return false;
        }
        if (HandManager.THIS.weapon == null)
        {
            return false;
        }
        
        return true;
    }

    /// <summary>
    /// decides whether we can use one of our attacking methods 
    /// </summary>
    /// <returns></returns>
    public bool CanAttack()
    {
        if (!CanPerformActions())
        {
            return false;
        }

        if (HandManager.THIS.weapon == null)
        {
            return false;
        }

        if (HandManager.THIS.weapon.requiresReclick && lastFrameAttackWasPressed)
        {
            return false;
        }

        return true;
    }

    #endregion

    #region Cheats and tricks
    public static void InstantTeleport(Transform target)
    {
        // Uses the target's position and rotation.
        InstantTeleport(target.position, target.rotation);
    }

    public static void InstantTeleport(Vector3 position, Quaternion rotation)
    {
        var p = GameObject.FindWithTag("Player");
        p.transform.position = position;
        p.transform.rotation = rotation;
        // The look point, one unit along the camera's forward, is taken after the new rotation is
        // applied. The rotation is then reset to identity and the look controller aims at that
        // point, so the final heading comes from the look controller rather than the transform.
        var t = p.transform.position + CameraManager.Instance.StandardCameraTransform.forward;

        // ugly hack + it works, seriously
        p.transform.rotation = Quaternion.identity;
        PlayerLookater.GetInstance().LookAtMePlayer(t);
        AudioManager.Instance.PlayClip(
            AudioManager.AudioClips["Sounds/Source/R_Teleport_1"], null, 1, AudioManager.Instance.mixerSfxUnscaledEnvironment,
            128, false, false, true);
    }

    /// <summary>
    /// Moves the player instantly and faces back toward where it stood. Yaw goes to the player
    /// transform and pitch to the second CameraLook in its children, which must exist. Pitch
    /// example: euler x of 350 gives DeltaAngle -10, so rotationY becomes 10.
    /// </summary>
    public static void InstantTeleportToPosition(Vector3 position)
    {
        GameObject player = GameObject.FindWithTag("Player");
        Vector3 pos = player.transform.position;

        // set new position 
        player.transform.position = position;

        // calculate new rotations
        var rotation = Quaternion.LookRotation((pos - position).normalized);

        var rotationOne = rotation.eulerAngles;
        rotationOne.y = 0;
        rotationOne.z = 0;

        var rotationTwo = rotation.eulerAngles;
        rotationTwo.x = 0;
        rotationTwo.z = 0;

        Quaternion one = Quaternion.Euler(rotationOne);
        Quaternion two = Quaternion.Euler(rotationTwo);

        // apply them to camera components
        CameraLook[] cameras = player.GetComponentsInChildren<CameraLook>();
        player.transform.rotation = two;       
        cameras[1].rotationY = -Mathf.DeltaAngle(0f, one.eulerAngles.x);
    }


    /// <summary>
    /// move the player to a given vector3 position and look at the other given vector3 position
    /// </summary>
    /// <param name="position"></param>
    /// <param name="lookAtPosition"></param>
    public static void Teleport(Vector3 position, Vector3 lookAtPosition, bool withRotation = true, EaseType easeType=EaseType.EaseInExpo) {
        GameObject player = GameObject.FindWithTag("Player");
        Vector3 pos = player.transform.position;

        var path = new NavMeshPath();
        NavMesh.CalculatePath(player.transform.position, position, NavMesh.AllAreas, path);
        Vector3 navMeshEndPosition = path.corners.Length >= 1 ? path.corners[path.corners.Length - 1]:position;
        AIEnvironment.Instance.DrawPath(path, Color.red);
        
        NavMeshHit h = new NavMeshHit();
        NavMesh.SamplePosition(position, out h, 10, 1);
        MainDebug.DrawPoint(position, Color.magenta, 0.15f, 2f);

        // calculate new rotations

        var rotation = Quaternion.LookRotation((lookAtPosition - position).normalized);

        var rotationOne = rotation.eulerAngles;
        rotationOne.y = 0;
        rotationOne.z = 0;

        var rotationTwo = rotation.eulerAngles;
        rotationTwo.x = 0;
        rotationTwo.z = 0;

        Quaternion one = Quaternion.Euler(rotationOne);
        Quaternion two = Quaternion.Euler(rotationTwo);

        // apply them to camera components
        CameraLook[] cameras = player.GetComponentsInChildren<CameraLook>();

        HOTween.To(player.transform, duration,
            new TweenParms().Prop("position", position).UpdateType(UpdateType.TimeScaleIndependentUpdate).Ease(easeType).AutoKill(true));
        
        if (withRotation)
        {
            HOTween.To(player.transform, duration / 1.4f,
                new TweenParms().Prop("rotation", two).Delay((duration / 8)).UpdateType(UpdateType.TimeScaleIndependentUpdate).Ease(EaseType.EaseOutExpo).AutoKill(true));
            HOTween.To(cameras[1], duration / 1.4f,
                new TweenParms().Prop("rotationY", -Mathf.DeltaAngle(0f, one.eulerAngles.x)).Delay((duration / 8)).UpdateType(UpdateType.TimeScaleIndependentUpdate).Ease(EaseType.EaseOutExpo).AutoKill(true));
        }

        
    }


    /// <summary>
    /// move the player along the nav mesh path to a point the given distance short of a given vector3 position
    /// </summary>
    /// <param name="position"></param>
    /// <param name="distance"></param>
    public static void TeleportNoRotation(Vector3 position, float distance=1.5f) {
        GameObject player = GameObject.FindWithTag("Player");
        Vector3 pos = player.transform.position;

        var path = new NavMeshPath();
        NavMesh.CalculatePath(player.transform.position, position, NavMesh.AllAreas, path);
        Vector3 navMeshEndPosition = path.corners.Length >= 1 ? path.corners[path.corners.Length-1] : position;
        Vector3 navMeshBeforeEndPosition = path.corners.Length >= 2 ? path.corners[path.corners.Length - 2] : position;
        AIEnvironment.Instance.DrawPath(path, Color.red);

        if (Vector3.Distance(navMeshBeforeEndPosition, position) < distance)
        {
            position = navMeshBeforeEndPosition;
        }else
        {
            position += (navMeshBeforeEndPosition - position).normalized*distance;
        }

        NavMeshHit h = new NavMeshHit();
        // Snaps to the navmesh within 10 units, using area mask 1, then raises by 1.6 for the
        // player's eye height before a 0.2 s tween.
        NavMesh.SamplePosition(position, out h, 10, 1);

        position = h.position;
        position = position+1.6f*Vector3.up;
        HOTween.To(player.transform, 0.2f,
            new TweenParms().Prop("position", position).UpdateType(UpdateType.TimeScaleIndependentUpdate).Ease(EaseType.EaseOutExpo).AutoKill(true));

        // A hidden cube spans from the destination to the current position so hits register along
        // the dash. It is destroyed after 0.15, before the 0.2 s tween ends.
        var fakePlayerCollider = GameObject.CreatePrimitive(PrimitiveType.Cube);
        fakePlayerCollider.tag = "Player";
        fakePlayerCollider.layer = LayerMask.NameToLayer("Player");

        fakePlayerCollider.transform.position = (position + player.transform.position) / 2;

        var rb = fakePlayerCollider.AddComponent<Rigidbody>();
        rb.freezeRotation = true;
        rb.constraints = RigidbodyConstraints.FreezeAll;

        fakePlayerCollider.GetComponent<Renderer>().enabled = false;

        fakePlayerCollider.transform.LookAt(player.transform.position);
        fakePlayerCollider.transform.localScale = new Vector3(1f, 1f, Vector3.Distance(position, player.transform.position));

        DelayedInvokeMarshal.Instance.Enqueue(() =>
        {
            Destroy(fakePlayerCollider);
        }, 0.15f);
    }

    /// <summary>
    /// Moves and turns the standard camera transform over 3.5 s of unscaled time.
    /// </summary>
    public static void TeleportCamera(Vector3 position, Vector3 lookAtPos)
    {
        Quaternion rotation = Quaternion.LookRotation((lookAtPos - position).normalized);
        HOTween.To(CameraManager.Instance.StandardCameraTransform, 3.5f, 
            new TweenParms().Prop("position", position).Prop("rotation", rotation).UpdateType(UpdateType.TimeScaleIndependentUpdate).Ease(EaseType.EaseOutExpo).AutoKill(true));
    }

    #endregion

    #region Helpers

    public bool HasPlayerMoved()
    {
        // Counts any movement, attack input held last frame, or look motion above 1.5 on either
        // axis as having moved.
        return PlayerController.Instance.LastFrameMovement.magnitude > 0 || lastFrameAttackWasPressed || Mathf.Abs(CameraLook.lastFrameXmovement) >1.5 || Mathf.Abs(CameraLook.lastFrameYmovement) > 1.5;
    }

    #endregion

    private void OnControllerColliderHit(ControllerColliderHit hit)
    {
        
    }

    private void OnCollisionEnter(Collision col)
    {

    }

    /// <summary>
    /// fade out the music coming from levels
    /// </summary>
    public void FindAndDestroyAllMusic()
    {
        // Scans every active GameObject in the scene, so the cost grows with scene size. Objects
        // whose name contains "R_Mus_" fade out over 1 s and are destroyed.
        allGameObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];
        for (var i = 0; i < allGameObjects.Length; i++)
        {
            if (allGameObjects[i].name.Contains("R_Mus_"))
            {
                AudioManager.Instance.FadeoutAndDestroy(allGameObjects[i], 1f);

            }
        }
    }


    /// <summary>
    /// The console entry point announces the change; the two-argument overload is silent by
    /// default.
    /// </summary>
    [SHConsoleCommand(Alias = "god")]
    public void GodMode(bool active)
    {
        GodMode(active, false);
    }

    public void GodMode(bool active, bool silent=true)
    {
        LaughsInTheFaceOfDeath = active;

        if (!silent)
        {
            TextManager.DisplayQuick(active ? "#God;#mode;ON" : "#God;#mode;OFF", 0.4f);
        }
    }

    [SHConsoleCommand(Alias = "drunk")]
    public void DrunkMode(bool active)
    {
        // Applies the same flag to the movement controller and both camera-look axes.
        PlayerController.Instance.DrunkMode = active;
        CameraLook.CameraLookX.DrunkMode = active;
        CameraLook.CameraLookY.DrunkMode = active;
    }

    [SHConsoleCommand(Alias = "ultra")]
    public void Ultra(bool active)
    {
        // While on, Kill returns immediately even for a hard kill.
        ULTRA = active;
    }
}
