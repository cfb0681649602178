/*
 * Runs a held melee item made of stacked shard chunks that are used up one at a time. Pickup
 * copies the attack settings from a SimpleMeleeWeaponPickup and collects the chunks. The first
 * chunk then sets the hold pose, attack pose and modes. Attack either throws or raycasts, and a
 * hit swings the container with HOTween. In Explode mode a hit also schedules a chunk explosion,
 * which TweenUpdate fires halfway through the swing. The exploded chunk is removed from the list
 * and the next one takes over. When none are left, the weapon is removed from the hand.
 * GetThrowawayGameObject trims the ground pickup to the chunks that are left.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using Holoville.HOTween.Core;


public class SimpleMeleeWeapon : ThrowableItemWeapon
{
    public AudioClip SFXHit;

    /// <summary>
    /// HOTween animates these two values by name, and TweenUpdate copies them onto the Container
    /// each tween step.
    /// </summary>
    public Vector3 CurrentRotation = Vector3.zero;
    public Vector3 CurrentPosition = Vector3.zero;

    protected Vector3 ContainerDefaultLocalPosition;
    protected Vector3 ContainerDefaultLocalRotation;

    protected Vector3 ContainerAttackLocalPosition;
    protected Vector3 ContainerAttackLocalRotation;

    /// <summary>
    /// Current shatter parent chunk that will be created if we attack with us!(Shatter gun pickup counts as shatter as well)
    /// </summary>
    protected GameObject shatteredInstance;

    /// <summary>
    /// List of children shard chunks that will be revealed after first shatter!
    /// </summary>
    protected List<ShardsChunk> ShardsChunks = new List<ShardsChunk>();

    /// <summary>
    /// Amount of damaging throws availible for current weapon
    /// </summary>
    public int AmmoCount { get; private set; }

    /// <summary>
    /// Range value that will be tested when we attack
    /// </summary>
    public float AttackRange { get; private set; }

    /// <summary>
    /// Duration value of attach animation
    /// </summary>
    public float AttackDuration { get; private set; }

    /// <summary>
    /// Force direction of attack prneetration into the enemy. For example when we attack it should be similar to: -transform.up!
    /// </summary>
    public Vector3 PushDirection { get; private set; }

    protected bool exploded;
    protected AudioClip shatterSoundClip;
    protected Material originalShardsMaterial;
    protected ShardsChunk currentChunk;

    /// <summary>
    /// These three fields carry an explosion from ExplodeShatterChunkDelayed to TweenUpdate, which
    /// fires it later.
    /// </summary>
    private bool explodeShatterChunk;
    private Vector3 explosionOrigin = Vector3.zero;
    private float timeToExplosion;

    // This became very bad half a year later and probably neccessary update
    // Why? this is called before mesh renderer of shatted instance is activated
    // This should not be done this way...but because it depends on heavy refactoring of how current sutff works
    // I will leave it for time being
    private bool forceHideOriginalMesh;

    public override void Pickup(GunPickup pickup, bool silent = false)
    {
        // Set before base.Pickup runs, so the base pickup logic sees it already false.
        startRecordingOnPickup = false;

        base.Pickup(pickup, silent);

        SimpleMeleeWeaponPickup knifePickup = pickup as SimpleMeleeWeaponPickup;
        // Any other pickup type leaves the shard chunks, range and timings unset.
        if (knifePickup == null)
        {
            return;
        }

        shatteredInstance = Container.transform.FindChildRecursive(knifePickup.shatteredInstance.name).gameObject;
        AttackRange = knifePickup.attackRange;
        PushDirection = knifePickup.PushDirection;
        AttackDuration = knifePickup.attackDuration;
        attackDelay = knifePickup.attackDelay;
        attackTimeShiftDurationAmount = knifePickup.AttackTimeShiftDurationAmount;

        // The shattered instance is switched on only for the chunk collection and then switched
        // off again, so it stays hidden until a chunk needs it.
        shatteredInstance.SetActive(true);

        shatteredInstance.GetComponentsInChildren(true, ShardsChunks);

        shatteredInstance.SetActive(false);


        // This must come before the Container pose lines below, because SetCurrentChunk is what
        // fills the default position and rotation they read.
        PrepareShatterChunks(ShardsChunks);

        shatterSoundClip = knifePickup.ShatterSoundPrefab.GetComponent<AudioSource>().clip;

        originalShardsMaterial = shatteredInstance.GetComponent<FracturedObject>().SplitMaterial;

        Container.localRotation = Quaternion.Euler(ContainerDefaultLocalRotation);
        Container.localPosition = ContainerDefaultLocalPosition;
        groundObject.SetActive(false);
    }

    protected virtual void SetCurrentChunk(ShardsChunk shardsChunk)
    {
        currentChunk = shardsChunk;

        ContainerDefaultLocalPosition = currentChunk.ContainerDefaultPosition;
        ContainerDefaultLocalRotation = currentChunk.ContainerDefaultRotationEuler;

        ContainerAttackLocalPosition = currentChunk.ContainerAttackPosition;
        ContainerAttackLocalRotation = currentChunk.ContainerAttackRotationEuler;

        // The crosshair is Gun for throw chunks, Katana for cut chunks and Takedown for any other
        // damage mode. Update replaces it on the next frame with its own choice.
        if (currentChunk.attackMode == ShardsChunk.AttackMode.Throw)
        {
            Crosshair2D.Instance.SetCrosshairType(CrosshairType.Gun);
        }
        else
        {
            if (currentChunk.damageMode == ShardsChunk.DamageMode.Cut)
            {
                Crosshair2D.Instance.SetCrosshairType(CrosshairType.Katana);
            }
            else
            {
                Crosshair2D.Instance.SetCrosshairType(CrosshairType.Takedown);
            }
        }

        // Show mesh in case of current chunk HAS imported mesh!
        if (currentChunk.CombinedMesh != null)
        {
            // The shattered instance is shown right away, but the item's own MeshRenderer is
            // hidden only on the next Update through this flag.
            forceHideOriginalMesh = true;
            shatteredInstance.SetActive(true);
            currentChunk.UseChunkAsMeleeWeapon();
        }

    }

    protected virtual ShardsChunk GetNextChunk()
    {
        // Returns the second chunk, because index 0 is the current one. It returns null when one
        // chunk or none is left.
        if (ShardsChunks.Count > 1)
        {
            return ShardsChunks[1];
        }

        return null;
    }

    protected virtual void PrepareShatterChunks(List<ShardsChunk> shardsChunks)
    {
        if (shardsChunks.Count > 0)
        {
            for (int i = 0; i < shardsChunks.Count; i++)
            {
                ShardsChunk shardsChunk = shardsChunks[i];
                // Every chunk is set up as a melee weapon, but only the first becomes current. An
                // empty list leaves currentChunk null.
                shardsChunk.SetAsMeleeWeapon(fovIndependentMaterial);
            }

            SetCurrentChunk(shardsChunks[0]);
        }
    }

    protected virtual void ExplodeShatterChunkDelayed(Vector3 origin)
    {
        explodeShatterChunk = true;
        // The timer restarts from zero, so a new hit before the explosion resets the wait and
        // replaces the origin.
        timeToExplosion = 0.0f;
        explosionOrigin = origin;
    }

    protected virtual void ExplodeShatterChunk(Vector3 origin)
    {
        // On the first explosion only, the intact mesh is hidden and the shards are shown.
        if (exploded == false)
        {
            MeshRenderer boxRenderer = gameObject.GetComponentInChildren<MeshRenderer>();
            boxRenderer.enabled = false;

            shatteredInstance.SetActive(true);

            exploded = true;
        }

        // Index 0 is always the current chunk. It explodes and is then removed, so the next chunk
        // moves to the front.
        ShardsChunks[0].Explode(origin, originalShardsMaterial);

        AudioManager.Instance.PlayClip(shatterSoundClip, null, 0.2f, AudioManager.Instance.mixerSfxEnvironment);

        ShardsChunks.Remove(ShardsChunks[0]);

        // For example, with 3 chunks the third explosion empties the list and the weapon leaves
        // the hand.
        if (ShardsChunks.Count > 0)
        {
            SetCurrentChunk(ShardsChunks[0]);

            currentChunk.UseChunkAsMeleeWeapon();
        }
        else
        {
            HandManager.THIS.RemoveWeapon();
        }
    }

    protected override void Update()
    {
        base.Update();

        bool isKillAttack = false;

        if (isWeaponReady())
        {
            // Each ready frame runs a test raycast with no side effects except the highlight
            // fade-in on a target that can be hit.
            isKillAttack = AttackWithRayCast(CameraManager.Instance.GetCrosshairRay(), true, out Vector3 ixx);
        }

        if (isKillAttack)
        {
            Crosshair2D.Instance.SetCrosshairType(CrosshairType.Takedown);
        }
        else
        {
            // When nothing can be hit, throw chunks show the Gun crosshair and all other chunks
            // show none, which replaces the crosshair from SetCurrentChunk.
            if (currentChunk.attackMode == ShardsChunk.AttackMode.Throw)
            {
                Crosshair2D.Instance.SetCrosshairType(CrosshairType.Gun);
            }
            else
            {
                Crosshair2D.Instance.SetCrosshairType(CrosshairType.None);
            }
        }

        if (forceHideOriginalMesh)
        {
            MeshRenderer boxRenderer = gameObject.GetComponentInChildren<MeshRenderer>();
            boxRenderer.enabled = false;

            forceHideOriginalMesh = false;
        }
    }

    public override void Attack(Ray ray, LayerMask mask)
    {
        // Throw mode throws without checking isWeaponReady or raycasting.
        if (currentChunk.attackMode == ShardsChunk.AttackMode.Throw)
        {
            Throw();
        }
        else
        {
            // A swing, with its time shift, shake and sound, happens only when the ray hits
            // something on a target layer. A miss does nothing at all.
            if (isWeaponReady() && AttackWithRayCast(ray, false, out Vector3 hitPoint))
            {
                TimeControl.GetNewSimplifiedTimeShifter(attackTimeShiftDurationAmount.x, attackTimeShiftDurationAmount.y);
                LaunchAttackAnimation();
                lastAttackTime = Time.time;
                PlayerActions.ShakeGlowReaction(2.0f, 0.5f);

                AnalProbe.ActionListBuilder.Append("0");

                AudioManager.Instance.PlayClip(SFXHit, null, 0.2f, AudioManager.Instance.mixerSfxEnvironment);

                if (currentChunk.attackMode == ShardsChunk.AttackMode.Explode)
                {
                    // The chunk explodes at the raycast hit point once the swing is half done.
                    ExplodeShatterChunkDelayed(hitPoint);
                }
            }

        }
    }

    protected bool AttackWithRayCast(Ray ray, bool test, out Vector3 hitPoint)
    {
        // Only the Enemies, Glass and Pickups layers can be hit.
        int mask = (1 << LayerMask.NameToLayer("Enemies")) | (1 << LayerMask.NameToLayer("Glass")) | (1 << LayerMask.NameToLayer("Pickups"));

        RaycastHit hit = new RaycastHit();
        Physics.Raycast(ray, out hit, AttackRange, mask);

        // When nothing is hit, hitPoint is the default point of an empty RaycastHit.
        hitPoint = hit.point;

        if (hit.collider == null)
        {
            // could not hit anything
            return false;
        }

        // Targets are checked in this order: a living enemy body part, then a gun pickup, then
        // anything on the Glass layer. The first match returns true.
        BriraroAiBodyPart hittedBodyPart = hit.collider.gameObject.GetComponent<BriraroAiBodyPart>();

        if(hittedBodyPart == null)
        {
            hittedBodyPart = CustomEnemyHead.GetBodyPartFromCustomHeadCollider(hit.collider.gameObject);
        }


        // Dead enemies fall through to the pickup and glass checks.
        if (hittedBodyPart != null && !hittedBodyPart.GetBody().controller.IsDead)
        {
            if (test == false)
            {
                // PushDirection is a local vector turned into world space through the main camera.
                // For example, (0,0,1) becomes the camera's forward.
                hittedBodyPart.MeleeeAttackReaction(currentChunk.damageMode, Camera.main.transform.TransformVector(PushDirection));
            }
            else
            {
                hittedBodyPart.GetBody().AvailablePickupEffectFadeIn();
            }

            return true;
        }

        GunPickup gunPickup = hit.collider.gameObject.GetComponent<GunPickup>();
       
        

        if (gunPickup == null)
        {
            // The parent lookup lets a hit on a child collider of a pickup still count.
            gunPickup = hit.collider.gameObject.GetComponentInParent<GunPickup>();
        }

        if (gunPickup != null)
        {
            if (test == false)
            {
                gunPickup.Shatter(hit.point);
            }
            else
            {
                gunPickup.AvailablePickupEffectFadeIn();
            }
            return true;
        }

        if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Glass"))
        {
            BreakGlass breakGlass = hit.collider.gameObject.GetComponent<BreakGlass>();

            // A Glass-layer hit returns true even without a BreakGlass component, so it still
            // triggers a swing. In test mode nothing happens to the glass.
            if (breakGlass)
            {
                if (test == false)
                {
                    breakGlass.Break();
                    // Here PushDirection is used untransformed and scaled by 10 as the scatter
                    // vector.
                    breakGlass.GetComponent<BreakGlass>().InitRadialScattering(hit.point, PushDirection * 10.0f);
                }
            }


            return true;
        }


        return false;
    }


    protected override void LaunchAttackAnimation()
    {
        // Earlier tweens are cleared first, so a new swing restarts from the current pose rather
        // than stacking.
        ClearAnimationTweens();
        Tweener angleTweener = HOTween.To(this,
            AttackDuration,
            new TweenParms().AutoKill(true)
            .Ease(EaseType.Linear)
            .Delay(0.0f)
            .Prop("CurrentPosition", ContainerAttackLocalPosition)
            .Prop("CurrentRotation", ContainerAttackLocalRotation)
            .OnComplete(SwingReturnAnimation)
            .OnUpdate(TweenUpdate));

        animationTweens.Add(angleTweener);
    }

    protected virtual void SwingReturnAnimation()
    {
        ClearAnimationTweens();
        // The return swing takes the rest of the attack delay. For example, attackDelay 1.0 and
        // AttackDuration 0.3 give 0.7 seconds back to the default pose.
        Tweener angleTweener = HOTween.To(this,
            attackDelay - AttackDuration,
            new TweenParms().AutoKill(true)
            .Ease(EaseType.Linear)
            .Delay(0.0f)
            .Prop("CurrentPosition", ContainerDefaultLocalPosition)
            .Prop("CurrentRotation", ContainerDefaultLocalRotation)
            .OnUpdate(TweenUpdate));

        animationTweens.Add(angleTweener);
    }

    protected virtual void TweenUpdate()
    {
        Container.localRotation = Quaternion.Euler(CurrentRotation);
        Container.localPosition = CurrentPosition;

        // The explosion timer advances only while a tween is updating. With AttackDuration 0.4, it
        // fires after 0.2 seconds of tween updates.
        if (explodeShatterChunk)
        {
            timeToExplosion += Time.deltaTime;
            if (timeToExplosion >= AttackDuration * 0.5f)
            {
                ExplodeShatterChunk(explosionOrigin);
                explodeShatterChunk = false;
            }
        }
    }

    public override GameObject GetThrowawayGameObject()
    {
        // With no chunks left there is nothing to drop, so the caller gets null.
        if (ShardsChunks.Count == 0)
        {
            return null;
        }

        groundObject.SetActive(true);
        SimpleMeleeWeaponPickup weaponPickup = groundObject.GetComponent<SimpleMeleeWeaponPickup>();

        // A count mismatch means some chunks have exploded. The pickup then shows its shards
        // instead of its intact mesh and keeps only the ones still held.
        if (weaponPickup.ShardsChunks.Count != ShardsChunks.Count)
        {
            MeshRenderer mesh = weaponPickup.GetMeshRenderer();

            mesh.enabled = false;

            weaponPickup.shatteredInstance.SetActive(true);
            weaponPickup.deactivateShatteredInstance = false;

            // The weapon consumes chunks from the front, so the pickup drops the same number from
            // its front. For example, 3 chunks on the pickup and 1 held give delta 2, so indexes 0
            // and 1 are hidden and removed.
            int delta = weaponPickup.ShardsChunks.Count - ShardsChunks.Count;

            for (int i = 0; i < delta; i++)
            {
                weaponPickup.ShardsChunks[i].gameObject.SetActive(false);
            }

            weaponPickup.ShardsChunks.RemoveRange(0, delta);

            for (int i = 0; i < weaponPickup.ShardsChunks.Count; i++)
            {
                ShardsChunk shardsChunk = weaponPickup.ShardsChunks[i];
                shardsChunk.PrepareToThrow();
            }

            // The dropped pickup collides through its remaining chunks and is marked as damaged.
            weaponPickup.UseChunksColliders = true;
            weaponPickup.IsDamaged = true;
        }

        // The thrown pickup kills only when the current chunk's throw damage mode is Kill.
        weaponPickup.isKiller = currentChunk.thorwDamageMode == ShardsChunk.DamageMode.Kill;
        weaponPickup.used = true;
        weaponPickup.OwnerID = 0;
        weaponPickup.SkipOnWeaponPickupAnimationComplete = true;

        return groundObject;
    }
}
