/*
 * A pooled projectile. It is launched with a stored velocity, and its mesh and trail stay hidden
 * until short delays pass. Each frame it spins its mesh and watches for sharp turns, and it
 * returns itself to the pool after three seconds or on impact. The collision callbacks only buffer
 * the first contact, which FixedUpdate then routes by what was hit: glass, shoot-through layers,
 * solid layers, gun pickups or another bullet. Per-shot state is reset in OnPoolExit, not in
 * Awake, because Awake runs only once.
 */
using UnityEngine;

[AddComponentMenu("SUPERHOT/Gun/Bullet")]
public class Bullet : MonoBehaviour, IPoolable
{
    /// <summary>
    /// The lifetime limit in seconds of scaled time; once lifeTime reaches it, Update pools the
    /// bullet.
    /// </summary>
    private const float totalLifeTime = 3f;

    [Header("Components")]
    public Collider BulletCollider;
    public Rigidbody BulletRigidbody;
    public MeshRenderer MeshRenderer;
    public AudioSource AudioSource;
    public RendererWrapper RendererWrapper;

    [Header("Trails")]
    public bool showTrail = true;
    public TrailSocket Trail;
    public float trailSpawnDelay;
    /// <summary>
    /// Latches once the trail delay has elapsed, so TrailSpawnDelayCheck acts only once per shot.
    /// </summary>
    private bool trailEnabled;

    [Header("Particles")]
    public GameObject wallParticlesPrefab;
    public GameObject shotThroughParticlesPrefab;
    public GameObject sliceParticlesPrefab;
    public GameObject enemyImpactParticlesPrefab;
    public GameObject glassImpactParticlesPrefab;

    [Header("Parameters")]
    public float punchingPower = 8f;
    public float bulletShowDelay;
    private bool bulletShown;
    public bool destroyOnEnemyHit = true;
    public bool additionalContinousCheck = false;
    private float additionalCheckTime = 1f;
    private float rotationSpeed = 10000f;
    private float spawnTime;
    /// <summary>
    /// The instance ID of the firing weapon; CanCollide uses it so bullets from one weapon don't
    /// slice each other. The pool writes -2 on entry and -1 on exit.
    /// </summary>
    public int parentWeaponId;
    private Quaternion preservedRotation = Quaternion.identity;
    /// <summary>
    /// The launch velocity, reapplied by RestoreVelocity and HitShootThrough so the bullet keeps
    /// flying after a contact has slowed or turned it.
    /// </summary>
    private Vector3 preservedVelocity = Vector3.zero;
    private Vector3 lastPosition = Vector3.zero;
    private Vector3 lastForward = Vector3.forward;
    /// <summary>
    /// Highlight strength from 0 to 1, written to the material's _Focus property while it is above
    /// zero.
    /// </summary>
    private float pickupEffectIntensity = 0f;
    public BriraroAiController owner;
    private int focusUniformHandle;
    [HideInInspector]
    public Gun Weapon;
    [HideInInspector]
    public int ShotId = -1;

    private float lifeTime = 0f;
    /// <summary>
    /// The first collision seen since the last physics step; FixedUpdate handles it and then clears
    /// it, so each step processes one impact.
    /// </summary>
    private Collision lastColisionInfo;

    /// <summary>
    /// ConfigureBullet hides the mesh and disables the collider, and the collider is switched back
    /// on just after. The mesh stays hidden until BulletShowDelayCheck shows it. Continuous
    /// detection keeps fast bullets from passing through thin colliders.
    /// </summary>
    protected virtual void Awake()
    {
        ConfigureBullet();
        BulletCollider.enabled = true;
        BulletRigidbody.collisionDetectionMode = CollisionDetectionMode.Continuous;
        BulletRigidbody.freezeRotation = true;
        AudioSource.velocityUpdateMode = AudioVelocityUpdateMode.Dynamic;
        AudioSource.dopplerLevel = 5.0f;

        AudioManager.Instance.Audios.Add(gameObject);
        lastForward = transform.forward;
        focusUniformHandle = Shader.PropertyToID("_Focus");
    }

    private void Update()
    {
        BulletShowDelayCheck();
        TrailSpawnDelayCheck();
        // Volume follows the time scale: 0.3 when time is stopped and 0.8 at normal speed.
        AudioSource.volume = 0.3f + 0.5f * Time.timeScale;

        if (BulletRigidbody.velocity != Vector3.zero)
        {
            // The spin is scaled by frame time, so at 10000 degrees per second a 1/60 s frame
            // turns the mesh about 167 degrees.
            float angle = rotationSpeed * Time.deltaTime;
            MeshRenderer.transform.RotateAround(transform.position, transform.forward, angle);
        }

        Vector3 currentVelocity = BulletRigidbody.velocity.normalized;

        // A turn of more than one degree since the last frame is treated as a deflection. A sphere
        // cast of radius 0.1 runs 1.8 units along the old path from the old position, and any
        // enemy body part it finds gets a jump-on reaction. The trail is then unpinned and the
        // wrapped renderer hidden.
        if (Vector3.Angle(currentVelocity, lastForward) > 1f)
        {
            RaycastHit hit = new RaycastHit();
            Physics.SphereCast(new Ray(lastPosition, lastForward), 0.1f, out hit, 1.8f);
            if (hit.collider != null)
            {
                BriraroAiBodyPart body = hit.collider.gameObject.GetComponent<BriraroAiBodyPart>();
                if (body != null)
                {
                    body.JumpedOnAttackReaction(lastForward, this);
                }
            }
            UnpinTrails();
            if (RendererWrapper != null && RendererWrapper.Renderer != null)
                RendererWrapper.Renderer.enabled = false;
        }

        // These are stored after the check, so the next frame compares against this frame's
        // position and direction.
        lastPosition = transform.position;
        lastForward = currentVelocity;

        if (RendererWrapper != null)
        {
            if (pickupEffectIntensity != 0)
            {
                RendererWrapper.material.SetFloat(focusUniformHandle, pickupEffectIntensity);
            }
            else
            {
                RendererWrapper.material.Reset();
            }
        }

        // This runs every frame, so a caller must call AvailablePickupEffectFadeIn each frame to
        // raise the highlight. The net gain is 6 - 2 = 4 per second, so it reaches 1 after about
        // 0.25 s.
        AvailablePickupEffectFadeOut();

        lifeTime += Time.deltaTime;
        if (lifeTime >= totalLifeTime)
        {
            DestroyBullet();
        }
    }

    /// <summary>
    /// Sets the velocity and keeps a copy for later restoring. For example, dir (0,0,1) with speed
    /// 40 gives (0,0,40) for both. It also starts recording on the PoolableObject component, which
    /// must be present.
    /// </summary>
    public void LaunchInDirectionWithSpeed(Vector3 dir, float speed)
    {
        BulletRigidbody.velocity = dir * speed;

        preservedRotation = Quaternion.LookRotation(dir);
        preservedVelocity = dir * speed;
        lastForward = transform.forward;
        GetComponent<PoolableObject>().StartRecording();
    }

    public void Straighten(Vector3 snapPosition)
    {
    }

    /// <summary>
    /// Only the first contact is kept; later Enter or Stay calls before FixedUpdate change nothing.
    /// </summary>
    void OnCollisionEnter(Collision col)
    {
        if (lastColisionInfo == null)
            lastColisionInfo = col;
        Straighten(col.contacts[0].point);
    }

    private void OnCollisionStay(Collision col)
    {
        if (lastColisionInfo == null)
            lastColisionInfo = col;
    }

    private void FixedUpdate()
    {
        if (lastColisionInfo != null)
        {
            HandleCollision(lastColisionInfo);
            lastColisionInfo = null;
        }
    }

    protected void HandleCollision(Collision col)
    {
        // A collision whose collider is gone is dropped before any effect runs.
        if (col.collider == null) return;

        UnpinTrails();

        // Every handled impact alerts the AI within a radius of 5 around the bullet.
        BriraroAiManager.CURRENT.AlertInRadius(transform.position, 5f, 0.05f, 2f);

        var breakGlass = col.gameObject.GetComponent<BreakGlass>();

        // Glass breaks and scatters away from the impact. With destroyOnEnemyHit off, HitNoDestroy
        // lets the bullet carry on through.
        if (breakGlass != null)
        {
            breakGlass.Break();
            breakGlass.InitRadialScattering(transform.position, col.relativeVelocity * -1f);
            SpawnParticles(glassImpactParticlesPrefab, col.contacts[0].normal);
            if(destroyOnEnemyHit)
            {
                Hit(col);
            }
            else
            {
                HitNoDestroy(col);
            }
        }
        else if (col.gameObject.layer == LayerMask.NameToLayer("ShootThroughEnvironment"))
        {
            // Ignoring this collider lets the bullet pass on, and HitShootThrough then restores
            // its launch velocity.
            Physics.IgnoreCollision(GetComponent<Collider>(), col.collider);
            HitShootThrough(col);
        }
        else if (
            col.gameObject.layer == LayerMask.NameToLayer("Environment") ||
            col.gameObject.layer == LayerMask.NameToLayer("Default") ||
            col.gameObject.layer == LayerMask.NameToLayer("Smashers")
            )
        {
            // Solid environment layers end the flight with wall particles and an impulse on the
            // hit body.
            SpawnParticles(wallParticlesPrefab, col.contacts[0].normal);
            Hit(col);
        }
        else
        {
            // Anything else pools the bullet first. A gun pickup that is hit shatters and stuns
            // enemies within 3 units. Another bullet from a different weapon, or with ID 0, is met
            // at the contact point and both are sliced apart.
            UnpinTrails();
            Straighten(col.contacts[0].point);
            DestroyBullet();
            if (col.gameObject.GetComponent<GunPickup>() != null)
            {
                GunPickup pickup = col.gameObject.GetComponent<GunPickup>();
                pickup.Shatter();
                pickup.StunEnemiesAround(pickup.transform.position, 3.0f);
                Shatter(col.contacts[0].normal, true);
            }
            else
            {
                Bullet bullet = col.gameObject.GetComponent<Bullet>();
                // CanCollide is called on the other bullet with this one as the argument.
                if (bullet != null && bullet.CanCollide(this))
                {
                    Transform otherBulletT = bullet.transform;
                    Vector3 second = col.contacts[0].point;

                    transform.position = second;
                    otherBulletT.position = second;
                    Vector3 relativeVelocity = col.relativeVelocity;
                    // The direction of the relative velocity sets the plane the fragments spread
                    // in; passing false scatters them randomly.
                    SliceInHalf(relativeVelocity.normalized, 0f, false);
                    Hit(col);

                    if (AchievementManager.Instance != null)
                    {
                        AchievementManager.Instance.WeaponAchievement.BulletDestroyed();
                    }

                    BriraroAiManager.CURRENT.AlertInRadius(transform.position, 5f, 0.2f, 5f);
                }
            }
        }
    }

    /// <summary>
    /// Records the spawn time that the show and trail delays are measured from.
    /// </summary>
    protected void ConfigureBullet()
    {
        spawnTime = Time.time;
        MeshRenderer.enabled = false;
        BulletCollider.enabled = false;
    }

    /// <summary>
    /// Pooled bullets are kinematic, so only a non-kinematic body gets its launch velocity back.
    /// </summary>
    public void RestoreVelocity()
    {
        if (BulletRigidbody != null && !BulletRigidbody.isKinematic)
        {
            BulletRigidbody.velocity = preservedVelocity;
        }
    }

    public Vector3 GetPreservedVelocity()
    {
        return preservedVelocity;
    }

    /// <summary>
    /// Pushes the struck rigidbody along the bullet's direction with an impulse of punchingPower (8
    /// by default) at the contact point, plays the wall-hit sound and pools the bullet.
    /// </summary>
    public virtual void Hit(Collision collision)
    {
        MeshRenderer.enabled = false;
        var rb = collision.gameObject.GetComponent<Rigidbody>();
        if (rb != null)
        {
            rb.AddForceAtPosition(
                BulletRigidbody.velocity.normalized * punchingPower,
                collision.contacts[0].point,
                ForceMode.Impulse);
        }

        AudioManager.Instance.PlaySound(AudioManager.AudioClipsGameObjects["Sounds/bullet_hit_wall"], transform.position);
        Straighten(collision.contacts[0].point);
        UnpinTrails();
        DestroyBullet();
    }

    /// <summary>
    /// Gives the same push as Hit, but instead of pooling the bullet it restores the launch
    /// velocity so the bullet continues.
    /// </summary>
    public virtual void HitNoDestroy(Collision collision)
    {
        var rb = collision.gameObject.GetComponent<Rigidbody>();
        if (rb != null)
        {
            rb.AddForceAtPosition(
                BulletRigidbody.velocity.normalized * punchingPower,
                collision.contacts[0].point,
                ForceMode.Impulse);
        }

        AudioManager.Instance.PlayClip(AudioManager.AudioClips["Sounds/bullet_hit_wall"], transform.position, 1f, AudioManager.Instance.mixerSfxEnvironment, 128, false, false, true);
        RestoreVelocity();
    }

    public void popParticle(Vector3 dir)
    {
        SpawnParticles(wallParticlesPrefab, dir);
    }

    void UnpinTrails()
    {
        if (Trail != null)
        {
            Trail.Unpin();
        }
    }

    /// <summary>
    /// The contact only supplies the normal for the shoot-through particles; the struck object gets
    /// no impulse.
    /// </summary>
    public virtual void HitShootThrough(Collision collision)
    {
        var contactPoint = collision.contacts[0];
        BulletRigidbody.velocity = preservedVelocity;

        AudioManager.Instance.PlayClip(AudioManager.AudioClips["Sounds/Source/bullet_hit_wall"], transform.position, 1f, AudioManager.Instance.mixerSfxEnvironment, 128, false, false, true);

        SpawnParticles(shotThroughParticlesPrefab, contactPoint.normal);
    }

    public void Shatter(Vector3 direction, bool spawnParticles)
    {
        if (spawnParticles)
        {
            SpawnParticles(sliceParticlesPrefab, direction);
        }
        DestroyBullet();
    }

    /// <summary>
    /// The bullet is pooled rather than destroyed; OnPoolEnter then turns off its collider, physics
    /// and audio.
    /// </summary>
    public virtual void DestroyBullet()
    {
        UnpinTrails();
        PoolerScript.Instance.PoolObject(gameObject);
    }

    /// <summary>
    /// Plays the slice sound, spawns fragment bodies at the bullet and pools it.
    /// </summary>
    public void SliceInHalf(Vector3 normal, float angle = 0f, bool slice = true)
    {
        GameObject prefab = null;
        prefab = AudioManager.AudioClipsGameObjects["Sounds/swordsliceAudio"];
        AudioManager.Instance.PlaySound(prefab, gameObject.transform.position);
        Vector3 bulletForward = GetComponent<Rigidbody>().velocity * 0.04f;
        bulletForward = Vector3.zero;
        var instantiatedFragments = StaticParticles.CURRENT.InstantiateBulletFragments(transform);
        pickupEffectIntensity = 0f;
        // The normal is turned around world forward by a random 0 to 90 degrees plus angle. The
        // fragments alternate in sign, so the first flies along the turned normal at 1.5 units per
        // second and the second flies the opposite way.
        Quaternion angleDelta = Quaternion.AngleAxis(Random.Range(0f, 90f) + angle, Vector3.forward);
        var normalA = angleDelta * normal;
        int index = 1;
        if (slice)
        {
            for (int i = 0; i < instantiatedFragments.Count; i++)
            {
                GameObject frag = instantiatedFragments[i];
                Vector3 additionalVelocity = Vector3.zero;
                frag.GetComponent<Rigidbody>().velocity = normalA * 1.5f * index + additionalVelocity + bulletForward;
                additionalVelocity = new Vector3(-additionalVelocity.x, additionalVelocity.y, additionalVelocity.z);
                frag.GetComponent<Rigidbody>().angularVelocity = -additionalVelocity * 10f;
                index = -index;
            }
        }
        else
        {
            // Without slicing, each fragment flies in a random direction at 5 to 10 units per
            // second with a random spin of 50 to 100.
            for (var i = 0; i < instantiatedFragments.Count; i++)
            {
                GameObject frag = instantiatedFragments[i];
                frag.GetComponent<Rigidbody>().velocity = Random.onUnitSphere * Random.Range(5f,10f);
                frag.GetComponent<Rigidbody>().angularVelocity = Random.onUnitSphere * Random.Range(50f, 100f);
            }
        }
        StaticParticles.InstantiateParticles(sliceParticlesPrefab, transform.position, new Quaternion(), Folders.Particles);
        DestroyBullet();
    }

    /// <summary>
    /// Does nothing without a prefab. The particles are turned so their up axis faces direction and
    /// are placed 0.01 units back against it. For example, direction (0,1,0) at (0,2,0) spawns them
    /// at (0,1.99,0).
    /// </summary>
    void SpawnParticles(GameObject particlesPrefab, Vector3 direction)
    {
        if (particlesPrefab == null)
        {
            return;
        }
        Quaternion rot = Quaternion.FromToRotation(Vector3.up, direction);
        StaticParticles.InstantiateParticles(particlesPrefab, transform.position - direction*0.01f, rot, null);
    }

    public void SetParentWeaponId(GameObject parentWeapon)
    {
        parentWeaponId = parentWeapon.GetInstanceID();
    }

    /// <summary>
    /// True when the weapon IDs differ or this bullet's ID is 0. IDs 120 and 120 give false; 120
    /// and 340 give true.
    /// </summary>
    bool CanCollide(Bullet b)
    {
        return b.parentWeaponId != parentWeaponId || parentWeaponId == 0;
    }

    /// <summary>
    /// Adds a random offset one sixth of the speed long, then rescales to the old speed. At speed
    /// 60 the offset has length 10 and the result is still 60.
    /// </summary>
    public void AlterDirection()
    {
        Vector3 velocity = BulletRigidbody.velocity;
        float magnitude = velocity.magnitude;
        BulletRigidbody.velocity = (velocity + Random.onUnitSphere * magnitude / 6.0f).normalized * magnitude;
    }

    /// <summary>
    /// 0.016 s is about one frame at 60 FPS.
    /// </summary>
    public void DelayBulletAndTrailAppearance()
    {
        bulletShowDelay = 0.016f;
        trailSpawnDelay = 0.016f;
    }

    void TrailSpawnDelayCheck()
    {
        if (!trailEnabled && (Time.time - spawnTime >= trailSpawnDelay))
        {
            trailEnabled = true;
            if (showTrail)
            {
                Trail.gameObject.SetActive(true);
            }
        }
    }

    void BulletShowDelayCheck()
    {
        if (bulletShown) { return; }
        // Objects named EnemyBullet always appear with no delay.
        if (gameObject.name == "EnemyBullet")
            bulletShowDelay = 0f;
        if (Time.time - spawnTime >= bulletShowDelay)
        {
            bulletShown = true;
            MeshRenderer.enabled = true;
        }
    }

    /// <summary>
    /// Unscaled time keeps the highlight changing while the time scale is near zero.
    /// </summary>
    public void AvailablePickupEffectFadeIn()
    {
        pickupEffectIntensity += Time.unscaledDeltaTime*6f;
        if(pickupEffectIntensity > 1f)
            pickupEffectIntensity = 1f;
    }

    public void AvailablePickupEffectFadeOut()
    {
        pickupEffectIntensity -= Time.unscaledDeltaTime * 2f;
        if (pickupEffectIntensity < 0f)
            pickupEffectIntensity = 0f;
    }

    /// <summary>
    /// Turns off the script, renderer, audio, collider and physics, so a pooled bullet neither
    /// moves nor collides.
    /// </summary>
    public void OnPoolEnter()
    {
        this.enabled = false;
        MeshRenderer.enabled = false;
        AudioSource.Stop();
        AudioSource.enabled = false;
        BulletCollider.enabled = false;
        BulletRigidbody.isKinematic = true;
        BulletRigidbody.detectCollisions = false;
        parentWeaponId = -2;
        Straighten(lastPosition);
    }

    /// <summary>
    /// Re-enables everything for reuse and restarts the spawn time and lifetime. The mesh and trail
    /// stay hidden until their delays pass again.
    /// </summary>
    public void OnPoolExit()
    {
        this.enabled = true;
        MeshRenderer.enabled = false;
        AudioSource.enabled = true;
        AudioSource.Play();
        BulletCollider.enabled = true;
        BulletRigidbody.isKinematic = false;
        BulletRigidbody.detectCollisions = true;
        BulletRigidbody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
        parentWeaponId = -1;
        lastColisionInfo = null;
        trailEnabled = false;
        bulletShown = false;
        spawnTime = Time.time;
        lifeTime = 0f;
    }

    /// <summary>
    /// Reports readiness while the GameObject itself is inactive.
    /// </summary>
    public bool IsReady()
    {
        return !this.gameObject.activeSelf;
    }
}
