/*
 * Ground weapon pickup: a physics object the player grabs once, after which it tweens toward the
 * camera and is destroyed, having handed gunPrefab to HandManager; a pickup that is already used
 * shatters instead. OnCollisionEnter only queues a collision and Shatter only queues a request.
 * FixedUpdate handles the collision first and then any shatter, so a shatter raised by that
 * collision runs in the same step. Update writes the highlight intensity to materials and ticks
 * the shatter-safety, thrown-window and enemy-detach timers. AttachToEnemy saves and removes the
 * Rigidbody into a RigidBodyDefinition, and DetachFromEnemy rebuilds the body from it and returns
 * the object to the Pickups layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine.Rendering;

public class GunPickup : MonoBehaviour
{
    public delegate void DetachEventDelegate(GunPickup gunPickup);
    
    /// <summary>
    /// Copy of a Rigidbody's settings, kept so the body can be destroyed while the pickup rides an
    /// enemy and recreated with the same settings on detach; velocities are not stored.
    /// </summary>
    protected class RigidBodyDefinition
    {
        public RigidBodyDefinition()
        {
            Mass = 1;
            Drag = 0;
            AngularDrag = 0;
            IsKinematic = false;
            UseGravity = true;
            Interpolation = RigidbodyInterpolation.Interpolate;
            CollisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
        }

        public RigidBodyDefinition(Rigidbody rb)
        {
            Mass = rb.mass;
            Drag = rb.drag;
            AngularDrag = rb.angularDrag;
            IsKinematic = rb.isKinematic;
            UseGravity = rb.useGravity;
            Interpolation = rb.interpolation;
            CollisionDetectionMode = rb.collisionDetectionMode;
        }

        public float Mass { get; set; }
        public float Drag { get; set; }
        public float AngularDrag { get; set; }
        public bool IsKinematic { get; set; }
        public bool UseGravity { get; set; }
        public RigidbodyInterpolation Interpolation { get; set; }
        public CollisionDetectionMode CollisionDetectionMode { get; set; }

        /// <summary>
        /// Reuses a Rigidbody already on the object or adds one, then writes every stored setting
        /// back; the caller sets velocity afterwards.
        /// </summary>
        public Rigidbody AddRigidbody(GameObject gameObject)
        {
            var rb = gameObject.GetComponent<Rigidbody>();

            if (rb == null)
            {
                rb = gameObject.AddComponent<Rigidbody>();
            }

            rb.mass = Mass;
            rb.drag = Drag;
            rb.angularDrag = AngularDrag;
            rb.isKinematic = IsKinematic;
            rb.useGravity = UseGravity;
            rb.interpolation = Interpolation;
            rb.collisionDetectionMode = CollisionDetectionMode;

            return rb;
        }
    }


    [Header("Pickup")]
    public GameObject gunPrefab;

    public GameObject enemyGunPrefab;
    public GameObject shatteredInstance;

    public AudioClip SFXPickup;
    public AudioClip SFXPickupUnscaled;
    public AudioClip SFXThrow;

    float pickupDelay = 0.05f;
    //a little breather to make sure everything is animated right
    float pickupTimer;
    /// <summary>
    /// Negative means not yet set: Awake rolls a random count only while this is below zero, so a
    /// value set in the inspector is kept.
    /// </summary>
    public int ammoCount = -1;

    public int OwnerID = -1;
    /// <summary>
    /// Set by the first Pickup, by MakeUnpickable and by StripToUseAsAWeapon; a used pickup
    /// shatters when picked up again, or when HandleCollision sees it hit something.
    /// </summary>
    public bool used = false;
    bool shattered = false;
    /// <summary>
    /// Only decreases, once per frame while used; HandleCollision shatters a used pickup only while
    /// this is below zero.
    /// </summary>
    float shatterSafeTime = -0.3f;

    public static float colliderRadius = 0.5f;

    //pickup effects
    float pickupEffectIntensity = 0;
    bool pickupEffectIntensityChanged;
    float justThrownByPlayerTime = -1;

    public GameObject ShatterSoundPrefab;
    public GameObject BounceSoundPrefab;

    public bool unpickableByEnemy;

    public bool shattersOnEnemyHit = true;
    public bool stunsOnEnemyCollision = false;

    public Vector3 oldVelocity = Vector3.zero;

    protected bool AddSphericalPickupCollider = true;

    public bool isKiller = false;

    //used for body tracking
    public bool IsGun = false;
    public bool IsKatana = false;

    public bool deactivateShatteredInstance = true;

    Quaternion lastRotation;
    Vector3 lastPosition;
    /// <summary>
    /// Revert guard: RevertPosition sets it to 1 and each FixedUpdate decrements it, so after one
    /// revert two fixed steps pass (1, 0, -1) before another is allowed.
    /// </summary>
    int positionHasBeenRevertedCounter = -1;

    Renderer[] mesh;
    Rigidbody body;

    protected bool attachToEnemy = false;

    public bool IsInPickupAnimation { get; set; }

    public Collider MainCollider;

    /// <summary>
    /// Zeroes the highlight and writes it to every material at once instead of waiting for Update,
    /// caching the renderers if Init has not run yet.
    /// </summary>
    public void AvailablePickupEffectReset()
    {
        pickupEffectIntensity = 0;

        if (mesh == null)
        {
            mesh = GetComponentsInChildren<Renderer>();
        }

        foreach (Renderer re in mesh)
        {
            foreach (Material mat in re.materials)
            {
                mat.SetFloat("_Focus", pickupEffectIntensity);
            }
        }
    }

    public bool IsReserved;

    public Vector3 StartPosition;

    /// <summary>
    /// Rolls ammo from the gun prefab's range, tripled under MoreBullets; integer Random.Range
    /// excludes the maximum, so ammoMin 4 and ammoMax 8 give 4 to 7, or 12 to 23 when tripled.
    /// </summary>
    public virtual void Awake()
    {
        if (gunPrefab.GetComponent<Gun>() != null && ammoCount < 0)
        {
            Gun gun = gunPrefab.GetComponent<Gun>();
            float ammoMultiplier = GameplayModifiers.CURRENT.MoreBullets ? 3f : 1f;
            SetAmmoCount(UnityEngine.Random.Range((int)(gun.ammoMin * ammoMultiplier), (int)(gun.ammoMax * ammoMultiplier)));
        }

        InitSoundsPrefabs();

        ResetLocalPosition = true;
    }

    protected virtual void InitSoundsPrefabs()
    {
        if (ShatterSoundPrefab == null)
            ShatterSoundPrefab = AudioManager.AudioClipsGameObjects["Sounds/shatterable_shatter"];

        if (BounceSoundPrefab == null)
            BounceSoundPrefab = AudioManager.AudioClipsGameObjects["Sounds/gun_bounce_off_wall"];
    }

    /// <summary>
    /// Collision queued by OnCollisionEnter; only the first one reported before the next
    /// FixedUpdate is kept, and later ones are dropped.
    /// </summary>
    private Collision collisionToBeHandled = null;
    private bool shatterOnNextFixedUpdate = false;
    private Vector3 shatterOnNextFixedUpdateCenter = Vector3.zero;
    public bool ResetLocalPosition { get; set; }

    public virtual void Start()
    {
        Init();
    }

    protected virtual int GetPickupLayer()
    {
        return LayerMask.NameToLayer("Pickups");
    }

    protected RigidBodyDefinition rigidBodyDefinition;

    /// <summary>
    /// Puts the object into its ground state. It hides the debris and files the object under
    /// Folders.Pickups unless it is enemy-held or unpickable by enemies. It sets the pickup layer,
    /// or for an enemy-held object optionally calls ResetLocalTransform. Then it tags the object
    /// GroundGun and caches renderers, body and start pose.
    /// </summary>
    public void Init()
    {
        //stop displaying the shattered part
        if (deactivateShatteredInstance && shatteredInstance != null)
        {
            shatteredInstance.SetActive(false);
        }

        //shuttle it to the pickup folder
        if (!unpickableByEnemy && !attachToEnemy)
        {
            transform.parent = Folders.Pickups;
        }

        if (!attachToEnemy)
        {
            gameObject.layer = GetPickupLayer();
        }
        else if (ResetLocalPosition)
        {
            transform.ResetLocalTransform();
        }

        gameObject.tag = "GroundGun";

        // Only the component is added here; GunPickupCollider sets up its own layer, tag and
        // trigger sphere in its Start. An existing one anywhere below is reused.
        if (AddSphericalPickupCollider)
        {
            GunPickupCollider pickupCollider = GetComponentInChildren<GunPickupCollider>();

            if (pickupCollider == null)
            {
                GameObject pickupColliderChild = new GameObject();
                pickupColliderChild.transform.parent = transform;
                pickupColliderChild.transform.localPosition = Vector3.zero;
                pickupColliderChild.name = "Collider";
                pickupColliderChild.AddComponent<GunPickupCollider>();
            }
        }

        pickupEffectIntensity = 0;

        mesh = GetComponentsInChildren<Renderer>();

        IsReserved = false;
        body = GetComponent<Rigidbody>();

        StartPosition = transform.position;
        lastPosition = transform.position;
        lastRotation = transform.rotation;
    }

    /// <summary>
    /// Materials get the current intensity before the fade-out runs every frame, so a highlight
    /// lasts only while AvailablePickupEffectFadeIn keeps being called. Up 6 and down 2 per
    /// unscaled second nets 4, reaching 1 in about 0.25 s.
    /// </summary>
    public virtual void Update()
    {
        if (pickupEffectIntensityChanged)
        {
            foreach (Renderer re in mesh)
            {
                foreach (Material mat in re.materials)
                {
                    mat.SetFloat("_Focus", pickupEffectIntensity);
                }
            }
        }

        AvailablePickupEffectFadeOut();

        if (body != null)
        {
            // Once the body slows below 2 units per second it no longer stuns enemies it touches;
            // SetJustThrownByPlayer turns this back on.
            if (body.velocity.magnitude < 2) stunsOnEnemyCollision = false;

            oldVelocity = body.velocity;
        }

        if (pickupTimer < pickupDelay)
        {
            pickupTimer += Time.deltaTime;
        }

        if (used)
        {
            shatterSafeTime -= Time.deltaTime;
        }

        if (pickupEffectIntensity > 1)
        {
            pickupEffectIntensity = 1;
        }

        justThrownByPlayerTime -= Time.deltaTime;

        if (detachTimer)
        {
            detachTime -= Time.deltaTime;

            if (detachTime <= 0)
            {
                DetachFromEnemy();

                detachTimer = false;
                detachTime = 0;
            }
        }
    }

    /// <summary>
    /// The queued collision is handled before the queued shatter, so a Shatter raised by
    /// HandleCollision executes in this same step; the transform snapshot is taken last.
    /// </summary>
    void FixedUpdate()
    {
        if (collisionToBeHandled != null)
        {
            HandleCollision(collisionToBeHandled);
            collisionToBeHandled = null;
        }

        if (shatterOnNextFixedUpdate)
        {
            shatterOnNextFixedUpdate = false;
            ShatterInternal(shatterOnNextFixedUpdateCenter);
        }

        lastPosition = transform.position;
        lastRotation = transform.rotation;
        positionHasBeenRevertedCounter--;
    }

    void RevertPosition()
    {
        if (positionHasBeenRevertedCounter < 0)
        {
            transform.position = lastPosition;
            transform.rotation = lastRotation;
            positionHasBeenRevertedCounter = 1;
        }
    }

    void OnCollisionEnter(Collision col)
    {
        if (collisionToBeHandled == null)
        {
            collisionToBeHandled = col;
        }
    }

    /// <summary>
    /// Skipped during the pickup tween. Bounce volume grows with impact speed and caps at 1: a
    /// speed of 10 gives 10/40 + 0.5 = 0.75, and 20 or more gives 1.
    /// </summary>
    void HandleCollision(Collision col)
    {
        if (col.collider == null)
            return;

        if (IsInPickupAnimation)
            return;

        if (col.relativeVelocity.magnitude > 1 && col.collider.gameObject.layer == LayerMask.NameToLayer("Environment"))
        {
            var sound = AudioManager.Instance.PlaySound(BounceSoundPrefab, transform.position, 0);

            if (sound != null)
            {
                sound.volume = Mathf.Min((col.relativeVelocity.magnitude / 40f + .5f), 1);
            }
        }


        // A bullet only spawns crystal particles at the first contact, oriented to its normal, and
        // returns before the shatter and settling steps.
        if (col.gameObject.GetComponent<Bullet>() != null)
        {
            StaticParticles.InstantiateParticles(StaticParticles.CURRENT.BlackCrystalShatterParticles, col.contacts[0].point,
                        Quaternion.FromToRotation(Vector3.up, col.contacts[0].normal), null);
            return;
        }

        //we hit the ground loose safety
        if (used && shatterSafeTime < 0)
        {
            Shatter(col.contacts[0].point);
        }

        // Settling: a body slower than 2 is stopped and switched to discrete collision;
        // SetJustThrownByPlayer restores continuous mode.
        Rigidbody rb = GetComponent<Rigidbody>();

        if (rb != null)
        {
            if (rb.velocity.magnitude < 2)
            {
                rb.velocity = Vector3.zero;
                rb.collisionDetectionMode = CollisionDetectionMode.Discrete;
            }
        }
    }

    /// <summary>
    /// Refuses while disabled or while a shatter is already queued. The first call hands gunPrefab
    /// to HandManager and tweens this object for 0.2 s of unscaled time to a point just below and
    /// left of the player in camera space; the tween's completion destroys it. Any later call
    /// shatters it and returns false.
    /// </summary>
    public virtual bool Pickup()
    {
        if (!isActiveAndEnabled || shatterOnNextFixedUpdate)
        {
            return false;
        }

        pickupEffectIntensity = 0;

        //first grab
        if (!used)
        {
            GameObject player = GameObject.FindWithTag("Player");

            HandManager.THIS.Pickup(this, gunPrefab, player.transform);
            used = true;

            const float animDuration = 0.2f;
            var tweenParams = new TweenParms()
                .Prop("position", player.transform.position + CameraManager.Instance.StandardCameraTransform.rotation * new Vector3(-0.1f, -0.2f, 0))
                .Prop("rotation", CameraManager.Instance.StandardCameraTransform.rotation * Quaternion.Euler(1720, 1720, 1720))
                .Ease(global::Holoville.HOTween.EaseType.Linear)
                .UpdateType(UpdateType.TimeScaleIndependentUpdate)
                .AutoKill(true)
                .OnComplete(new TweenDelegate.TweenCallback(OnWeaponPickupAnimationComplete));

            HOTween.To(transform, animDuration, tweenParams);

            IsInPickupAnimation = true;

            // Both colliders and this component are turned off, so Update and FixedUpdate stop and
            // any queued collision or shatter stays unprocessed during the tween.
            Collider c = GetComponent<Collider>();
            if (c != null)
            {
                c.enabled = false;
            }

            if (MainCollider != null)
            {
                MainCollider.enabled = false;
            }
            this.enabled = false;

            if(AchievementManager.Instance != null)
                AchievementManager.Instance.WeaponAchievement.CleanCurrentWeapon();

            return true;
        }
        //already used!
        else
        {
            PlayerActions.ShakeGlowReaction();
            Shatter();
            return false;
        }
    }

    /// <summary>
    /// Under OnlyOneBullet any count above 1 becomes 1, so 12 is stored as 1, while 0 and 1 are
    /// left as given.
    /// </summary>
    public void SetAmmoCount(int count)
    {
        ammoCount = count;

        if (ammoCount > 1 && GameplayModifiers.CURRENT.OnlyOneBullet)
        {
            ammoCount = 1;
        }
    }

    //Automatically uses current object's transform as a shatter origin
    public void Shatter()
    {
        Shatter(transform.position);
    }


    //The Idea behind is: "only the first shatter command is active". therefor we can call shatter from FixedUpdate() or HandleCollision() without worrying about powerups received from the "other" call. also we can call shatter instantly e.g. If player pockets his current weapon while it is flying through the air.
    public void Shatter(Vector3 center)
    {
        // A request is taken only when none is pending; FixedUpdate clears the flag when it runs
        // ShatterInternal.
        if (!shatterOnNextFixedUpdate)
        {
            shatterOnNextFixedUpdateCenter = center;
            shatterOnNextFixedUpdate = true;
        }
    }

    /// <summary>
    /// With debris available, the pieces are moved into Folders.Debris and thrown apart. Nearby
    /// enemy bodies are then stunned, and this object and the debris root are destroyed whether or
    /// not debris existed.
    /// </summary>
    protected virtual void ShatterInternal(Vector3 origin)
    {
        if (shattered) {
            return;
        }

        // With no Rigidbody and no enemy attachment, this only re-queues a shatter and returns
        // before anything is shown or destroyed.
        if (shatteredInstance != null && GetComponent<Rigidbody>() == null && !attachToEnemy)
        {
            Shatter();
            return;
        }

        // A missing recorder is only logged; shattering continues.
        LanridorThis thisGameObjectRecorder = GetComponentInChildren<LanridorThis>();
        if (thisGameObjectRecorder == null)
            Debug.LogError("warning! object: " + gameObject.name + " is not recorded, but should be!");


        origin = (origin + transform.position) / 2;
        //spawn the shattered instance
        gameObject.ReleaseRecorders();

        if (shatteredInstance != null)
        {
            shatteredInstance.SetActive(true);
            shatteredInstance.transform.parent = Folders.Debris;

            Rigidbody rb = GetComponent<Rigidbody>();

            Vector3 v = rb != null ? rb.velocity : Vector3.zero;
            Vector3 diff;

            Rigidbody[] rigidbodies = shatteredInstance.GetComponentsInChildren<Rigidbody>();

            Vector3 bodiesCenter = Vector3.zero;
            int bodiesCount = 0;
            // Centroid of the debris pieces, used as the point they fly away from; it stays at
            // zero when there are none.
            foreach (Rigidbody bodyPart in rigidbodies)
            {
                bodiesCount += 1;
                bodiesCenter += bodyPart.transform.position;
            }

            if (bodiesCount != 0)
            {
                bodiesCenter /= bodiesCount;
            }

            foreach (Rigidbody bodyPart in rigidbodies)
            {
                // Pieces inherit a tenth of the pickup's velocity: a gun flying at 20 leaves
                // pieces moving at 2.
                bodyPart.velocity = v / 10;
                bodyPart.mass = 0.15f;
                bodyPart.angularDrag = 0;
                bodyPart.interpolation = RigidbodyInterpolation.Interpolate;

                diff = bodyPart.transform.position - bodiesCenter;
                // Outward impulse from the centroid; a piece sitting exactly at the centroid gets
                // a zero direction and only the random torque.
                bodyPart.AddForce(diff.normalized * 0.25f, ForceMode.Impulse);
                bodyPart.AddTorque(UnityEngine.Random.insideUnitSphere * 1f);

                if (bodyPart.gameObject.GetComponent<AnimHDRPhase>() == null)
                {
                    AnimHDRPhase animHDR = AnimHDRPhase.AddAnimHDRPhaseComponent(bodyPart.gameObject, 0f, 2f, .125f, null);
                    animHDR.DestroyOnAnimEnd = true;
                }

                // Each piece is moved out of the debris root, so destroying that root below leaves
                // the pieces in the scene.
                bodyPart.transform.parent = Folders.Debris;

                LanridorThis thisBodyPartRecorder = bodyPart.gameObject.GetComponent<LanridorThis>();
                if (thisBodyPartRecorder == null)
                    Debug.LogError("warning! object: " + gameObject.name + " is not recorded, but should be!");
            }

            AudioManager.Instance.PlaySound(ShatterSoundPrefab, transform.position);

            shattered = true;
        }

        StunEnemiesAround(transform.position, 1);

        Destroy(gameObject);
        Destroy(shatteredInstance);
    }

    /// <summary>
    /// Stuns each enemy body in the sphere once, even when several of its parts overlap, pushing
    /// along the line from the point to the first of its parts in the results.
    /// </summary>
    public void StunEnemiesAround(Vector3 point, float radius)
    {
        Collider[] hits = Physics.OverlapSphere(point, radius);
        List<BriraroAiBody> processedBodies = new List<BriraroAiBody>();

        for (int i = 0; i < hits.Length; i++)
        {
            BriraroAiBodyPart bodyPart = hits[i].gameObject.GetComponent<BriraroAiBodyPart>();
            if (bodyPart != null)
            {
                if (processedBodies.Contains(bodyPart.GetBody()))
                    continue;

                bodyPart.GetBody().Stun(bodyPart.transform.position - point);
                processedBodies.Add(bodyPart.GetBody());
            }
        }
    }

    /// <summary>
    /// Called by the tween's OnComplete when the 0.2 s flight ends; the pickup object is removed
    /// because Pickup already handed gunPrefab to HandManager.
    /// </summary>
    public virtual void OnWeaponPickupAnimationComplete()
    {
        IsInPickupAnimation = false;

        this.gameObject.ReleaseRecorders();
        Destroy(gameObject);
    }

    /// <summary>
    /// Shortens the pickup delay to 0.01 s and ends the thrown window, since 0 fails the &gt; 0
    /// test in JustThrownByPlayer.
    /// </summary>
    public void MakeInstantlyPickable()
    {
        pickupDelay = 0.01f;
        justThrownByPlayerTime = 0;
    }

    /// <summary>
    /// With used set, a later Pickup shatters this instead of handing it over.
    /// </summary>
    public void MakeUnpickable()
    {
        ammoCount = 0;
        used = true;
    }

    /// <summary>
    /// Turns the pickup into an in-hand weapon on the Weapon layer and untagged so it no longer
    /// reads as GroundGun. Only the GunPickupCollider component is removed, not its child object or
    /// collider.
    /// </summary>
    public virtual void StripToUseAsAWeapon()
    {
        gameObject.layer = LayerMask.NameToLayer("Weapon");
        gameObject.tag = "Untagged";

        Destroy(GetComponentInChildren<GunPickupCollider>());

        Rigidbody r = GetComponent<Rigidbody>();
        if (r != null)
        {
            r.interpolation = RigidbodyInterpolation.None;
        }
        
        used = true;
    }

    public bool CanShatterWithBriraroAiBody(int InstanceID)
    {
        return !(InstanceID == OwnerID);
    }

    /// <summary>
    /// Both branches enable stunning until the body slows below 2. True opens a 0.3 s thrown window
    /// and needs a Rigidbody; false sets -100.3 so the window stays closed.
    /// </summary>
    public void SetJustThrownByPlayer(bool v = true)
    {
        if (v)
        {
            GetComponent<Rigidbody>().collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
            justThrownByPlayerTime = 0.3f;
            stunsOnEnemyCollision = true;
        }
        else
        {
            justThrownByPlayerTime = -100.3f;
            stunsOnEnemyCollision = true;
        }
    }

    public bool JustThrownByPlayer()
    {
        return justThrownByPlayerTime > 0;
    }

    /// <summary>
    /// Called repeatedly while the pickup should glow; adds 6 per unscaled second, clamped at 1,
    /// and flags Update to write the materials.
    /// </summary>
    public void AvailablePickupEffectFadeIn()
    {
        pickupEffectIntensityChanged = true;
        pickupEffectIntensity += Time.unscaledDeltaTime * 6f;

        if (pickupEffectIntensity > 1) pickupEffectIntensity = 1;
    }
    /// <summary>
    /// Drops 2 per unscaled second; once the value is below one frame's drop it snaps to 0 and
    /// stops Update's material writes. At 60 fps that threshold is about 0.033.
    /// </summary>
    public void AvailablePickupEffectFadeOut()
    {
        pickupEffectIntensityChanged = true;
        pickupEffectIntensity -= Time.unscaledDeltaTime * 2f;

        if (pickupEffectIntensity < Time.unscaledDeltaTime * 2f)
        {
            pickupEffectIntensity = 0;
            pickupEffectIntensityChanged = false;
        }
    }

    public virtual void EnableColliders()
    {
        Collider c = gameObject.GetComponent<Collider>();

        if (c != null)
        {
            c.enabled = true;
        }

        if (MainCollider != null)
        {
            MainCollider.enabled = true;
        }
    }

    bool detachTimer = false;
    float detachTime = 0;

    public virtual void OnEnemyPickup()
    {

    }

    /// <summary>
    /// Mirrors the detach timer, so an attachment made with detachTime 0 reads as not attached.
    /// </summary>
    public bool IsAttachedToEnemy { get { return detachTimer; } }

    /// <summary>
    /// AttachToEnemy resets this to false, so set the override after attaching.
    /// </summary>
    public bool OverrideDetachVelocity { get; set; }
    public Vector3 DetachVelocityOverride { get; set; }
    public Vector3 DetachAngularVelocityOverride { get; set; }

    /// <summary>
    /// With tricky set, the object is parented first and the pose is local; otherwise the pose is
    /// set in world space and kept through SetParent. The Rigidbody is saved and destroyed so the
    /// object follows its parent. A nonzero detachTime starts the countdown in Update.
    /// </summary>
    public virtual void AttachToEnemy(Transform parent, Vector3 position, Quaternion rotation, float detachTime = 0, bool tricky = false)
    {
        if (tricky)
        {
            transform.SetParent(parent);
            transform.localPosition = position;
            transform.localRotation = rotation;
        }
        else
        {
            transform.position = position;
            transform.rotation = rotation;
            transform.SetParent(parent);
        }

        attachToEnemy = true;
        Rigidbody rb = GetComponent<Rigidbody>();

        if (rb != null)
        {
            rigidBodyDefinition = new RigidBodyDefinition(rb);
            Destroy(rb);
        }

        gameObject.SetLayerRecursively(LayerMask.NameToLayer("DeadEnemies"));

        if (detachTime != 0)
        {
            detachTimer = true;
            this.detachTime = detachTime;
        }

        OverrideDetachVelocity = false;
    }

    public DetachEventDelegate OnDetachEventDelegate;

    /// <summary>
    /// Rebuilds the body only when a saved definition exists. Without an override, it takes the
    /// parent's velocity and ten times its angular velocity, so a parent must still be set. The
    /// object is then filed under Pickups and listeners are notified.
    /// </summary>
    public virtual void DetachFromEnemy()
    {
        if (rigidBodyDefinition != null)
        {
            var rb2 = rigidBodyDefinition.AddRigidbody(gameObject);

            if (OverrideDetachVelocity)
            {
                rb2.angularVelocity = DetachAngularVelocityOverride;
                rb2.velocity = DetachVelocityOverride;
            }
            else
            {
                var rb = transform.parent.GetComponent<Rigidbody>();

                if (rb != null)
                {
                    rb2.angularVelocity = rb.angularVelocity * 10;
                    rb2.velocity = rb.velocity;
                }
            }
        }

        transform.SetParent(Folders.Pickups);

        Collider c = GetComponent<Collider>();
        if (c != null)
        {
            c.enabled = true;
        }

        gameObject.SetLayerRecursively(LayerMask.NameToLayer("Pickups"));

        detachTimer = false;

        if (OnDetachEventDelegate != null)
        {
            OnDetachEventDelegate.Invoke(this);
        }
    }
}
