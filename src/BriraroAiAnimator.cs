/*
 * Drives one AI character's Mecanim animator and FinalIK rig from the state of its
 * BriraroAiController (mind). Start subscribes to the controller's pickup, drop, stun, grab and
 * kill events, and those handlers attach weapons to sockets, set animator parameters and start
 * timed blends. Update turns weapon alertness, the melee tweens, the grab weight and the stun
 * effect into animator layer weights. LateUpdate runs after the animator has posed the skeleton
 * and applies the aim spine twist, look-at, grab, weapon-socket and melee-weapon IK in a fixed
 * order. Kill tears down the IK, turns the limbs into a ragdoll and sets a flag so the next Update
 * removes this component.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using RootMotion.FinalIK;
using UnityEngine;
using Utilities;
using Random = UnityEngine.Random;

public class BriraroAiAnimator : MonoBehaviour
{
    public enum LODLevel
    {
        High,
        Medium,
        Low
    }

    /// <summary>
    /// The numeric values are passed as animator layer indices to SetLayerWeight, so the order here
    /// has to match the layer order in the animator controller (Base is 0, Gunfight is 1, Effects
    /// is 5, MeleeWeapon is 6).
    /// </summary>
    public enum MechanimLayers
    {
        Base,
        Gunfight,
        GunfightPistol,
        Shooting,
        Melee,
        Effects,
        MeleeWeapon,
        FullBodyOverride,
    }

    /// <summary>
    /// Change per second applied to aimingBlend in LateUpdate, so a full blend from 0 to 1 takes
    /// one second of continuous aiming.
    /// </summary>
    private const float aimingBlendSpeed = 1.0f;

    /// <summary>
    /// Raised from LateUpdate on every frame in which the grabbing right hand is within 0.1 units
    /// of the gun being picked up, so it can fire on several frames in a row.
    /// </summary>
    public BriraroAiController.AnimationEventDelegate OnWeaponPickedEvent;

    [Header("General")] public BriraroAiController mind;
    public Animator animator;
    public LODLevel CurrentLOD;
    public BriraroAiPoser Poser;

    [Header("IK")] public FullBodyBipedIK IKSolverX;
    public GrounderFBBIK IKGrounder;

    [Header("Body")] public Transform RightHand;
    public Transform Spine;
    public Transform Head;

    [Header("LookAt")] public Transform LookAt;

    public BriraroAiLookAtController LookAtIK;

    [Header("Weapon")]
    public List<WeaponSocket> WeaponSockets = new List<WeaponSocket>();

    /// <summary>
    /// Socket that holds the current gun. After a drop it stays set until the socket reports that
    /// its IK has been deactivated, so LateUpdate keeps driving it while it fades out.
    /// </summary>
    WeaponSocket currentWeaponSocket;
    BriraroAiWeapon weapon;
    Transform leftHandMarker;

    float gunIKWeight = 0;

    [Header("Melee Weapon")]
    public Transform MeleeWeaponSocket;
    public IK meleeWeaponIK;

    [ShowInDebug] public float meleeLayerWeight = 0;
    [ShowInDebug] public float meleeWeaponLayerWeight = 0;

    float meleeIKWeight = 0;

    [Header("Weapon Picking")]

    public Transform RightHandGrab;
    /// <summary>
    /// Detached from the hierarchy in Start and updated each frame with the grab target's pose, so
    /// the hand still has a stored point to blend away from after the grab target is cleared.
    /// Because it is no longer a child of this object, OnDestroy destroys it explicitly.
    /// </summary>
    public Transform RightHandGrabOld;

    float grabIKWeight = 0;

    [Header("Debug")]

    public Transform DebugControllerDirection;
    public Transform DebugBodyDirection;
    public Transform DebugMovementDirection;
    public Transform DebugAimingDirection;

    Vector3 smoothAgentVelocity = Vector3.zero;

    Vector3 smoothGunForward = Vector3.zero;

    /// <summary>
    /// The current weight moves toward the target at a rate of 12 per second. With a 1/60 s frame
    /// that is a fifth of the remaining gap per frame, so stuns fade the Effects layer in and out
    /// instead of snapping it.
    /// </summary>
    float effectLayerWeightNow = 0;
    float effectLayerWeightTarget = 0;

    bool useGunfighPistolLayer;

    Vector3 desiredView;
    Vector3 desiredRotation;
    Vector3 desiredAimTarget;

    Vector3 oldView;
    Vector3 oldRotation;
    Vector3 oldAimTarget;
    Vector3 currentAimTarget;

    float oldSpeed;
    float desiredSpeed;

    float lastAngularSpeed;

    bool animAimIKWeight;
    float animAimIKWeightElapsedTime;

    float aimBodyAngle = 0f;

    float gunFightLayerWeight;

    float grabIKWeightOld;
    float grabIKWeightDesired;
    float grabTimeElapsed;
    /// <summary>
    /// Seconds for grabIKWeight to go from its starting value to the desired value. Releasing from
    /// 1 gives 0.5 after 0.1 s.
    /// </summary>
    float grabLength = 0.2f;

    float weaponRotationElapsedTime;
    bool weaponRotationAnim;
    public float weaponRotationTime = 1.0f;
    [ShowInDebug] public Quaternion weaponBaseRotation = Quaternion.identity;
    [ShowInDebug] public Vector3 weaponBasePosition = Vector3.zero;

    /// <summary>
    /// Multiplied by five in ForceAimTarget, giving 0.05.
    /// </summary>
    float updateDirectionFrequency = 0.01f;
    float updateDirectionTimer = float.MinValue;
    float animAimIKWeightTotalTime = 0.25f;

    bool targetOutOfCone;

    float aimingBlend;

    float prevBodyRotation = 0f;

    [Header("Gunfight")]
    public AnimationCurveEx GunfightLayerBlend = new AnimationCurveEx();
    /// <summary>
    /// Maps the gunfight layer weight to the weapon socket's aim IK weight in LateUpdate.
    /// </summary>
    public AnimationCurve GunfightLayerToAimIK = new AnimationCurve();

    public float GunFightLayerWeight
    {
        get { return gunFightLayerWeight; }
    }

    protected Vector2 currentDirection = Vector2.zero;

    /// <summary>
    /// Reads and writes the animator's "Guard" bool. Without an animator, the getter returns false
    /// and the setter does nothing.
    /// </summary>
    public bool Guard
    {
        get
        {
            if (animator != null)
                return animator.GetBool("Guard");
            else
                return false;
        }
        set
        {
            if (animator != null)
                animator.SetBool("Guard", value);
        }
    }

    public float directionInterpolationSpeed = 0.1f;
    public float speedInterpolationSpeed = 0.1f;
    public AnimationCurve DirectionInterpolationCurve = new AnimationCurve();

    protected float currentSpeed;

    protected int directionBufferIndex;
    protected int directionBufferLength;
    /// <summary>
    /// Three-sample window used by GetCachedDirection. directionBufferLength counts the filled
    /// slots and stops at 3.
    /// </summary>
    protected Vector2[] directionBuffer = new Vector2[3];

    /// <summary>
    /// Set by Kill. Once it is true, the next Update disables the animator, destroys the IK
    /// components and removes this component.
    /// </summary>
    private bool toKill = false;

    public AnimationCurve WalkSpeedToAnimSpeed = new AnimationCurve();
    public AnimationCurve RunSpeedToAnimSpeed = new AnimationCurve();

    public AnimationCurve ShootAimIKWeight = new AnimationCurve();

    private bool turnRight;
    private bool turnLeft;

    /// <summary>
    /// Holds a permuted list of variant numbers for one float animator parameter and hands them out
    /// in a repeating cycle. A one-shot override can replace the next value.
    /// </summary>
    public class AnimationVariants
    {
        int[] variants;
        int currentVariantIndex;
        int nextVariantOverride = 0;
        bool overrideNextVariant = false;

        /// <summary>
        /// Starts with the identity order 0 to amount-1, so before Randomize the variants are
        /// handed out as 0, 1, 2, …
        /// </summary>
        public AnimationVariants(string animatorParameter, int amount)
        {
            variants = new int[amount];
            for (int i = 0; i < variants.Length; i++)
            {
                variants[i] = i;
            }

            currentVariantIndex = 0;

            ParameterName = animatorParameter;
        }

        public string ParameterName { get; private set; }

        /// <summary>
        /// Copies slot by slot up to the shorter of the two arrays. Copying the 4 idle variants
        /// into the 7 pistol-aim slots replaces slots 0 to 3 with the idle order and leaves slots 4
        /// to 6 at 4, 5 and 6.
        /// </summary>
        public void Copy(AnimationVariants animationVariants)
        {
            for (int i = 0; i < variants.Length && i < animationVariants.variants.Length; i++)
            {
                variants[i] = animationVariants.variants[i];
            }
        }

        /// <summary>
        /// Each pass draws an index from the list of values not yet placed and moves that value
        /// into the next slot, so the array stays a permutation of its previous contents.
        /// </summary>
        public void Randomize()
        {
            // Reseeds Unity's global random generator from the hash of the loaded level name
            // before shuffling. This also changes the sequence that any later Random call sees.
            Random.seed = Application.loadedLevelName.GetHashCode();

            List<int> variantList = variants.ToList<int>();

            for (int i = 0; i < variants.Length; i++)
            {
                int randomIndex = Random.Range(0, variantList.Count() - 1);

                variants[i] = variantList[randomIndex];
                variantList.RemoveAt(randomIndex);
            }
        }

        /// <summary>
        /// A pending override is used once and does not advance the cycle. Otherwise the current
        /// slot is written and the index wraps with a modulo: with 4 variants the slots go 0, 1, 2,
        /// 3, 0, and so on.
        /// </summary>
        public void SetNextVariant(Animator animator)
        {
            if (overrideNextVariant)
            {
                animator.SetFloat(ParameterName, nextVariantOverride);
                overrideNextVariant = false;
            }
            else
            {
                animator.SetFloat(ParameterName, variants[currentVariantIndex]);

                currentVariantIndex++;
                currentVariantIndex %= variants.Length;
            }
        }

        public void SetNextVariantAs(int variant)
        {
            overrideNextVariant = true;
            nextVariantOverride = variant;
        }
    }

    /// <summary>
    /// These are static, so every character shares one cycle per parameter, and each Start advances
    /// it. Successive characters therefore get successive variants instead of the same one.
    /// </summary>
    private static AnimationVariants IdleVariants = new AnimationVariants("Idle", 4);
    private static AnimationVariants PistolAimVariants = new AnimationVariants("PistolAim", 7);
    private static AnimationVariants PunchVariants = new AnimationVariants("MeleeAttack", 4);
    private static AnimationVariants StunVariants = new AnimationVariants("StunVariant", 3);
    private static AnimationVariants GuardVariants = new AnimationVariants("GuardVariant", 2);

    public int OverrideIdlePose { get; set; }
    public int OverridePistolAimPose { get; set; }
    public int OverridePunchAnim { get; set; }

    /// <summary>
    /// Reshuffles the shared cycles. Pistol aim copies the idle order, so a character's idle and
    /// pistol-aim variant numbers line up for the first four slots.
    /// </summary>
    public static void Init()
    {
        IdleVariants.Randomize();
        PistolAimVariants.Copy(IdleVariants);

        PunchVariants.Randomize();
        StunVariants.Randomize();
        GuardVariants.Randomize();
    }

    private void Awake()
    {
        // -1 means no override. Any value set between Awake and Start replaces the idle and
        // pistol-aim variant that Start would otherwise take from the shared cycle.
        OverrideIdlePose = -1;
        OverridePistolAimPose = -1;
    }
    
    public void SetNextPunchAnim()
    {
        PunchVariants.SetNextVariant(animator);
    }

    public void SetNextStunAnim()
    {
        StunVariants.SetNextVariant(animator);
    }

    /// <summary>
    /// The grab reference starts as this object's own transform, so onGrab ignores a grab request
    /// that targets this object. The look-at target and the animation script's controller are wired
    /// here, before any event can arrive.
    /// </summary>
    void Start()
    {
        mind.OnPickupWeapon += OnPickupWeapon;
        mind.OnKill += onKill;
        mind.OnStun += onStun;
        mind.OnStunEnd += onStunEnd;
        mind.OnGrab += onGrab;
        mind.OnGrabEnd += onGrabEnd;
        mind.OnDropWeapon += onDropWeapon;

        RightHandGrab = transform;

        RightHandGrabOld.SetParent(null);

        mind._lookAtTarget = LookAt;

        MeleeWeaponDamage = false;

        animator.GetBehaviour<BriraroAiAnimationsScript>().Controller = mind;

        if (OverrideIdlePose == -1)
        {
            IdleVariants.SetNextVariant(animator);
            PistolAimVariants.SetNextVariant(animator);
        }
        else
        {
            // An idle override is written to both the idle and the pistol-aim parameters, and
            // neither shared cycle advances.
            animator.SetFloat(IdleVariants.ParameterName, OverrideIdlePose);
            animator.SetFloat(PistolAimVariants.ParameterName, OverrideIdlePose);
        }

        PunchVariants.SetNextVariant(animator);
        GuardVariants.SetNextVariant(animator);
        StunVariants.SetNextVariant(animator);
    }

    /// <summary>
    /// Unhooks the handlers from the controller, which may outlive this component. It also destroys
    /// the detached grab helper and the poser, which are not destroyed along with this component.
    /// </summary>
    void OnDestroy()
    {
        if (mind != null)
        {
            mind.OnPickupWeapon -= OnPickupWeapon;
            mind.OnKill -= onKill;
            mind.OnStun -= onStun;
            mind.OnStunEnd -= onStunEnd;
            mind.OnGrab -= onGrab;
            mind.OnGrabEnd -= onGrabEnd;
            mind.OnDropWeapon -= onDropWeapon;
        }

        OnWeaponPickedEvent = null;

        if (RightHandGrabOld != null && RightHandGrabOld.gameObject != null)
            Destroy(RightHandGrabOld.gameObject);

        if (Poser != null)
            Destroy(Poser);
    }

    /// <summary>
    /// The socket is kept until its IK has faded. The callback clears it later, so LateUpdate can
    /// keep updating the socket IK until then.
    /// </summary>
    void onDropWeapon(GameObject droppedWeapon)
    {
        weapon = null;
        leftHandMarker = null;

        if (currentWeaponSocket != null)
        {
            currentWeaponSocket.OnDropWeapon(droppedWeapon);

            currentWeaponSocket.OnDeactiveIK = () =>
            {
                currentWeaponSocket = null;
            };
        }
    }

    /// <summary>
    /// The cached weapon is taken from the controller before the null check, so a null argument
    /// still refreshes it. Each branch switches the melee and melee-weapon layer tweens to match
    /// the weapon kind.
    /// </summary>
    public void OnPickupWeapon(BriraroAiWeapon wpn)
    {
        weapon = mind.weapon;

        if (wpn == null)
            return;

        // Body melee: the weapon object sits at the melee socket with zero offset, and the
        // melee-weapon IK object is turned off.
        if (wpn is MeleeBriraroAiWeapon) // melee body attack
        {
            leftHandMarker = null;

            EnterMelee();
            ExitMeleeWeapon();

            wpn.transform.SetParent(MeleeWeaponSocket);
            wpn.transform.localPosition = Vector3.zero;
            wpn.transform.localRotation = Quaternion.identity;

            meleeWeaponIK.gameObject.SetActive(false);
        }
        else if (wpn is KatanaBriraroAiWeapon)
        {
            // The weapon variable declared in this branch hides the field. StartWeaponRotationAnim
            // still reads the field, which was set from mind.weapon above.
            leftHandMarker = null;

            ExitMelee();
            EnterMeleeWeapon();

            KatanaBriraroAiWeapon weapon = (KatanaBriraroAiWeapon)wpn;

            leftHandMarker = weapon.LeftHandGrip;

            animator.SetFloat("OneHandedWeapon", weapon.IsOneHanded ? 1 : 0);

            meleeWeaponIK.gameObject.SetActive(true);

            StartWeaponRotationAnim();

            // MeleeWeaponBriraroAiWeapon maps to 0 and any other katana-type weapon maps to 1.
            animator.SetFloat("MeleeWeaponType", wpn is MeleeWeaponBriraroAiWeapon ? 0 : 1);
        }
        else
        {
            meleeWeaponIK.gameObject.SetActive(false);
            leftHandMarker = null;

            // The left-hand marker is looked up by child name on the field weapon. It feeds both
            // the socket's left-hand IK and the melee-weapon IK in LateUpdate.
            leftHandMarker = weapon.transform.FindChildRecursive("LeftHandHandle");

            WeaponType wpnType = WeaponSocket.CheckWeaponType(wpn);

            // A weapon type other than these three leaves the "Weapon" parameter and the
            // pistol-layer flag as they were.
            switch (wpnType)
            {
                case WeaponType.Pistol:
                    animator.SetFloat("Weapon", 0);
                    useGunfighPistolLayer = true;
                    break;
                case WeaponType.Machinegun:
                    animator.SetFloat("Weapon", 1);
                    useGunfighPistolLayer = false;
                    break;
                case WeaponType.Shotgun:
                    animator.SetFloat("Weapon", 2);
                    useGunfighPistolLayer = false;
                    break;
            }

            ExitMelee();
            ExitMeleeWeapon();

            WeaponSocket newSocket = GetWeaponSocket(wpnType);

            newSocket.AttachWeapon(wpn, leftHandMarker);

            currentWeaponSocket = newSocket;

            StartWeaponRotationAnim();
        }
    }

    /// <summary>
    /// Returns the first socket in list order whose type matches, or null if none matches.
    /// </summary>
    public WeaponSocket GetWeaponSocket(WeaponType weaponType)
    {
        WeaponSocket socket = null;

        for (int i = 0; i < WeaponSockets.Count; i++)
        {
            WeaponSocket ws = WeaponSockets[i];

            if (ws.WeaponType == weaponType)
            {
                socket = ws;
                break;
            }
        }

        return socket;
    }

    public bool MeleeWeaponDamage { get; private set; }

    private void onKill()
    {
        Kill(5.0f);
    }

    public void StopShooting()
    {
        animator.SetTrigger("StopShooting");
        mind.IsInPunchAnim = false;
    }

    /// <summary>
    /// A stun also ends any grab and drops the aim blend to zero. The Effects layer then fades
    /// toward full weight in Update.
    /// </summary>
    private void onStun()
    {
        animator.SetTrigger("Stun");

        onGrabEnd(null);

        effectLayerWeightTarget = 1.0f;
        aimingBlend = 0f;
    }

    private void onStunEnd()
    {
        effectLayerWeightTarget = 0.0f;
    }

    private void onGrab(Transform target)
    {
        if (RightHandGrab == target)
            return;

        RightHandGrab = target;
        mind._lookAtTarget = target;

        StartGrabbing();
    }

    /// <summary>
    /// The grab target's final pose is copied into the detached helper before the reference is
    /// cleared. UpdateFinalIK can then fade the hand out from where it last was.
    /// </summary>
    private void onGrabEnd(Transform target)
    {
        if (RightHandGrabOld != null && RightHandGrab != null)
        {
            RightHandGrabOld.position = RightHandGrab.position;
            RightHandGrabOld.rotation = RightHandGrab.rotation;
        }

        StopGrabbing();
        RightHandGrab = null;
    }

    /// <summary>
    /// Sets the current, previous and desired aim targets to the same point, and sets the direction
    /// timer to five update periods (5 × 0.01 = 0.05).
    /// </summary>
    public void ForceAimTarget(Vector3 target)
    {
        currentAimTarget = target;
        oldAimTarget = target;
        desiredAimTarget = target;
        updateDirectionTimer = 5 * updateDirectionFrequency;
    }

    /// <summary>
    /// Removes single-sample spikes from a stream of directions. The first three calls only fill
    /// the buffer and return zero. After that, if the middle sample's angle from up is a peak or a
    /// dip compared with both neighbours, it is replaced by their average. Then the oldest sample
    /// is returned and the window shifts. With angles 10°, 40° and 12°, the middle vector becomes
    /// the mean of the outer two. The output lags the input by three calls.
    /// </summary>
    public Vector2 GetCachedDirection(Vector2 direction)
    {
        Vector2 result = Vector2.zero;

        if (directionBufferLength != 3)
        {
            directionBuffer[directionBufferLength++] = direction;
        }
        else
        {
            float angle0 = Vector2.Angle(Vector2.up, directionBuffer[0].normalized);
            float angle1 = Vector2.Angle(Vector2.up, directionBuffer[1].normalized);
            float angle2 = Vector2.Angle(Vector2.up, directionBuffer[2].normalized);

            if ((angle0 < angle1 && angle2 < angle1) || (angle0 > angle1 && angle2 > angle1))
            {
                directionBuffer[1] = (directionBuffer[0] + directionBuffer[2])/2.0f;
            }

            result = directionBuffer[0];

            directionBuffer[0] = directionBuffer[1];
            directionBuffer[1] = directionBuffer[2];
            directionBuffer[2] = direction;
        }

        return result;
    }

    /// <summary>
    /// Both direction and speed change linearly at a set rate per second. With the default rate of
    /// 0.1 and a 0.02 s frame, each component moves 0.002 per frame. Boost and any other movement
    /// state use a target speed of 0, so the AimMoveDir parameters decay toward zero.
    /// </summary>
    public void UpdateMovement(Vector2 direction, float normalizedSpeed, int movement)
    {
        animator.SetFloat("Speed", normalizedSpeed);
        animator.SetInteger("MovementState", movement);

        float targetAnimSpeed = 0.0f;

        switch (movement)
        {
            case (int) BriraroAiController.Movement.Walking:
                targetAnimSpeed = WalkSpeedToAnimSpeed.Evaluate(normalizedSpeed);
                break;

            case (int) BriraroAiController.Movement.Running:
                targetAnimSpeed = RunSpeedToAnimSpeed.Evaluate(normalizedSpeed);
                break;
            case (int) BriraroAiController.Movement.Boost:
                break;
        }

        float directionDiff = directionInterpolationSpeed * Time.deltaTime;
        float speedDiff = speedInterpolationSpeed * Time.deltaTime;

        currentDirection.x = InterpolateToValue(currentDirection.x, directionDiff, direction.x);
        currentDirection.y = InterpolateToValue(currentDirection.y, directionDiff, direction.y);

        currentSpeed = InterpolateToValue(currentSpeed, speedDiff, targetAnimSpeed);

        // Melee and katana characters cannot play backward movement unless mind.IsBrick is set. A
        // negative forward component is held at zero.
        if (weapon is KatanaBriraroAiWeapon || weapon is MeleeBriraroAiWeapon)
        {
            if (currentDirection.y < 0 && !mind.IsBrick)
                currentDirection.y = 0;
        }
        
        animator.SetFloat("AimMoveDirX", currentDirection.x * currentSpeed);
        animator.SetFloat("AimMoveDirY", currentDirection.y * currentSpeed);
    }

    /// <summary>
    /// Steps toward the target by at most diff and never overshoots it. Going from 0.50 toward 0.52
    /// with diff 0.05 gives 0.52, not 0.55.
    /// </summary>
    protected float InterpolateToValue(float currentValue, float diff, float targetValue)
    {
        float mod = 1.0f;

        if (currentValue < targetValue)
        {
            currentValue = Mathf.Min(currentValue + diff * mod, targetValue);
        }
        else if (currentValue > targetValue)
        {
            currentValue = Mathf.Max(currentValue - diff * mod, targetValue);
        }

        return currentValue;
    }

    void Update()
    {
        // Runs on the frame after Kill, or once the controller is gone. DestroyImmediate removes
        // the IK components before anything else can run them this frame.
        if (toKill || mind == null)
        {
            animator.enabled = false;

            DestroyImmediate(IKGrounder);
            DestroyImmediate(IKSolverX);
            Destroy(this);

            return;
        }

        // Picks up a weapon the controller holds but that no event has reported yet. Setting the
        // base pose to identity right after OnPickupWeapon makes the rotation animation it started
        // blend from identity to identity, so the weapon snaps into place.
        if (mind.weapon != null && weapon == null)
        {
            weapon = mind.weapon;

            OnPickupWeapon(weapon);

            weapon.transform.localRotation = weaponBaseRotation = Quaternion.identity;
            weapon.transform.localPosition = weaponBasePosition = Vector3.zero;
        }

        if (weapon != null)
        {
            animator.SetFloat("WeaponAlertness", weapon.GetWeaponAlertness());
        }

        effectLayerWeightNow = effectLayerWeightNow + (effectLayerWeightTarget - effectLayerWeightNow) * Time.deltaTime *
                               12.0f;

        // Spreads bodyRotationValue evenly over bodyRotationTime and adds only each frame's change
        // to mind.BodyRotation. The total applied is the negated value. With -90 over 0.5 s, a
        // frame at 0.25 s gives currRotation -45 and adds 45.
        if (useBodyRotation)
        {
            bodyRotationElapsedTime += Time.deltaTime;
            float currRotation = 0f;

            if (bodyRotationElapsedTime < bodyRotationTime)
            {
                currRotation = bodyRotationElapsedTime/bodyRotationTime*bodyRotationValue;
            }
            else
            {
                currRotation = bodyRotationValue;
                useBodyRotation = false;
            }

            mind.BodyRotation += prevBodyRotation - currRotation;

            prevBodyRotation = currRotation;
        }

        if (weapon != null)
        {
            UpdateWeaponRotationAnim();

            if (animator.layerCount > 1)
            {
                // Multiplying by (1 - grab weight) every frame compounds, so the melee layer
                // shrinks quickly while a grab is active.
                meleeLayerWeight = meleeLayerWeight*(1f - grabIKWeight);
                // Gunfight weight is what remains after the melee and melee-weapon layers, scaled
                // by weapon alertness. For example, with melee 0, melee weapon 0 and alertness 0.8
                // it is 0.8.
                gunFightLayerWeight = (1f - meleeLayerWeight)*(1f - meleeWeaponLayerWeight)*mind.weapon.GetWeaponAlertness();

                GunfightLayerBlend.Update();

                if (GunfightLayerBlend.State == AnimationCurveExState.Playing)
                {
                    gunFightLayerWeight = GunfightLayerBlend.Value;
                }

                // Grabbing suppresses the gunfight layer twice as fast as the grab weight rises.
                // At a grab weight of 0.25 the layer is halved, and at 0.5 or more it is zero.
                gunFightLayerWeight *= 1f - ((grabIKWeight) < 0.5f ? grabIKWeight*2f : 1f);

                animator.SetLayerWeight((int) MechanimLayers.Effects, effectLayerWeightNow);

                // Only one of the two gunfight layers carries weight at a time, chosen by the
                // weapon type recorded at pickup.
                if (!useGunfighPistolLayer)
                {
                    animator.SetLayerWeight((int) MechanimLayers.Gunfight, gunFightLayerWeight);
                    animator.SetLayerWeight((int) MechanimLayers.GunfightPistol, 0);
                }
                else
                {
                    animator.SetLayerWeight((int) MechanimLayers.GunfightPistol, gunFightLayerWeight);
                    animator.SetLayerWeight((int) MechanimLayers.Gunfight, 0);
                }

                animator.SetLayerWeight((int) MechanimLayers.Shooting, gunFightLayerWeight);
                animator.SetLayerWeight((int) MechanimLayers.Melee, meleeLayerWeight);
                animator.SetLayerWeight((int) MechanimLayers.MeleeWeapon, meleeWeaponLayerWeight);
            }

            // The weapon's shot flag is consumed here. The animator's Shoot trigger fires only for
            // shotguns, katanas or melee mode, and never while the hand is grabbing.
            if (weapon.ShootHappened)
            {
                weapon.ShootHappened = false;

                if (weapon is ShotGunBriraroAiWeapon || weapon is KatanaBriraroAiWeapon || animator.GetBool("IsMelee"))
                {
                    if (grabIKWeight < 0.01f)
                    {
                        animAimIKWeight = true;
                        animAimIKWeightElapsedTime = 0f;
                        animator.SetTrigger("Shoot");
                    }
                }
            }

            // Ramps the socket's aim IK weight along ShootAimIKWeight over 0.25 s after a shot and
            // then holds it at 1. This runs only outside melee mode.
            if (animAimIKWeight && currentWeaponSocket != null && !animator.GetBool("IsMelee"))
            {
                if (animAimIKWeightElapsedTime >= animAimIKWeightTotalTime)
                {
                    currentWeaponSocket.AimIK.GetIKSolver().SetIKPositionWeight(1f);
                    animAimIKWeight = false;
                }
                else
                {
                    currentWeaponSocket.AimIK.GetIKSolver()
                        .SetIKPositionWeight(ShootAimIKWeight.Evaluate(animAimIKWeightElapsedTime/
                                                                       animAimIKWeightTotalTime));
                }

                animAimIKWeightElapsedTime += Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// The direction is normalised to a magnitude of 1000 and applied as a constant force on the
    /// head's first rigidbody for half a second. It runs after Kill has made the limbs
    /// non-kinematic.
    /// </summary>
    public void KillDirectional(Vector3 force)
    {
        force = force.normalized * 1000f;

        Kill(5.0f);

        var impulseObj =
            GetComponent<BodyMeshCutter>().GetBodyPart(BodyMeshCutter.BodyPart.Head).RigidBodies[0].gameObject;

        ConstantForce newForce = impulseObj.AddComponent<ConstantForce>();
        newForce.force = force;

        Destroy(newForce, 0.5f);
    }

    /// <summary>
    /// The IK and melee-weapon teardown runs on every call. The ragdoll setup after the toKill
    /// check runs only once. The object destroys itself after killTime seconds, and the next Update
    /// removes this component even earlier.
    /// </summary>
    public void Kill(float killTime = 5.0f)
    {
        if (IKSolverX != null)
        {
            IKSolverX.GetIKSolver().IKPositionWeight = 0f;

            IKSolverX.solver.leftHandEffector.positionWeight = 0f;
            IKSolverX.solver.leftHandEffector.rotationWeight = 0f;

            IKSolverX.solver.rightHandEffector.positionWeight = 0f;
            IKSolverX.solver.rightHandEffector.rotationWeight = 0f;

            IKSolverX.enabled = false;

            Destroy(IKSolverX);
        }

        if (IKGrounder != null)
        {
            IKGrounder.enabled = false;
            Destroy(IKGrounder);
        }

        var body = GetComponent<BriraroAiBody>();

        if (body != null)
            body.beingKilled = true;

        if (meleeWeaponIK != null)
        {
            meleeWeaponIK.GetIKSolver().IKPositionWeight = meleeWeaponLayerWeight = 0f;
        }

        if (toKill)
            return;

        // Turning off kinematic mode hands the limbs over to physics, which together with the
        // disabled animator makes the body a ragdoll.
        var limbRigidbodies = GetComponent<BriraroAiBody>().LimbRigidbodies;

        for (int i = 0; i < limbRigidbodies.Count; i++)
        {
            var rb = limbRigidbodies[i];

            rb.isKinematic = false;
        }

        ChangeLayerToDead();

        var limbColliders = GetComponent<BriraroAiBody>().LimbColliders;

        for (int i = 0; i < limbColliders.Count; i++)
        {
            BriraroAiBodyPart part = limbColliders[i].GetComponent<BriraroAiBodyPart>();
            if (part && part.AttachGlassBreaker)
            {
                limbColliders[i].gameObject.AddComponent<GlassBreaker>();
            }
        }

        toKill = true;

        animator.enabled = false;

        if (currentWeaponSocket)
        {
            currentWeaponSocket.OnKill();
        }

        if (LookAtIK != null)
        {
            LookAtIK.OnKill();
        }

        Destroy(gameObject, killTime);

    }

    /// <summary>
    /// Runs after the animator has written the pose, so every bone change here overrides the
    /// animation for this frame. The order matters: aim twist, look-at, grab, the full-body solver,
    /// socket IK, bullet spawn and then melee-weapon IK.
    /// </summary>
    void LateUpdate()
    {
        // IsAiming is cleared once read, so the controller has to set it every frame to keep the
        // blend rising. The result is then scaled by the gunfight weight.
        if (mind.IsAiming)
        {
            aimingBlend = Mathf.Clamp(aimingBlend + aimingBlendSpeed*Time.deltaTime, 0f, 1f);
            mind.IsAiming = false;
        }
        else
        {
            aimingBlend = Mathf.Clamp(aimingBlend - aimingBlendSpeed*Time.deltaTime, 0f, 1f);
        }

        aimingBlend *= gunFightLayerWeight;

        if (currentWeaponSocket != null)
        {
            currentWeaponSocket.IKWeight = GunfightLayerToAimIK.Evaluate(gunFightLayerWeight);

            if (currentWeaponSocket.LeftHandIK != null)
            {
                if (animator.GetBool("IsMelee"))
                {
                    currentWeaponSocket.LeftHandIK.GetIKSolver().SetIKPositionWeight(1);
                }
            }
        }

        if (!toKill)
        {
            UpdateBodyRotation();
        }

        if (Poser != null)
        {
            Poser.UpdateBones();
        }

        // Head and root scales are applied again every frame after animation, so the modifiers
        // stay in effect while animation runs.
        if (GameplayModifiers.CURRENT.Chibi)
        {
            Transform root = transform.FindChildRecursive("root");
            root.localScale = Vector3.one*0.5f;
            Head.localScale = Vector3.one*2.0f;
        }

        if (GameplayModifiers.CURRENT.BigHead)
        {
            Head.localScale = Vector3.one*2.0f;
        }

        Vector3 bodyDirection = mind.GetBodyRotation()*Vector3.forward;

        Vector3 spineDirectionToAimTarget = mind.animationAimTarget.position - transform.position;
        spineDirectionToAimTarget.y = 0;
        spineDirectionToAimTarget.Normalize();

        // Signed horizontal angle from the body's forward direction to the aim target. When the
        // target is straight ahead and the body faces right, the result is +90°.
        aimBodyAngle = Vector3.Angle(bodyDirection.normalized, spineDirectionToAimTarget.normalized)*
                       Mathf.Sign(Vector3.Cross(spineDirectionToAimTarget.normalized, bodyDirection.normalized).y);

        // Both turn bools are cleared every frame and set again only while the character is
        // standing and a TurnLeft or TurnRight call came in since the last frame. Right wins if
        // both calls were made.
        animator.SetBool("TurnLeft", false);
        animator.SetBool("TurnRight", false);
        
        if(mind.MovementType == BriraroAiController.Movement.Standing)
        {
            if (turnRight)
            {
                animator.SetBool("TurnRight", true);
            }
            else if (turnLeft)
            {
                animator.SetBool("TurnLeft", true);
            }
        }

        turnRight = false;
        turnLeft = false;

        // Turns the spine about world up by the negated angle scaled by the gunfight weight. At
        // weight 1 it faces the aim target, and at 0 it does not turn at all.
        Spine.RotateAround(Spine.transform.position, Vector3.up, -aimBodyAngle*gunFightLayerWeight);

        if (LookAtIK != null)
        {
            LookAtIK.UpdateIK();
        }

        UpdateGrabbing();
        UpdateFinalIK();

        if (currentWeaponSocket != null)
        {
            currentWeaponSocket.UpdateIK();
        }

        if (grabIKWeight > 0f && mind.gunToPickup != null && OnWeaponPickedEvent != null)
        {
            float dist = Vector3.Distance(IKSolverX.solver.rightHandEffector.bone.position, mind.gunToPickup.transform.position);
            if (dist < 0.1f)
            {
                OnWeaponPickedEvent();
            }
        }

        // Called after the socket IK has posed the weapon for this frame.
        if (weapon != null && weapon is GunBriraroAiWeapon)
        {
            ((GunBriraroAiWeapon)weapon).UpdateDeferredBulletSpawn();
        }

        meleeWeaponIK.GetIKSolver().IKPositionWeight = meleeWeaponLayerWeight;

        // The melee-weapon solver is run by hand only while a melee-weapon or gunfight layer has
        // weight and a left-hand marker exists. DoUpdate is switched on just for that explicit
        // Update call.
        if (meleeWeaponLayerWeight > 0f || gunFightLayerWeight > 0)
        {
            if (leftHandMarker != null)
            {
                meleeWeaponIK.GetIKSolver().IKPosition = leftHandMarker.position;

                meleeWeaponIK.GetIKSolver().DoUpdate = true;
                meleeWeaponIK.GetIKSolver().Update();
                meleeWeaponIK.GetIKSolver().DoUpdate = false;
            }
        }
    }

    public void TurnLeft()
    {
        turnLeft = true;
    }

    public void TurnRight()
    {
        turnRight = true;
    }

    /// <summary>
    /// Forces the layer and grab weights into their final state for the held weapon type. It then
    /// runs Update twice and LateUpdate once, so the pose applies at once instead of blending in.
    /// Update still recomputes the gunfight weight from these values, the melee layers and
    /// alertness.
    /// </summary>
    public void SetWeaponPose()
    {
        if (weapon != null)
        {
            if (weapon is GunBriraroAiWeapon)
            {
                if (currentWeaponSocket != null)
                {
                    meleeLayerWeight = 0f;
                    grabIKWeight = 0f;
                    meleeWeaponLayerWeight = 0f;
                    gunFightLayerWeight = 0f;

                    GunfightLayerBlend.Stop();
                    
                    currentWeaponSocket.IKWeight = 1f; 
                }
            }
            else if (weapon is KatanaBriraroAiWeapon)
            {
                meleeLayerWeight = 0f;
                grabIKWeight = 0f;
                meleeWeaponLayerWeight = 1f;

                GunfightLayerBlend.Stop();
                gunFightLayerWeight = 0f;
                updateDirectionTimer = 0f;
            }
            else
            {
                meleeLayerWeight = 1f;
                grabIKWeight = 0f;
                meleeWeaponLayerWeight = 0f;

                GunfightLayerBlend.Stop();
                gunFightLayerWeight = 0f;
                updateDirectionTimer = 0f;
            }

            updateDirectionTimer = 0f;

            Update();

            updateDirectionTimer = 0f;

            Update();

            LateUpdate();
        }
    }

    /// <summary>
    /// Copies the controller's body position and rotation onto this transform. This is skipped
    /// after Kill so the ragdoll is left alone.
    /// </summary>
    void UpdateBodyRotation()
    {
        if (mind != null)
        {
            transform.position = mind.GetBodyPosition();
            transform.rotation = mind.GetBodyRotation();
        }
    }

    /// <summary>
    /// Only the root and children on the "Enemies" layer move to "DeadEnemies". Children on other
    /// layers keep their layer.
    /// </summary>
    void ChangeLayerToDead()
    {
        int enemiesLayer = LayerMask.NameToLayer("Enemies");
        int deadEnemiesLayer = LayerMask.NameToLayer("DeadEnemies");

        gameObject.layer = deadEnemiesLayer;

        for (int i = 0; i < transform.GetComponentsInChildren<Transform>().Length; i++)
        {
            Transform child = transform.GetComponentsInChildren<Transform>()[i];

            if (child.gameObject.layer == enemiesLayer)
                child.gameObject.layer = deadEnemiesLayer;
        }

        gameObject.GetComponent<BriraroAiBody>().SetMaterialToDead();
    }

    /// <summary>
    /// The detached helper tracks the grab target each frame. While the grab weight is above zero,
    /// the right-hand effector is cut loose from its target, moved to the helper's position at that
    /// weight, and the solver is updated explicitly. DoUpdate is cleared afterwards either way.
    /// </summary>
    void UpdateFinalIK()
    {
        if (RightHandGrab != null)
        {
            RightHandGrabOld.position = RightHandGrab.position;
            RightHandGrabOld.rotation = RightHandGrab.rotation;
        }

        if (grabIKWeight > 0f)
        {
            // Solver
            IKSolverX.solver.rightHandEffector.target = null;
            IKSolverX.solver.rightHandEffector.position = RightHandGrabOld.position;
            IKSolverX.solver.rightHandEffector.positionWeight = grabIKWeight;

            IKSolverX.solver.DoUpdate = true;
            IKSolverX.solver.Update();
        }

        IKSolverX.solver.DoUpdate = false;
    }

    /// <summary>
    /// Restarts the grab blend from whatever weight is current, so interrupting a release turns it
    /// back smoothly without a jump.
    /// </summary>
    public void StartGrabbing()
    {
        grabIKWeightOld = grabIKWeight;
        grabIKWeightDesired = 1.0f;
        grabTimeElapsed = 0f;
    }

    /// <summary>
    /// Body melee weapons are skipped. For other weapons, the local pose at pickup is recorded as
    /// the start of a blend toward the socket origin.
    /// </summary>
    void StartWeaponRotationAnim()
    {
        if (weapon is MeleeBriraroAiWeapon)
            return;

        weaponRotationAnim = true;
        weaponRotationElapsedTime = 0.0f;

        weaponBaseRotation = weapon.transform.localRotation;
        weaponBasePosition = weapon.transform.localPosition;
    }

    /// <summary>
    /// Blends the weapon's local rotation and position linearly from the recorded pose to identity
    /// and zero over weaponRotationTime. With the default of 1 s, the weapon is halfway there at
    /// 0.5 s. It then snaps to the exact end pose and stops.
    /// </summary>
    void UpdateWeaponRotationAnim()
    {
        if (weaponRotationAnim)
        {
            weaponRotationElapsedTime += Time.deltaTime;

            if (weaponRotationElapsedTime < weaponRotationTime)
            {
                weapon.transform.localRotation = Quaternion.Lerp(weaponBaseRotation, Quaternion.identity,
                    weaponRotationElapsedTime / weaponRotationTime);

                weapon.transform.localPosition = Vector3.Lerp(weaponBasePosition, Vector3.zero,
                    weaponRotationElapsedTime / weaponRotationTime);
            }
            else
            {
                weapon.transform.localRotation = Quaternion.identity;
                weapon.transform.localPosition = Vector3.zero;
                weaponRotationAnim = false;
            }
        }
    }

    public void StopGrabbing()
    {
        grabIKWeightOld = grabIKWeight;
        grabIKWeightDesired = 0f;
        grabTimeElapsed = 0f;

        onGrabbingStopped();
    }

    public void UpdateGrabbing()
    {
        // Mathf.Lerp clamps its factor, so once elapsed time passes grabLength the weight holds at
        // the desired value.
        grabIKWeight = Mathf.Lerp(grabIKWeightOld, grabIKWeightDesired, grabTimeElapsed/grabLength);
        grabTimeElapsed += Time.deltaTime;

        // While releasing a grab with a body melee weapon, the melee layer rises as the grab
        // weight falls.
        if (grabIKWeightOld != 0f && grabIKWeightDesired == 0f && weapon is MeleeBriraroAiWeapon)
        {
            meleeLayerWeight = 1f - grabIKWeight;
        }
    }

    /// <summary>
    /// Kept so that a new melee tween can kill the running one. Otherwise two tweens would write
    /// the same field.
    /// </summary>
    Tweener meleeTweener;

    public void EnterMelee()
    {
        animator.SetBool("IsMelee", true);

        if (meleeTweener != null)
            meleeTweener.Kill();

        // HOTween finds the field by its name string, so renaming meleeLayerWeight would break
        // this tween. The weight reaches 1 linearly over 0.1 s.
        meleeTweener = HOTween.To(this, 0.1f, new TweenParms()
            .Prop("meleeLayerWeight", 1.0f)
            .Ease(EaseType.Linear)
            .UpdateType(UpdateType.Normal));
    }

    public void ExitMelee()
    {
        animator.SetBool("IsMelee", false);

        if (meleeTweener != null)
            meleeTweener.Kill();

        meleeTweener = HOTween.To(this, 0.1f, new TweenParms()
            .Prop("meleeLayerWeight", 0.0f)
            .UpdateType(UpdateType.Normal)
            .Ease(EaseType.Linear));
    }

    Tweener meleeWeaponTweener;

    public void EnterMeleeWeapon()
    {
        if (meleeWeaponTweener != null)
            meleeWeaponTweener.Kill();

        // Same pattern as the melee tween. The field name string has to match
        // meleeWeaponLayerWeight.
        meleeWeaponTweener = HOTween.To(this, 0.1f, new TweenParms()
            .Prop("meleeWeaponLayerWeight", 1.0f)
            .Ease(EaseType.Linear)
            .UpdateType(UpdateType.Normal));
    }

    public void ExitMeleeWeapon()
    {
        if (meleeWeaponTweener != null)
            meleeWeaponTweener.Kill();

        meleeWeaponTweener = HOTween.To(this, 0.1f, new TweenParms()
            .Prop("meleeWeaponLayerWeight", 0.0f)
            .UpdateType(UpdateType.Normal)
            .Ease(EaseType.Linear));
    }

    #region Body melee attack

    /// <summary>
    /// Set between MeleeDamageStart and MeleeDamageEnd.
    /// </summary>
    public bool MeleeDamage { get; private set; }

    public void MeleeDamageStart()
    {
        MeleeDamage = true;
    }

    public void MeleeDamageEnd()
    {
        MeleeDamage = false;
    }

    public void MeleeWeaponDamageStart()
    {
        MeleeWeaponDamage = true;
    }

    public void MeleeWeaponDamageEnd()
    {
        MeleeWeaponDamage = false;
    }

    #endregion

    #region Grab

    protected bool useBodyRotation;
    protected float bodyRotationTime = 0.5f;
    protected float bodyRotationElapsedTime;
    protected float bodyRotationValue;

    void onGrabbingStopped()
    {
        mind._lookAtTarget = LookAt;
    }

    /// <summary>
    /// Negative values raise mind.BodyRotation, because Update applies the negated value. Right
    /// therefore adds 90 and left subtracts 90 over bodyRotationTime.
    /// </summary>
    public void StartBodyRotationRight()
    {
        bodyRotationValue = -90;
        StartBodyRotation();
    }

    public void StartBodyRotationLeft()
    {
        bodyRotationValue = 90;
        StartBodyRotation();
    }

    /// <summary>
    /// Restarts the ramp from zero. Whatever rotation an interrupted run had already applied stays
    /// applied.
    /// </summary>
    public void StartBodyRotation()
    {
        useBodyRotation = true;
        prevBodyRotation = 0f;

        bodyRotationElapsedTime = 0;
    }

    public void StopBodyRotation()
    {
        useBodyRotation = false;
    }

    #endregion

    #region Misc

    /// <summary>
    /// Standard counter-clockwise 2D rotation, with the angle in degrees unless stated otherwise.
    /// Rotating (1, 0) by 90 gives (0, 1).
    /// </summary>
    public static Vector2 RotateBy(Vector2 v, float a, bool bUseRadians = false)
    {
        if (!bUseRadians)
            a *= (float) Math.PI/180;

        double cosVal = Math.Cos(a);
        double sinVal = Math.Sin(a);
        double v_x = v.x*cosVal - v.y*sinVal;

        return new Vector2((float) v_x, (float) (v.x*sinVal + v.y*cosVal));
    }

    /// <summary>
    /// Does nothing outside play mode, so when the editor calls Reset on the component no runtime
    /// state is touched. In play mode it snaps the look-at, disables the weapon socket and zeroes
    /// the movement parameters.
    /// </summary>
    public void Reset()
    {
        if (Application.isPlaying)
        {
            LookAtIK.ForceInstantLook();

            if (currentWeaponSocket != null)
            {
                currentWeaponSocket.IKWeight = 0;
                currentWeaponSocket.enabled = false;
            }

            currentDirection = Vector2.up;
            currentSpeed = 0f;

            animator.SetFloat("AimMoveDirX", 0);
            animator.SetFloat("AimMoveDirY", 0);
            animator.SetInteger("MovementState", (int) BriraroAiController.Movement.Standing);
        }
    }

    /// <summary>
    /// Returns null unless the held weapon is a gun.
    /// </summary>
    public Transform GetMuzzleTransform()
    {
        GunBriraroAiWeapon g = weapon as GunBriraroAiWeapon;
        return g != null ? g.bulletSpawnPoint : null;
    }

    #endregion
}
