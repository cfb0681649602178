/*
 * Base behaviour for a held weapon. Pickup plays a tweened draw animation, and the weapon counts
 * as Ready once 5% of that tween has run. Readiness checks combine the draw state, a 0.4 second
 * real-time guard after pickup, and the delay since lastAttackTime. Throw marks the weapon Thrown
 * and calls SpawnThrowAway, which spawns a physics pickup in front of the camera and destroys this
 * weapon. Update drives the crosshair ready flag and a curve-based camera recoil started by
 * Recoil, and it widens the weapon mesh bounds around the camera view. Subclasses extend it
 * through the virtual hooks.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using Holoville.HOTween;

public class Weapon : MonoBehaviour
{
    [Header("Weapon")]
    public WeaponState state;
    public GameObject throwawayModel;
    public Vector3 desiredHandPosition;
    public float desiredLookAtFocusDistance;
    protected Tweener weaponDrawTweener, weaponLaunchTweener;

    protected float pickupDuration = 0.4f;
    public float attackDelay = 0.5f;
    public float canThrowDelay = 0f;
    /// <summary>
    /// Starts far in the past so the first readiness check passes; Start pushes it back further
    /// still.
    /// </summary>
    protected float lastAttackTime = -1999f;
    public bool requiresReclick = true;
    public Vector3 throwawayPickupRotation = Vector3.zero;
    /// <summary>
    /// x and y are passed in that order to TimeControl.GetNewSimplifiedTimeShifter on each attack.
    /// </summary>
    public Vector2 attackTimeShiftDurationAmount;

    /// <summary>
    /// Created once in Awake; subclasses can adjust its CurrentTimeModifier while firing.
    /// </summary>
    protected InstantTimeShifter attackTimeShifter;

    protected float throwAwaySpawnDistance = 0.3f;

    [SerializeField]
    protected AudioClip SFXAttack;
    [SerializeField]
    protected AudioClip SFXNoAmmo;
    [SerializeField]
    protected AudioClip SFXPickup, SFXPickupUnscaled;
    [SerializeField]
    protected AudioClip SFXThrow;
    [SerializeField]
    protected AudioClip SFXReadyToShoot;

    protected List<Animator> AnimationControllers;

    public Transform throwAwaySpawnTransform;
    protected Transform Container;
    protected Vector3 defaultContainerPosition;
    protected Quaternion defaultContainerRotation;

    private List<MeshFilter> weaponRenderers = new List<MeshFilter>();

    /// <summary>
    /// Stored as real time, so the 0.4 second guard after pickup is not stretched by slow motion.
    /// </summary>
    protected float PickupRealTime;

    protected virtual void Awake()
    {
        state = WeaponState.None;
        attackTimeShifter = TimeControl.GetNewInstantTimeShifter();
        AnimationControllers = new List<Animator>();

        SetupContainer();

        weaponRenderers = GetComponentsInChildren<MeshFilter>().ToList();
    }
    /// <summary>
    /// Finds a direct child named "Container" and stores its world pose; if there is no such child,
    /// both defaults keep their field defaults.
    /// </summary>
    protected void SetupContainer()
    {
        Container = transform.FindChild("Container");
        if (Container != null)
        {
            defaultContainerPosition = Container.position;
            defaultContainerRotation = Container.rotation;
        }
    }
    protected virtual void Start()
    {
        lastAttackTime = -19999;
    }

    /// <summary>
    /// Recoil tuning: RecoilForce is sampled over time, RecoilTimeScale speeds playback,
    /// RecoilForceScale scales vertical kick, and RecoilHorizontalMax bounds the random sideways
    /// factor.
    /// </summary>
    public float RecoilForceScale = 1f;
    public float RecoilTimeScale = 1f;
    public float RecoilHorizontalMax = 0f;
    private float recoilHorizontal = 0f;
    public AnimationCurve RecoilForce = new AnimationCurve();
 
    private bool recoilAnim = false;
    private float recoilAnimElapsedTime;
    private float recoilForcePrevValue = 0f;

    private Transform camTransform;

    protected virtual void Update()
    {
        if (camTransform == null)
        {
            camTransform = CameraManager.Instance.StandardCameraTransform;
        }

        UpdateTweensTimescale();

        if(isWeaponReady())
        {
            Crosshair2D.Instance.SetReady(true);
        }
        else
        {
            Crosshair2D.Instance.SetReady(false);
        }

        if (recoilAnim)
        {
            // Playback length is the time of the curve's last key; for example, with
            // RecoilTimeScale 2, a curve ending at 0.3 s finishes after 0.15 real seconds of
            // deltaTime.
            recoilAnimElapsedTime += Time.deltaTime * RecoilTimeScale;
            float durationInSeconds = RecoilForce[RecoilForce.length - 1].time;
            if (recoilAnimElapsedTime <= durationInSeconds)
            {

                float newRecoilForceValue = RecoilForce.Evaluate(recoilAnimElapsedTime);
                // Only the change since the previous frame is applied, so the total camera offset
                // follows the curve's value. For example, a curve rising to 2 and then falling
                // back to 0 kicks the camera up by 2*RecoilForceScale and then returns it.
                float deltaneRecoilForceValue = newRecoilForceValue - recoilForcePrevValue;
                CameraLook.CameraLookY.rotationY += deltaneRecoilForceValue * RecoilForceScale;
                if(recoilHorizontal != 0f)
                {
                    // Sideways recoil reuses the same per-frame delta, multiplied by the random
                    // factor chosen in Recoil.
                    CameraLook.CameraLookX.transform.Rotate(0, deltaneRecoilForceValue * recoilHorizontal, 0);
                }
                recoilForcePrevValue = newRecoilForceValue;
            }
            else
            {
                recoilAnim = false;
            }
        }
        // A 500-unit cube centred 20 units ahead of the camera contains the camera. Assigning it
        // to every weapon mesh keeps their renderers' bounds inside the view area, so they are not
        // frustum-culled. Because sharedMesh is changed, every object using those meshes gets the
        // same bounds.
        float boundDist = 20;
        Vector3 center = camTransform.position + camTransform.forward * boundDist;
        var bounds = new Bounds(center, Vector3.one * 500);

        for(int i = 0; i < weaponRenderers.Count; i++)
        {
            var weaponRenderer = weaponRenderers[i];
            weaponRenderer.sharedMesh.bounds = bounds;
        }
    }
    /// <summary>
    /// No duplicate check is made; an animator registered twice receives every trigger twice.
    /// </summary>
    public void RegisterAnimationController(Animator animator)
    {
        AnimationControllers.Add(animator);
    }
    public void LaunchAnimationTrigger(string trigger)
    {
        for(int i = 0; i < AnimationControllers.Count; i++)
        {
            AnimationControllers[i].SetTrigger(trigger);
        }
    }
    public void CancelStandardAnimations()
    {
        for (int i = 0; i < AnimationControllers.Count; i++)
        {
            AnimationControllers[i].StopPlayback();
        }
    }
    public void SetStandardAnimationsEnabled(bool v)
    {
        for (int i = 0; i < AnimationControllers.Count; i++)
        {
            AnimationControllers[i].enabled = v;
        }
    }

    /// <summary>
    /// Searches a sphere of radius range*1.5 (1.5 by default). For each collider that has both a
    /// Bullet and a Rigidbody, the rigidbody position is set to the transform's current position.
    /// </summary>
    protected void SolidifyRigidbodies(float range = 1)
    {
        Collider[] nades = Physics.OverlapSphere(transform.position, range * 1.5f);
        for (int i = 0; i < nades.Length; i++)
        {
            if (nades[i].gameObject.GetComponent<Bullet>() != null && nades[i].GetComponent<Rigidbody>() != null)
            {
                nades[i].GetComponent<Rigidbody>().position = nades[i].transform.position;
            }
        }
    }

    /// <summary>
    /// Enters Drawing and records the real pickup time, which together block attacks until the draw
    /// tween and the 0.4 s guard have passed. Unless silent, it plays a sound, preferring the
    /// pickup's unscaled clip at half volume, then the pickup's own clip, then this weapon's
    /// SFXPickup.
    /// </summary>
    public virtual void Pickup(GunPickup pickup, bool silent = false)
    {
        PickupRealTime = Time.realtimeSinceStartup;
        state = WeaponState.Drawing;
        requiresReclick = true;
        LaunchDrawingAnimation(Vector3.zero, Quaternion.identity);

        if (!silent)
        {
            GlowHitter.HitHard();

            if (pickup != null && pickup.SFXPickupUnscaled != null)
            {
                AudioManager.Instance.PlayClip(pickup.SFXPickupUnscaled, null, 0.5f, AudioManager.Instance.mixerSfxUnscaledEnvironment, 128, false, false, true);
            }
            else if (pickup != null && pickup.SFXPickup != null)
            {
                AudioManager.Instance.PlayClip(pickup.SFXPickup, null, 1f, AudioManager.Instance.mixerSfxEnvironment, 128, false, false, true);
            }
            else
            {
                AudioManager.Instance.PlayClip(SFXPickup, null, 1f, AudioManager.Instance.mixerSfxEnvironment, 128, false, false, true);
            }
        }
    }
    /// <summary>
    /// The Thrown guard makes this run once per weapon. The state is set before SpawnThrowAway,
    /// which destroys this GameObject. The throw sound comes from the throwaway model's GunPickup
    /// when it has one, and otherwise from SFXThrow.
    /// </summary>
    public virtual void Throw()
    {

        if (state != WeaponState.Thrown)
        {
            if (throwawayModel != null)
            {
                var pickup = throwawayModel.GetComponent<GunPickup>();
                if (pickup != null && pickup.SFXThrow != null)
                {
                    AudioManager.Instance.PlayClip(pickup.SFXThrow, null, 1, AudioManager.Instance.mixerSfxEnvironment, 128, false, false, true);
                }
                else
                {
                    AudioManager.Instance.PlayClip(SFXThrow, null, 1, AudioManager.Instance.mixerSfxEnvironment,  128, false, false, true);
                }
            }
            else
            {
                AudioManager.Instance.PlayClip(SFXThrow, null, 1, AudioManager.Instance.mixerSfxEnvironment, 128, false, false, true);
            }
            state = WeaponState.Thrown;
            SpawnThrowAway();
            TimeControl.GetNewSimplifiedTimeShifter(0.05f, 0.5f);
            PlayerActions.ShakeGlowReaction();
            TutorialManager.CURRENT.SetPlayerKnowledge("weaponthrow", true);
        }
    }

    public virtual void ThrowForced()
    {
        Throw();
    }

    /// <summary>
    /// Throws on an empty trigger only if the weapon is not already thrown and the parent
    /// PlayerActions reports that attack was not pressed on the previous frame.
    /// </summary>
    public virtual void ThrowNoAmmo()
    {
        if(state != WeaponState.Thrown && !GetComponentInParent<PlayerActions>().lastFrameAttackWasPressed)
        {
            AnalProbe.ActionListBuilder.Append("A");
            Throw();
        }
    }

    public bool UseCustomAngularVelocity = false;
    public Vector3 CustomAngularVelocity = Vector3.zero;
    public bool UseCustomThrowRotation = false;
    public Vector3 CustomThrowRotationAxis = Vector3.zero;
    public Func<bool> AdditionalShootingCheck;

    /// <summary>
    /// Returns a fresh copy of the throwaway model, or null when none is set; SpawnThrowAway then
    /// spawns nothing.
    /// </summary>
    public virtual GameObject GetThrowawayGameObject()
    {
        return throwawayModel != null ? GameObject.Instantiate(throwawayModel) : null;
    }
    /// <summary>
    /// Spawn order matters. The copy is created and parented, this weapon is deactivated and
    /// destroyed, and the hand drops it. The copy is then placed 0.3 units ahead of the camera.
    /// Destroy takes effect at the end of the frame, so the rest of this method still runs.
    /// </summary>
    public virtual void SpawnThrowAway()
    {
        Transform camTransform = CameraManager.Instance.StandardCameraTransform;
        throwAwaySpawnTransform = camTransform;
        Vector3 camForward = camTransform.forward;

        GameObject newGo = GetThrowawayGameObject();
        if(newGo == null)
        {
            return;
        }

        newGo.transform.parent = Folders.Pickups;
        newGo.GetComponent<GunPickup>().EnableColliders();
        gameObject.SetActive(false);

        gameObject.ReleaseRecorders();
        Destroy(gameObject);
        HandManager.THIS.RemoveWeapon(true, false);
        newGo.transform.position = camTransform.position + camForward * throwAwaySpawnDistance;
      
        // Aims at the point 10 units along the camera's forward direction, tilted slightly upward
        // by 0.05 on y before the impulse.
        Vector3 throwForceDir = (GetTargetPoint(10) - newGo.transform.position).normalized;

        throwForceDir += new Vector3(0, 0.05f, 0);

        Rigidbody rb = newGo.GetComponent<Rigidbody>();
        if(rb == null)
        {
            rb = newGo.AddComponent<Rigidbody>();
        }
        rb.isKinematic = false;
        rb.AddForce(throwForceDir * 14 * newGo.GetComponent<Rigidbody>().mass, ForceMode.Impulse);
        rb.velocity = camTransform.forward.normalized * 28;
        newGo.transform.rotation = Quaternion.LookRotation(camTransform.forward);

        // fix pos center of mass
        newGo.transform.position -= (rb.worldCenterOfMass - newGo.transform.position);
        // Random spin is applied around the centre of mass, so the throw start point keeps its
        // position.
        if (!UseCustomThrowRotation)
        {
            newGo.transform.RotateAround(rb.worldCenterOfMass, UnityEngine.Random.onUnitSphere, UnityEngine.Random.Range(0, 360));
        }
        else
        {
            // Multiplying by localToWorldMatrix converts the Vector3 with w=0, so only the
            // direction is transformed and translation is ignored. The object then faces along the
            // world-space form of its local axis.
            newGo.transform.rotation = Quaternion.LookRotation(newGo.transform.localToWorldMatrix * CustomThrowRotationAxis);
        }
        
        if (!UseCustomAngularVelocity)
        {
            // A randomly rotated (10,1,1) has length about 10.1, and the cap then limits the spin
            // to 10 rad/s.
            rb.angularVelocity = UnityEngine.Random.rotation * new Vector3(10, 1, 1);
            rb.maxAngularVelocity = 10;
        }
        else
        {
            // The custom spin is given in local axes and capped at its own length, so it is not
            // clipped.
            rb.angularVelocity = rb.transform.localToWorldMatrix * CustomAngularVelocity;
            rb.maxAngularVelocity = CustomAngularVelocity.magnitude;
        }
        

        rb.drag = 0.5f;
        rb.angularDrag = 0.1f;

        newGo.GetComponent<GunPickup>().SetJustThrownByPlayer(true);

        // Each LanridorThis component on the new object is told to Record right after the throw.
        LanridorThis[] recorders = newGo.GetComponentsInChildren<LanridorThis>();
        for (int j = 0; j < recorders.Length; j++)
        {
            recorders[j].Record();
        }

        SpawnThrowawayAdditional(newGo);
    }

    protected virtual void SpawnThrowawayAdditional(GameObject thrownGun)
    {

    }

    public virtual void SpawnShell()
    {

    }
   
    /// <summary>
    /// Attack only applies when isWeaponReady passes. It resets the delay clock, clears
    /// requiresReclick, hurries any running draw, starts the attack time shift and runs the attack
    /// animation hook.
    /// </summary>
    public virtual void Attack(Ray ray, LayerMask mask)
    {
        if (isWeaponReady())
        {
            lastAttackTime = Time.time;
            requiresReclick = false;
            SpeedupWeaponDraw();
            TimeControl.GetNewSimplifiedTimeShifter(attackTimeShiftDurationAmount.x, attackTimeShiftDurationAmount.y);
            LaunchAttackAnimation();
        }
    }
    protected void ClearAnimationTweens()
    {
        for(int i = 0; i < animationTweens.Count; i++)
        {
            var t = animationTweens[i];
            t.Kill();
        }
        animationTweens.Clear();
    }
    protected virtual void LaunchAttackAnimation()
    {
       
    }
    /// <summary>
    /// Raycasts up to 500 units against mask. A hit point is returned unless it sits exactly at the
    /// weapon's position; otherwise the result is the point 200 units ahead of the standard camera.
    /// </summary>
    public Vector3 GetTargetPoint(Ray ray, LayerMask mask)
    {
        Transform camTransform = CameraManager.Instance.StandardCameraTransform;

        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 500, mask))
        {
            if (Vector3.Distance(transform.position, hit.point) > 0)
                return hit.point;
            
            
            return camTransform.position + camTransform.forward * 200;


        }
        else
        {
            return camTransform.position + camTransform.forward * 200;
        }
    }
    /// <summary>
    /// Unlike the other overloads, this one uses Camera.main rather than CameraManager's standard
    /// camera.
    /// </summary>
    public Vector3 GetTargetPoint()
    {
        Transform camTransform = Camera.main.transform;
        return camTransform.position + camTransform.forward * 200;
    }
    public Vector3 GetTargetPoint(float distance)
    {
        Transform camTransform = CameraManager.Instance.StandardCameraTransform;
        return camTransform.position + camTransform.forward * distance;
    }

    protected List<Tweener> animationTweens = new List<Tweener>();
    protected float weaponDrawTimescale = 1f;
    /// <summary>
    /// Snaps the weapon to a pose left of and below the camera, then tweens its local pose to the
    /// target over pickupDuration (0.4 s) with EaseOutBack. The object is hidden until the tween's
    /// OnStart shows it again.
    /// </summary>
    protected virtual void LaunchDrawingAnimation(Vector3 finalPosition, Quaternion finalRotation)
    {
        if(weaponDrawTweener != null)
        {
            weaponDrawTweener.Kill();
        }

        Transform camTransform = CameraManager.Instance.StandardCameraTransform;

        transform.position = camTransform.position + camTransform.rotation * new Vector3(-0.65f, -0.1f, 0.1f);
        transform.rotation = camTransform.transform.rotation * Quaternion.Euler(0, -90, 45);

        weaponLaunchTweener = HOTween.To(this.transform, pickupDuration, new TweenParms().Prop("localPosition", finalPosition)
            .Prop("localRotation", finalRotation)
            .Ease(EaseType.EaseOutBack)
            .UpdateType(UpdateType.Update)
            .AutoKill(true)
            .OnStart(OnWeaponDrawStart)
            .OnUpdate(OnWeaponDrawUpdate)
        ); 

        // Resets the speed so a speedup from an earlier draw does not carry over to this one.
        weaponDrawTimescale = 1f;

        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// Sends the weapon down and to the left over 1.6 s; the tween is not stored, so nothing here
    /// can cancel it.
    /// </summary>
    public void LaunchHideWeaponAnimationHackHackHack()
    {
        if (weaponDrawTweener != null)
        {
            weaponDrawTweener.Kill();
        }

        Vector3 pos = new  Vector3(-0.65f, -0.8f, - 0.1f);
        Quaternion rot =  Quaternion.Euler(0, -90, 45);

        HOTween.To(transform, 1.6f, new TweenParms().Prop("localPosition", pos)
            .Prop("localRotation", rot)
            .Ease(EaseType.EaseOutBack)
            .UpdateType(UpdateType.Update)
            .AutoKill(true)
        );
    }

    protected void OnWeaponDrawStart()
    {
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// The 5x speed takes effect through OnWeaponDrawUpdate once the draw is 5% complete.
    /// </summary>
    protected virtual void SpeedupWeaponDraw()
    {
        weaponDrawTimescale = 5f;
    }

    /// <summary>
    /// GoTo(100) moves the 0.4 s draw tween well past its end, so it completes at once; both speed
    /// values are also raised.
    /// </summary>
    public virtual void InstantWeaponDraw()
    {
        weaponDrawTimescale = 5555f;
        if(weaponLaunchTweener != null)
        {
            weaponLaunchTweener.GoTo(100, true);
            weaponLaunchTweener.timeScale = 5555f;
        }

    }

    /// <summary>
    /// After 5% of the draw (0.02 s of a 0.4 s tween) the weapon becomes Ready, and the current
    /// draw speed is applied to the tween.
    /// </summary>
    protected void OnWeaponDrawUpdate(TweenEvent data)
    {
        if ((data.tween.elapsed / data.tween.duration) > 0.05f)
        {
            state = WeaponState.Ready;
            data.tween.timeScale = weaponDrawTimescale;
        }
    }

    /// <summary>
    /// Returns false while drawing or within 0.4 real seconds of pickup. Otherwise it returns true
    /// once more than attackDelay has passed since lastAttackTime. For example, with delay 0.5 and
    /// a last attack at 10.0, it returns true from just after 10.5.
    /// </summary>
    public virtual bool isWeaponReady()
    {
        if (state == WeaponState.Drawing)
        {
            return false;
        }
        else {
            if (Time.realtimeSinceStartup - PickupRealTime < 0.4f) 
            {
                return false;
            }
            else
            {
                if (Time.time - attackDelay > lastAttackTime )
                {
                    return true;
                }
            }
        }

        return false;
    }
    /// <summary>
    /// Uses the same gates as isWeaponReady but with canThrowDelay. With the default of 0, any
    /// moment after the last attack time passes.
    /// </summary>
    public bool isThrowReady()
    {
        if (state == WeaponState.Drawing)
        {
            return false;
        }
        else
        {
            if (Time.realtimeSinceStartup - PickupRealTime < 0.4f)
            {
                return false;
            }
            else
            {
                if (Time.time - canThrowDelay > lastAttackTime)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Fraction of the attack delay that has passed, clamped to 0..1; for example, 0.25 s after an
    /// attack with a 0.5 s delay gives 0.5.
    /// </summary>
    public float getWeaponReadyState()
    {
        float time = Mathf.Clamp((Time.time - lastAttackTime) / attackDelay, 0f, 1f);
        return time;
    }

    protected void UpdateTweensTimescale()
    {
    }
    /// <summary>
    /// A curve with fewer than two keys leaves recoil off. Each call restarts playback from zero
    /// and, when a horizontal limit is set, picks a new sideways factor within plus or minus that
    /// limit.
    /// </summary>
    public void Recoil()
    {
        if (RecoilForce.length > 1)
        {
            recoilAnim = true;
            recoilAnimElapsedTime = 0f;
            recoilForcePrevValue = 0f;
            if(RecoilHorizontalMax != 0f)
            {
                recoilHorizontal = UnityEngine.Random.RandomRange(-RecoilHorizontalMax, RecoilHorizontalMax);
            }
        }
    }
    public virtual void ReportKill(int shotId = -1)
    {

    }
}
