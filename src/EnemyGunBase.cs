/*
 * Shared aiming and firing logic for enemy guns, plus an inspector proxy holding their tunable
 * ranges. Awake finds the muzzle and left-hand handle children and caches sounds, and LateUpdate
 * copies the muzzle pose each frame into fields that TryToFire and the subclasses' Fire read.
 * LockOnTarget starts a setup timer. TryToFire waits for that timer and the firing delay, then
 * passes a normalized direction to the abstract Fire. CalculateAimAdjustment returns a look-at
 * rotation clamped around the gun's initial local rotation.
 */
using UnityEngine;
using Assets.Scripts.Other;

/// <summary>
/// Marker with no members; in the shown code it tags only ShootAnimationSpeedup in the proxy below.
/// </summary>
public class NotMappedToGunAttribute : System.Attribute { }

[System.Serializable]
public class GunConfigProxyBase
{
    [Range(0f, 5f)]
    public float FiringDelay;
    [Range(0f, 1f)]
    public float FiringDelayJitter;
    [Range(0f, 3f)]
    public float SpreadFactor;
    [Range(0f, 50f)]
    public float BulletSpeed;
    [Range(0f, 5f)]
    public float SetupTime;
    [Range(0f, 5f)]
    public float SetupTimeJitter;
    [Range(0f, 1f)]
    public float PredictiveAimChance;
    [Range(0f, 10f)]
    [NotMappedToGun]
    public float ShootAnimationSpeedup;
}

public abstract class EnemyGunBase : MonoBehaviour
{
    public float FiringDelayJitter;
    public float DeviationFromForwardToAimAtTarget;
    public float SetupTime;
    public float SetupTimeJitter;
    public float PredictiveAimChance;
    public bool DrawDebug;

    float? _targetLockedTime;
    protected float NextShotTime;

    protected Transform BulletFolder;
    public GameObject MuzzleFlashPrefab;
    public GameObject BulletPrefab;
    protected GameObject GunShotSound;
    protected GameObject GunNoAmmoSound;
    protected GameObject GunPickupSound;
    protected GameObject GunThrowawaySound;

    protected Vector3 MuzzlePosition;
    protected Quaternion MuzzleRotation;
    protected Quaternion MuzzleLocalRotation;
    protected Vector3 MuzzleForward;

    public Vector3 LastFrameLeftHandHandlePositionDelta { get; set; }

    public Vector3 LastFrameOriginDelta { get; set; }

    public Vector3 LastFrameLeftHandHandlePosition { get; set; }

    public Quaternion LastFrameLeftHandHandleRotation { get; set; }

    protected GameObject Muzzle;
    protected GameObject LeftHandHandle;
    protected Quaternion InitialLocalRotation;

    public Vector3 Target { get; set; }
    
    public float AngleDeviation;
    public float BulletSpeed = 18f;
    public float SpreadFactor = 0.20f;
    public float FiringDelay = 1.5f;

    public abstract float MaxAimAdjustmentDegrees { get; }

    public abstract float AimAdjustmentSpeed { get; }

    protected virtual void Awake()
    {
        Muzzle = gameObject.GetFirstChildByNameRecursive("Muzzle");

        BulletFolder = Folders.Bullets;
        LeftHandHandle = gameObject.GetFirstChildByNameRecursive("HandleLeft");

        GunShotSound = AudioManager.AudioClipsGameObjects["Sounds/shotshot"];
        GunNoAmmoSound = AudioManager.AudioClipsGameObjects["Sounds/hot2"];
        GunPickupSound = AudioManager.AudioClipsGameObjects["Sounds/gunPickup"];
        GunThrowawaySound = AudioManager.AudioClipsGameObjects["Sounds/gunThrowaway"];

        if (BulletPrefab == null)
        {
            BulletPrefab = Resources.Load<GameObject>("Prefabs/Weapons/TestBullet");
        }

        InitialLocalRotation = transform.localRotation;
    }

    protected virtual void Start()
    {
        // Starting one FiringDelay in the past lets the first shot go out as soon as the setup
        // time allows.
        NextShotTime = Time.time - FiringDelay;

        // Each gun gets its own setup time: a base of 1 with jitter 0.5 gives a value between 1
        // and 1.5.
        SetupTime += Random.value * SetupTimeJitter;
    }

    public abstract Object GetDroppablePrefab();

    public virtual void Wield(GameObject wielder)
    {
        gameObject.SetActive(true);
    }

    protected virtual void LateUpdate()
    {
        // The pose is cached after animation has run, and Fire uses these copies rather than the
        // live muzzle transform.
        MuzzlePosition = Muzzle.transform.position;
        MuzzleRotation = Muzzle.transform.rotation;
        MuzzleLocalRotation = Muzzle.transform.localRotation;
        MuzzleForward = Muzzle.transform.forward;

        LastFrameLeftHandHandlePositionDelta = LeftHandHandle.transform.position - transform.position;
        LastFrameLeftHandHandlePosition = LeftHandHandle.transform.position;
        LastFrameOriginDelta -= transform.position;
        LastFrameLeftHandHandleRotation = LeftHandHandle.transform.rotation;
    }

    public virtual void LockOnTarget(Vector3 target)
    {
        Target = target;
        // Repeated calls move the target but keep the original lock time, so tracking a moving
        // target does not restart the setup delay.
        if (_targetLockedTime == null)
        {
            _targetLockedTime = Time.time;
        }
    }

    public virtual void LoseLockOnTarget()
    {
        _targetLockedTime = null;
        Target = Vector3.zero;
    }

    public virtual Quaternion CalculateAimAdjustment()
    {
        // Vector3.zero is the no-target marker set by LoseLockOnTarget, so a target exactly at the
        // world origin counts as none.
        if (Target == Vector3.zero)
        {
            return transform.rotation;
        }

        Quaternion originalQuaternion = transform.localRotation;
        
        // The transform is turned briefly to borrow LookAt's math and is restored before
        // returning, so callers see no change to the gun.
        transform.LookAt(Target, Vector3.up);

        Quaternion unrestrictedLookAtQuaternion = transform.localRotation;

        // Clamp example: with the pistol's 40 degree limit, a target 70 degrees off the initial
        // aim yields a rotation 40 degrees toward it.
        Quaternion restrictedLookAtQuaternion = Quaternion.RotateTowards(InitialLocalRotation, unrestrictedLookAtQuaternion, MaxAimAdjustmentDegrees);

        transform.localRotation = restrictedLookAtQuaternion;

        Quaternion result = transform.rotation;

        transform.localRotation = originalQuaternion;

        return result;
    }

    public virtual bool TryToFire(Vector3 target, LayerMask mask)
    {
        if (_targetLockedTime == null ||
            _targetLockedTime + SetupTime > Time.time)
        {
            return false;
        }

        if (Time.time > NextShotTime)
        {
            Vector3 direction = MuzzleForward.normalized;
            // The vector to the jittered target keeps its length, so the forward direction
            // weighted by 3 counts for more at short range. With forward along z and a target 3
            // units to the side along x, the shot lies halfway at 45 degrees.
            Vector3 spreadVector = target + Random.insideUnitSphere * SpreadFactor - MuzzlePosition;
            Vector3 shotVector = (direction * 3f + spreadVector).normalized;

            if (DrawDebug)
            {
                Debug.DrawRay(MuzzlePosition, shotVector, Color.red, 0.3f);
            }

            Fire(shotVector);

            // The next shot waits FiringDelay plus up to FiringDelayJitter seconds.
            NextShotTime = Time.time + FiringDelay + Random.value * FiringDelayJitter;

            return true;
        }

        return false;
    }

    protected abstract void Fire(Vector3 shotVector);
}
