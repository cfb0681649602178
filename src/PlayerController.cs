/*
 * Moves a CharacterController character once per frame. A downward ray and sphere cast decide
 * grounding and may snap the character onto the ground. Stick input from all InControl devices
 * becomes a velocity by a grounded, drunk or airborne rule, and gravity is added. The result is
 * rotated by the Forward child, bent by chain or point locks and passed to Move. Holding jump in
 * the air forces a slow TimeControl time scale until the hold ends. PlayerAnimationController
 * reads velocity, lastJumpTime ties jumping to grounding and air speed, and Stop and Unstop gate
 * the whole movement step.
 */
using UnityEngine;
using Assets.Scripts.Utilities;
using Utilities.CameraEffects;

/// <summary>
/// Character controller shared by AI and Player Controlled characters. Movement wise.
/// </summary>
[RequireComponent(typeof(CharacterController))]
[AddComponentMenu("GALLARIX/Player/Player Controller")]
public class PlayerController : MonoBehaviour
{
    #region Members

    public static PlayerController Instance;

    //Components of the player
    protected CharacterController controller;
    protected CameraManager cameraManager;
    protected HandManager hand;

    protected Transform direction;
    public bool keyboardMode = true;

    //Mouse control variables
    public bool cameraDollyMode;

    #region Control

    public LayerMask groundLayers;

    /// <summary>
    /// Refreshed by every grounding check with the downward ray's hit point. When the ray hits
    /// nothing, it becomes Vector3.zero.
    /// </summary>
    public Vector3 PositionOnGround;

    public bool ChainControlled;
    public Transform ChainOrigin;
    public Transform FirstChainLink;
    /// <summary>
    /// When true, the horizontal and vertical stick axes are swapped before movement is computed.
    /// </summary>
    public bool BrokenControls;
    bool InvertY;

    //Speed Controls
    public float topSpeed = 3.0f; //Speed can't go over this value. 
    public float airAcceleration = 0.2f; //influence of input control over player's velocity when airborne
    public float airDamping = 0.05f; //the damping of player's velocity when airborne

    //Jump controls
    public float jumpForce = 7.0f;
    public float gravityModifier = 2.3f;
    float jumpSpeedupDuration = 0.5f;
    float jumpSpeedupMultiplier = 1.5f;

    /// <summary>
    /// Expressed in the Forward child's frame and rotated into world space before Move. Its y
    /// carries vertical speed across frames while airborne.
    /// </summary>
    [HideInInspector]
    public Vector3 velocity = Vector3.zero; //current player velocity 
    /// <summary>
    /// Starts far in the past, so Time.time minus it exceeds every jump window at startup.
    /// Grounding, slow motion and air speedup are therefore unaffected at first.
    /// </summary>
    float lastJumpTime = -1999.0f;

    /// <summary>
    /// Set by Stop and cleared by Unstop. While true, Update skips UpdateMovement, so neither input
    /// nor gravity moves the character.
    /// </summary>
    bool lockControl = false ;
    bool pendingJump;
    /// <summary>
    /// A jump happens only when this is true. It is cleared on any frame where jump is held, so
    /// holding the button jumps once.
    /// </summary>
    bool jumpUnclicked = true;

    bool _inMotion;

    #endregion Control

    public bool PlayerControlled = true; //should the player control the character?

    /// <summary>
    /// Subtracted from the next frame's movement and then zeroed, so a caller must set it again on
    /// every frame it wants an offset.
    /// </summary>
    public Vector3 MovementOffset = Vector3.zero;
    public Vector3 LastFrameMovement = Vector3.zero;

    #region SlomoJump

    private float noSlomoJumpTime = 0.12f;
    bool allowSlomoJump = true;
    /// <summary>
    /// Doubles as a marker. UpdateMovement restores the time scale only while forcedTimeScale still
    /// equals this value, so scales set elsewhere are left alone.
    /// </summary>
    private float forcedTimescaleOnSlomoJump = 0.15f;

    /// <summary>
    /// Grounding is refused for jumpDuration plus 0.1 seconds after a jump (0.3 s by default), so
    /// take-off frames don't snap back to the floor.
    /// </summary>
    public float jumpDuration = 0.2f ;
    
    /// <summary>
    /// Accumulated while airborne and cleared on a landing that stops the falling sound. Its value
    /// picks the landing volume.
    /// </summary>
    float flightTime;

    private InstantTimeShifter _movementTimeShifter;
    private InstantTimeShifter _jumpTimeShifter;

    #endregion SlomoJump

    private bool canAlterTimescale = true;

    public bool IsGrounded;
    public float skinWidth = 0.05f;
    bool groundedPreviousFrame;

    private float speedMultiplier = 1;

    /// <summary>
    /// Vector3.zero switches the lock off. Any other point limits horizontal motion to heading
    /// straight toward it.
    /// </summary>
    public Vector3 LockMovementTowardPoint = Vector3.zero; 

    public bool JumpingEnabled = true;

    #region Drunkness

    public bool DrunkMode;

    public float DrunkLookXScale = 15;
    public float DrunkLookXFreq = 10;

    protected float DrunkRandomX;
    protected float DrunkRandomY;

    public float DrunkRandomSpeed = 1f;

    protected float DrunkVelocityY;

    public float DrunkLookYScale = 0.5f;
    public float DrunkLookYFreq = 50;
    protected float DrunkY;

    public float DrunkLookZFreq = 50;
    public float DrunkLookZScale = 0.5f;

    #endregion Drunkness

    #region Sounds

    public AudioSource FallingSoundSource ;

    private AudioSource jumpingSound ;
    private float jumpingSoundCurrentVolume;
    private float jumpingSoundTargetVolume;

    private float jumpingMaxVolume = 0.15f;
    private float jumpingFadeSpeed = 15f;

    #endregion Sounds

    #region Effects

    CameraEffectsInterpolator jumpingInterpolator;

    #endregion Effects

    protected Vector3 prevPosition = Vector3.zero;
    protected Vector3 estimatedVelocity = Vector3.zero;

    protected float timeSinceLastVelocityEstimation = 0;
    protected float velocityEstimationFrequency = 0.25f;

    Vector3 topSphere, bottomSphere;

    #endregion Members

    #region API

    // Use this for initialization
    void Awake()
    {
        Instance = this;
        controller = GetComponent<CharacterController>();
        cameraManager = GetComponent<CameraManager>();
        hand = GetComponent<HandManager>();

        // Overrides the inspector default, so stick input is ignored until other code sets
        // PlayerControlled back to true.
        PlayerControlled = false ;

        // UpdateMovement rotates velocity by this transform, so a child named Forward must exist.
        direction = transform.FindChild("Forward");
        if (direction == null) Debug.LogWarning("Forward direction not found under the Player Controller!"); ;

        //initialize motion time shifters
        _movementTimeShifter = TimeControl.GetNewAsymmetricSmoothLinearInstantTimeShifter(0.025f, 0.5f);
        // Further down in UpdateMovement, the movement shifter is fed the walking speed and the
        // jump shifter the airborne state.
        _jumpTimeShifter = TimeControl.GetNewAsymmetricSmoothLinearInstantTimeShifter(0.5f, 0.9f);

        PositionOnGround = transform.position;

        InvertY = (bool)SaveManager.Instance.GetValue("invertMouse", false);


        //prepare jumping sound
        jumpingSound = AudioManager.Instance.PlayClip(AudioManager.AudioClips["JumpingLoop"], null, jumpingSoundCurrentVolume, AudioManager.Instance.mixerSfxEnvironment, 128, false, true, true);
        jumpingSound.pitch = 0.25f;
    }

    public Vector3 GetEstimatedVelocity()
    {
        return estimatedVelocity;
    }

    // Use this for initialization
    void Start()
    {
        prevPosition = transform.position;
    }

    void Update()
    {
        // While WydmuszkaMode is set, grounding, movement and velocity estimation all stop for the
        // frame.
        if (PlayerActions.CURRENT.WydmuszkaMode)
        {
            //do nothing, if this is set to true
            return;
        }

        // Grounding runs first so UpdateMovement sees this frame's state and groundedPreviousFrame
        // can reveal a landing.
        UpdateGrounding();
        if (!lockControl)
            UpdateMovement();

        // A zero deltaTime would divide by zero in the estimate, so paused frames skip it
        // entirely.
        if (Time.deltaTime != 0)
        {
            timeSinceLastVelocityEstimation += Time.deltaTime;
            if (timeSinceLastVelocityEstimation >= velocityEstimationFrequency)
            {
                // Uses only the last frame's displacement, taken once the timer passes 0.25 s.
                // Moving 0.05 in a 0.016 s frame gives about 3.1 units per second.
                estimatedVelocity = (transform.position - prevPosition) / Time.deltaTime;
                timeSinceLastVelocityEstimation = 0;
            }
            prevPosition = transform.position;
        }
    }

    private void UpdateGrounding()
    {
        groundedPreviousFrame = IsGrounded;

        bool grounded = isRaycastGrounded();
        IsGrounded = grounded;
    }

    void UpdateMovement()
    {
        //compensate for time scaled by jumping behaviour
        float timeMultiplierScaled = 0.2f;
        // With POWER on, tm becomes 5, so grounded speed is multiplied by five while the time
        // shifters get a fifth of the speed. topSpeed 3 then gives 15 units per second.
        if (GameplayModifiers.CURRENT.POWER == false) timeMultiplierScaled = 1.0f;
        float tm = 1.0f / timeMultiplierScaled;

        //jumping effect:
        if (jumpingInterpolator == null)
        {
            // The interpolator is only fetched on the first frame; playing and stopping it starts
            // on the next one.
            jumpingInterpolator = CameraEffectsManager.Instance["Jumping"];
        }
        else
        {
            if (IsGrounded == false && jumpingInterpolator.State != InterpolatorState.Playing)
            {
                jumpingInterpolator.Play();
            }
            else if (IsGrounded == true && jumpingInterpolator.State == InterpolatorState.Playing)
            {
                jumpingInterpolator.Stop();
            }
        }

        if (IsGrounded && !groundedPreviousFrame)
        {
            CameraEffectsManager.Instance["LandingPunch"].Play();

            if (FallingSoundSource != null && FallingSoundSource.isPlaying)
            {
                FallingSoundSource.Stop();

                float volume = 0.0f;

                // Flights of 0.5 s or more land at volume 0.7 with an extra shatter sound. Flights
                // of 0.2 to 0.5 s use the flight time itself (0.3 s gives 0.3), and shorter ones
                // use 0.01.
                if (flightTime >= 0.5f)
                {
                    volume = 0.7f;

                    //play thud sound
                    AudioManager.Instance.FadeoutAndDestroy
                    (AudioManager.Instance.PlayClip(AudioManager.AudioClips["Sounds/shatterable_shatter"], null, 0.5f, AudioManager.Instance.mixerSfxEnvironment).gameObject, 0.5f);
                }
                else if (flightTime >= 0.2f && flightTime < 0.5f)
                {
                    volume = Mathf.Clamp(flightTime, 0.01f, 0.5f);
                }
                else
                {
                    volume = 0.01f;
                }

                // Landing sounds are skipped while an AppAsciiGame instance exists; the jump sound
                // follows the same rule.
                if (AppAsciiGame.Instance == null)
                    AudioManager.Instance.PlayClip(AudioManager.AudioClips["LandingPunch"], null, volume, AudioManager.Instance.mixerSfxEnvironment).gameObject.AddComponent<RandomizePitchOnStart>();

                flightTime = 0;
            }
        }

        // Calculate walking movement

        float h = 0.0f;
        float v = 0.0f;

        // should work both with joystick and with keyboard
        for (int i = 0; i < InControl.InputManager.Devices.Count; i++)
        {
            InControl.InputDevice device = InControl.InputManager.Devices[i];
            // Axes from all devices are summed. Non-keyboard sticks are squared with their sign
            // kept, so a half push of 0.5 becomes 0.25 while full deflection stays 1.
            h += (device.Name == "Keyboard/Mouse" ? device.LeftStickX : Mathf.Pow(Mathf.Abs(device.LeftStickX), 2) * Mathf.Sign(device.LeftStickX));
            v += (device.Name == "Keyboard/Mouse") ? device.LeftStickY : Mathf.Pow(Mathf.Abs(device.LeftStickY), 2) * Mathf.Sign(device.LeftStickY);
        }

        if (BrokenControls)
        {
            float temp = v;
            v = h;
            h = temp;
        }

        // Only the stick axes are zeroed; the jump input below is read regardless.
        if (!PlayerControlled)
        {
            h = 0;
            v = 0;
        }

        float my = velocity.y;
        float speedFactor = new Vector2(h, v).magnitude;
        if (speedFactor > 0.1f) TutorialManager.CURRENT.SetPlayerKnowledge("walking", true);
        // A magnitude is never negative, so this keeps speedFactor between 0 and 1 when several
        // devices push at once.
        speedFactor = Mathf.Clamp(speedFactor, -1, 1);

        if (cameraDollyMode == true)
        {
            // Slow player movement down when camera dollying (used when player moves the camera with their mouse)
            speedFactor /= 2;
        }

        // Jump counts as held on Button1 or a left trigger above 0.5, unless player actions are
        // blocked.
        bool jump = (InControl.InputManager.ActiveDevice.Button1.IsPressed || InControl.InputManager.ActiveDevice.LeftTrigger > 0.5f) && !PlayerActions.CURRENT.BlockPlayerActions;

        // jumpUnclicked is re-armed only when both inputs are released and actions aren't blocked.
        if (!InControl.InputManager.ActiveDevice.Button1.IsPressed && !(InControl.InputManager.ActiveDevice.LeftTrigger > 0.5f) && !PlayerActions.CURRENT.BlockPlayerActions)
        {
            jumpUnclicked = true;
        }

        float timeFromLastJump = Time.time - lastJumpTime;

        // Slow motion needs the character airborne, jump held, more than 0.12 s since the last
        // jump, and allowSlomoJump true. That flag is set to true again on every grounded frame.
        if (IsGrounded == false && jump == true && timeFromLastJump > noSlomoJumpTime && allowSlomoJump == true)
        {
            // -1 is treated here as no forced scale, so a scale already forced elsewhere is left
            // in place.
            if (TimeControl.forcedTimeScale == -1.0f && GameplayModifiers.CURRENT.noSlomoJump == false)
            {
                TimeControl.forcedTimeScale = forcedTimescaleOnSlomoJump;


                jumpingSoundTargetVolume = jumpingMaxVolume;
            }

            _movementTimeShifter.Reset(0.0f);
        }
        else if (TimeControl.forcedTimeScale == forcedTimescaleOnSlomoJump)
        {
            TimeControl.forcedTimeScale = -1.0f;
            jumpingSoundTargetVolume = 0;
        }

        if (canAlterTimescale == true)
        {
            _movementTimeShifter.CurrentTimeModifier = speedFactor * timeMultiplierScaled;
            // The jump shifter gets 0 on the ground and 0.75 times the scale factor in the air.
            _jumpTimeShifter.CurrentTimeModifier = IsGrounded ? 1.0f * 0.0f : 0.75f * timeMultiplierScaled;
        }

        // Calculate vertical and horizontal velocities

        if (IsGrounded == true)
        {
            allowSlomoJump = true;

            if (!DrunkMode)
            {
                // Grounded velocity is replaced outright each frame, with y reset to 0.
                // Normalizing means any nonzero stick gives full speed and diagonals aren't
                // faster. topSpeed 3 with FasterMovement gives 3.3.
                velocity = new Vector3(h, 0, v).normalized * topSpeed * (GameplayModifiers.CURRENT.FasterMovement == true ? 1.1f : 1f) * speedMultiplier * tm;
            }
            else
            {
                float maxSpeed = topSpeed * (GameplayModifiers.CURRENT.FasterMovement == true ? 1.1f : 1f) * speedMultiplier * tm;

                // Drunk mode keeps momentum instead. The old velocity shrinks by maxSpeed times
                // half the frame time and stops below 0.1. It then gains a full-speed push and is
                // capped at maxSpeed, so turns blend over several frames.
                velocity += (-velocity * maxSpeed * 0.5f * Time.deltaTime);

                if (velocity.magnitude < 0.1f)
                {
                    velocity = Vector3.zero;
                }

                velocity += (new Vector3(h, 0, v).normalized * maxSpeed);

                if (velocity.magnitude > maxSpeed)
                {
                    velocity = velocity.normalized * maxSpeed;
                }

                _movementTimeShifter.CurrentTimeModifier = velocity.magnitude*timeMultiplierScaled;

                float speedFraction = velocity.magnitude / maxSpeed;

                // A random walk that moves up or down by DrunkRandomSpeed times the frame time
                // each frame, clamped to 0..1. DrunkRandomX scales both camera sways below.
                DrunkRandomX += (UnityEngine.Random.Range(-1f,1f) > 0.0f ?1.0f:-1.0f) * DrunkRandomSpeed * Time.deltaTime;
 
                DrunkRandomX = Mathf.Clamp(DrunkRandomX,0,1.0f);

                CameraLook.CameraLookY.rotationY += -velocity.magnitude * DrunkLookYScale * Time.deltaTime * Mathf.Sin(Time.realtimeSinceStartup * DrunkLookYFreq) * DrunkRandomX;

                DrunkRandomY += (UnityEngine.Random.Range(-1f, 1f) > 0.0f ? 1.0f : -1.0f) * DrunkRandomSpeed * Time.deltaTime;

                DrunkRandomY = Mathf.Clamp(DrunkRandomY, 0, 1.0f);

                CameraLook.CameraLookX.transform.Rotate(0,-velocity.magnitude * DrunkLookXScale * Time.deltaTime * Mathf.Cos(Time.realtimeSinceStartup * DrunkLookXFreq)* DrunkRandomX ,0);
            }

            if (jump == true)
            {
                bool JumpPressed = jumpUnclicked;
                if (JumpPressed == true)
                {
                    jumpUnclicked = false;
                    lastJumpTime = Time.time;
                    // With default values this adds 7 * 2.3 * 0.4 = 6.44 to a y that was just
                    // zeroed, giving the take-off speed.
                    velocity.y += jumpForce * gravityModifier * 0.4f;

                    TutorialManager.CURRENT.SetPlayerKnowledge("JUMP", true);

                    if (AppAsciiGame.Instance == null)
                        AudioManager.Instance.PlayClip(AudioManager.AudioClips["JumpingPunch"], null, 1.0f, AudioManager.Instance.mixerSfxEnvironment, 128, false);
                }
            }
        }
        else //airborne
        {
            Vector3 prevVelocity = velocity;

            // In the air, the stick target uses topSpeed with the 1.5 speedup during the first 0.5
            // s after a jump. POWER's tm and speedMultiplier don't apply here.
            velocity = new Vector3(h, 0, v).normalized * topSpeed * GetJumpSpeedMultiplier();

            velocity.y = my;

            float damping = 0.05f;
            prevVelocity *= 0.99f;

            // New velocity is 5% of the target plus 95% of the previous velocity shrunk by 0.99,
            // plus airAcceleration in the input direction. From 3 forward with target 4.5, that is
            // 0.225 + 2.8215 + 0.2, about 3.25. The y part is blended too and ends near 0.99 of
            // its old value.
            velocity *= (damping);              //damp current velocity
            velocity += prevVelocity * (1 - damping);    //blend in with previous velocity

            velocity += new Vector3(h, 0, v).normalized * airAcceleration;           //add acceleration from control

        }

        if (jump == true)
        {
            // Cleared on any held frame, airborne ones included, so a jump held through landing
            // doesn't fire again until released.
            jumpUnclicked = false;
        }

        
        // Apply gravity

        if (IsGrounded == false)
        {
            flightTime += Time.deltaTime;
            // With gravity -9.81 and modifier 2.3, vertical speed drops by about 22.6 units per
            // second.
            velocity.y += Physics.gravity.y * gravityModifier * Time.deltaTime;

            //play falling sound
            float v0 = 0;
            float v1 = -70;

            float t0 = 0;
            float t1 = 0.05f;

            if (FallingSoundSource != null && !FallingSoundSource.isPlaying)
            {
                FallingSoundSource.loop = true;
                FallingSoundSource.outputAudioMixerGroup = AudioManager.Instance.mixerSfxEnvironment;
                FallingSoundSource.Play();
            }
            else if (FallingSoundSource != null && FallingSoundSource.isPlaying)
            {
                //See Reference - https://math.stackexchange.com/questions/377169/calculating-a-value-from-a-range-to-another-range

                float t = (((velocity.y - v0) * (t1 - t0)) / (v1 - v0)) + t0;

                FallingSoundSource.volume = Mathf.Clamp(t, 0, 1.0f);
            }
        }
        //apply directed movement
        var delta = direction.rotation * velocity  * Time.deltaTime;

        if (ChainControlled == true)
        {

            if (FirstChainLink != null)
            {
                // Points from the first chain link to the character. velocityForward is the
                // delta's signed share along that line.
                Vector3 localChainOrigin = transform.position - FirstChainLink.position;

                float angle = Vector3.Angle(localChainOrigin, delta);

                Vector3 velocityForward = localChainOrigin.normalized * Vector3.Dot(localChainOrigin.normalized, delta);

                // True when this step would carry the character farther from the link. Only then
                // is the outward share removed, scaled by ChainForceMeter.Distance. Its vertical
                // part is cut to an eighth in the air and dropped on the ground.
                if ((transform.position + velocityForward - FirstChainLink.position).magnitude > localChainOrigin.magnitude)
                {
                    //apply points resistance force!

                    if (IsGrounded == false)
                    {
                        velocityForward.y /= 8.0f;
                    }
                    else
                    {
                        velocityForward.y = 0;
                    }

                    delta -= velocityForward * ChainForceMeter.Distance * 1.0f;
                }
            }
        }

        if (LockMovementTowardPoint != Vector3.zero)
        {
            Vector3 localChainOrigin = transform.position - LockMovementTowardPoint;

            Vector3 velocityForward = localChainOrigin.normalized * Vector3.Dot(localChainOrigin.normalized, delta);

            float angle = Vector3.Angle(localChainOrigin, delta);

            Debug.DrawRay(transform.position, delta*10, Color.red);
            Debug.DrawRay(transform.position, velocityForward*10, Color.blue);

            float y = delta.y;

            // Above 90 degrees, the delta points toward the locked point, and only its share along
            // that line is kept. Otherwise the motion is cancelled. The original vertical part is
            // restored either way.
            if (angle > 90)
            {
                delta = velocityForward;
            }
            else
            {
                delta = Vector3.zero;
            }

            delta.y = y;


        }

        delta -= this.MovementOffset;

        controller.Move(delta);

        LastFrameMovement = delta;

        MovementOffset = Vector3.zero;

        //apply motion effects
        if (_inMotion)
        {
            // The separate enter (0.11) and exit (0.09) thresholds keep the motion state from
            // flipping on small stick jitter.
            if (speedFactor < 0.09f) ExitMotionEffects();
        }
        else
        {
            if (speedFactor > 0.11f) EnterMotionEffects();
        }

        // A second check after Move. Its result is discarded, but it may snap the character down
        // and it refreshes PositionOnGround.
        isRaycastGrounded();


        // Eases toward the target at 15 per second of unscaled time, so slow motion doesn't slow
        // the fade. From 0 toward 0.15 with a 0.016 s frame, it rises by 0.036.
        jumpingSoundCurrentVolume += (jumpingSoundTargetVolume - jumpingSoundCurrentVolume) * Time.unscaledDeltaTime * jumpingFadeSpeed;

        //fade sound IN
        if (jumpingSound != null)
        {
            // Below 0.1 the loop is muted, so only the upper part of its 0.15 range is heard.
            if (jumpingSoundCurrentVolume < 0.1f)
            {
                jumpingSound.volume = 0;
            }
            else
            {
                jumpingSound.volume = jumpingSoundCurrentVolume;
            }
        }
    }

    float GetJumpSpeedMultiplier()
    {
        if (Time.time - lastJumpTime < jumpSpeedupDuration)
        {
            return jumpSpeedupMultiplier;
        }

        return 1.0f;
    }

    public void BreakSlomoJump()
    {
        if (IsGrounded == false)
        {
            _movementTimeShifter.Reset(0.0f);
        }

        // Blocks slow motion until the next grounded frame. The time scale itself is lifted by
        // UpdateMovement's else branch on the next frame, since the slow-motion condition no
        // longer holds.
        allowSlomoJump = false;

        jumpingSoundTargetVolume = 0;
    }


    bool isRaycastGrounded()
    {
        RaycastHit hit, hit2;
        // Stays 1999 when the sphere cast misses, which lies far outside the threshold and reads
        // as not grounded.
        float distanceFromSphereGround = 1999;

        Vector3 charControllerBottom = transform.position;
        // The ray starts height plus half of center.y below the transform; snapControllerToGround
        // uses the same offsets.
        charControllerBottom.y -= (controller.center.y / 2);

        Vector3 rayOrigin = charControllerBottom;
        rayOrigin.y -= controller.height;

        //also raycast 
        Vector3 sphereChecker = rayOrigin;
        sphereChecker.y -= skinWidth / 2;

        topSphere = charControllerBottom - new Vector3(0, controller.radius, 0);
        bottomSphere = rayOrigin + new Vector3(0, controller.radius, 0);

        bool didHit = Physics.Raycast(rayOrigin, -Vector3.up, out hit, 3000.0f, groundLayers);
        if (Physics.SphereCast(bottomSphere, controller.radius, -Vector3.up, out hit2, 3000.0f, groundLayers))
        {
            distanceFromSphereGround = hit2.distance;
        }


        float raycastThreshold = 0.3f;

        PositionOnGround = hit.point;

        // For 0.3 s after a jump the threshold is 0, so the final test can't pass and no snap
        // happens.
        if(Time.time - lastJumpTime <= jumpDuration + 0.1f)
        {
            raycastThreshold = 0 ;
        }
        else if (hit.distance < raycastThreshold)
        {
            if (didHit)
            {
                snapControllerToGround(hit.point);
            }
        }



        //if hit, then confirm:

        float dist = 0;

        // Distances are never negative, so this is true when the sphere cast hits within 0.3: a
        // distance of 0.2 is grounded, 0.35 is not.
        return distanceFromSphereGround > dist - raycastThreshold && distanceFromSphereGround < dist + raycastThreshold;
    }

    private void snapControllerToGround(Vector3 positionOnGround)
    {
        // Leaves the ray origin 0.11 above the hit point, inside the 0.3 threshold, so the next
        // check stays grounded.
        transform.position = positionOnGround + new Vector3(0, 0.11f + controller.height + (controller.center.y / 2), 0);
    }


    void OnDrawGizmos()
    {
    }

    public void Stop()
    {
        controller.Move(Vector3.zero);
        velocity = Vector3.zero;
        lockControl = true ;
    }

    public void Unstop()
    {
        lockControl = false;
    }

    public void ResetVelocity()
    {
        controller.Move(Vector3.zero);
        velocity = Vector3.zero;
    }

    #region Misc.

    private void EnterMotionEffects()
    {
        _inMotion = true;
    }

    private void ExitMotionEffects()
    {
        _inMotion = false;
    }

    /// <summary>
    /// Multiplies grounded speed only; airborne velocity ignores it.
    /// </summary>
    public void SetSpeedMultiplier(float v)
    {
        speedMultiplier = v;
    }

    #endregion Misc.

    #endregion API
}
