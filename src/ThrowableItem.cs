/*
 * Turns a scene prop into a pickup that can be taken and thrown. Start adds a Rigidbody unless one
 * exists or the item is attached to an enemy, and adds a collider and GlassBreaker when missing.
 * It loads a fallback weapon prefab and looks up an Obstruction child. Pickup hides that
 * obstruction, removes any NavMeshObstacle and, with StunOnPickUp present, stuns enemies before
 * the base pickup.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class ThrowableItem : GunPickup
{
    [Header("Throwable Item")]
    public Vector3 weaponContainerPosition;
    public Vector3 weaponContainerRotationEuler;
    public Transform Obstruction;
    public bool unpickable;
    public bool startAsDropped;
    private StunOnPickUp stunEnemies;
    public bool UseCustomAngularVelocity;
    public bool UseCustomThrowRotation;
    public bool autoAddObstruction = true;
    public Vector3 CustomAngularVelocity = Vector3.zero;
    public Vector3 CustomThrowRotationAxis = Vector3.zero;
    public bool defaultKinematic = true;
    /// <summary>
    /// Found in children during Awake and set to Custom start, so they begin only when Start calls
    /// StartRecording.
    /// </summary>
    protected LanridorThis[] recorders;
    /// <summary>
    /// Set by ThrowableItemWeapon when it reactivates this object for a throw. It makes the next
    /// OnWeaponPickupAnimationComplete leave the object active, then clears itself.
    /// </summary>
    public bool SkipOnWeaponPickupAnimationComplete;

    public override void Awake()
    {
        InitSoundsPrefabs();
        recorders = GetComponentsInChildren<LanridorThis>();
        for (int i = 0; i < recorders.Length; i++)
            recorders[i].StartRecordingMode = LanridorThis.EStartRecordingMode.Custom;

    }

    public override void Start()
    {
        autoAddObstruction = false;
        if (GetComponent<Rigidbody>() == null && !attachToEnemy)
        {
            // The added body interpolates, uses continuous collision detection, and starts
            // kinematic unless defaultKinematic is false.
            Rigidbody rb = gameObject.AddComponent<Rigidbody>();
            rb.interpolation = RigidbodyInterpolation.Interpolate;
            rb.collisionDetectionMode = CollisionDetectionMode.Continuous;
            rb.isKinematic = defaultKinematic;
        }
        if (GetComponent<Collider>() == null && MainCollider == null)
        {
            MainCollider = gameObject.AddComponent<BoxCollider>();
        }
        if (gunPrefab == null)
        {
            gunPrefab = Resources.Load("Prefabs/Weapons/ThrowableItemWeapon") as GameObject;
        }
        if (Obstruction == null)
        {
            // An unassigned Obstruction falls back to a direct child named Obstruction, if there
            // is one.
            Obstruction = transform.FindChild("Obstruction");
            if (Obstruction == null && autoAddObstruction)
            {
                GameObject obstruction = new GameObject();
                obstruction.name = "Obstruction";
                obstruction.transform.parent = transform;
                obstruction.transform.localPosition = Vector3.zero;
                obstruction.transform.localRotation = Quaternion.identity;
                BoxCollider box = obstruction.AddComponent<BoxCollider>();
                box.size = gameObject.GetComponent<BoxCollider>().size;
                box.center = gameObject.GetComponent<BoxCollider>().center;
                obstruction.layer = LayerMask.NameToLayer("Props");
                obstruction.transform.localScale = new Vector3(1f, 1f, 1f);
                Obstruction = obstruction.transform;
            }
        }
        if (gameObject.GetComponent<GlassBreaker>() == null)
        {
            gameObject.AddComponent<GlassBreaker>();
        }
        base.Start();
        if (unpickable && !attachToEnemy)
        {
            // An unpickable item starts as just thrown and non-kinematic. TakedownWeapon's pickup
            // checks accept only items whose JustThrownByPlayer() is false.
            SetJustThrownByPlayer(true);
            GetComponent<Rigidbody>().isKinematic = false;
        }
        stunEnemies = GetComponent<StunOnPickUp>();
        for (int i = 0; i < recorders.Length; i++)
            recorders[i].StartRecording();
    }

    public override bool Pickup()
    {
        // Only the pickup of an unused item removes the obstacle, hides the obstruction and stuns
        // enemies. base.Pickup runs either way, and the component is re-enabled after it.
        if (!used)
        {
            if (GetComponent<NavMeshObstacle>() != null)
            {
                Destroy(GetComponent<NavMeshObstacle>());
            }
            if (Obstruction != null)
            {
                Obstruction.gameObject.SetActive(false);
            }
            if (stunEnemies != null)
            {
                // Every BriraroAiBody in the scene is stunned, each with a zero vector.
                foreach (BriraroAiBody body in FindObjectsOfType<BriraroAiBody>())
                {
                    body.Stun(Vector3.zero);
                }
            }
        }
        bool result = base.Pickup();
        enabled = true;
        return result;
    }

    public override void OnWeaponPickupAnimationComplete()
    {
        if (!SkipOnWeaponPickupAnimationComplete)
        {
            gameObject.SetActive(false);
        }
        IsInPickupAnimation = false;
        SkipOnWeaponPickupAnimationComplete = false;
    }

    public override void StripToUseAsAWeapon()
    {
        base.StripToUseAsAWeapon();
        if (Obstruction != null)
        {
            Obstruction.gameObject.SetActive(false);
        }
    }
}
