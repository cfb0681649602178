/*
 * Drives a first-person sword: an invisible pivot object with a child point 5 units ahead is
 * tweened through a swing, and every frame the visible Container is aimed at that child point, so
 * turning the pivot sweeps the blade. Each frame a test pass casts rays along the camera's forward
 * axis and only triggers highlight effects on bullets, pickups and living enemy body parts in
 * reach. An accepted Attack runs the same pass for real: it slices bullets, shatters objects,
 * breaks glass and hits enemies, then starts the swing tweens and a pooled trail. Throwing turns
 * the weapon into a physics pickup and destroys the pivot.
 */
using System.Linq;
using Holoville.HOTween;
using UnityEngine;
using Object = UnityEngine.Object;

public class Katana : MeleeWeapon
{
    /// <summary>
    /// Pivot built in Start and parented to the weapon's grandparent. The swing tweens rotate it,
    /// and Update aims the Container at its child.
    /// </summary>
    private Transform dummy;

    /// <summary>
    /// Child point 5 units along the pivot's local z axis. It is the world point the Container
    /// looks at.
    /// </summary>
    private Transform subdummy;

    private bool isCutting;

    /// <summary>
    /// Rest rotation of the pivot, identical to the one set in Start. SwingReturnAnimation tweens
    /// back to it.
    /// </summary>
    private Quaternion defaultDummyRotation;

    [Header("Katana")]
    public AudioClip[] swingSounds;

    /// <summary>
    /// Reset to false at the start of each ray pass and set true after the first real body-part
    /// hit, so one pass strikes at most one enemy body part.
    /// </summary>
    private bool ignoreBodyParts;

    public Transform TrailSocket;

    public GameObject SwingTrailPrefab;

    private TrailController currentTrailController;


    public Katana()
    {
    }

    /// <summary>
    /// Static, so shared by all katanas: the real-time stamp of the last hit sound, used to limit
    /// hit sounds to one per 0.1 s.
    /// </summary>
    private static float lastSliceSound = 0;

    protected override void Awake()
    {
        base.Awake();
        Crosshair2D.Instance.SetCrosshairType(CrosshairType.Katana);
        force = 5f;
    }

    protected override void Start()
    {
        dummy = new GameObject().transform;
        var subdummytest = new GameObject();
        subdummytest.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        subdummy = subdummytest.transform;
        subdummy.parent = dummy;
        dummy.name = "KatanaAnimationDummy";
        subdummy.gameObject.layer = LayerMask.NameToLayer("Weapon");
        // Needs the weapon to have a grandparent transform; without one this line throws.
        dummy.parent = transform.parent.parent;
        dummy.localPosition = new Vector3(0f, 0f, 0f);
        dummy.localRotation = Quaternion.Euler(281f, 18f, -4f);
        subdummy.localPosition = new Vector3(0f, 0f, 5f);
        defaultDummyRotation = Quaternion.Euler(281f, 18f, -4f);
        // Replaces any clips assigned in the inspector with a single clip, so the random pick in
        // Attack always takes index 0.
        swingSounds = new AudioClip[1]
        {
            AudioManager.AudioClips["Sounds/Source/R_katana_whoosh"],
        };
    }

    protected override void Update()
    {
        // LookAt takes a world position, so the Container points at wherever the tweened pivot has
        // carried its child point.
        Container.transform.LookAt(subdummy.position);
        Container.transform.localRotation *= Quaternion.Euler(0f, 0f, -90f);
        var eulerAngles = Container.localRotation.eulerAngles;
        // Whatever roll the look and the extra -90 degrees produced is overwritten with a fixed
        // -30 degrees, keeping only the look's pitch and yaw.
        eulerAngles.z = -30f;
        Container.transform.localRotation = Quaternion.Euler(eulerAngles);
        base.Update();
        // Test pass: it only fades in highlight effects on reachable targets and cuts nothing.
        this.AttackWithCapsuleCast(true);
    }

    public override void Attack(Ray ray, LayerMask mask)
    {
        if (state == WeaponState.Thrown || !isWeaponReady())
        {
            return;
        }
        AnalProbe.ActionListBuilder.Append("1");
        this.SolidifyRigidbodies(attackingPlaneRange);
        // The real cut runs before the reAttackTimer check, so hits land on every accepted call
        // even while the swing animation cannot restart.
        AttackWithCapsuleCast();
        // Only when the timer has run out does a new swing start, and with it the screen reaction
        // and time shift.
        if (reAttackTimer <= 0f)
        {
            lastAttackTime = Time.time;
            LaunchAttackAnimation();
            PlayerActions.ShakeGlowReaction(2f, 0.5f);
            TimeControl.GetNewSimplifiedTimeShifter(attackTimeShiftDurationAmount.x, attackTimeShiftDurationAmount.y);
        }
        AudioManager.Instance.PlayClip(swingSounds[Random.Range(0, swingSounds.Length)], default, 1f, AudioManager.Instance.mixerSfxEnvironment, 128);
        GameObject obj = PoolerScript.Instance.GetObject(SwingTrailPrefab);
        // The previous trail is released from the socket so it stays where it is while the new one
        // follows TrailSocket.
        if (currentTrailController != null)
        {
            currentTrailController.Parent = null;
        }
        currentTrailController = obj.GetComponent<TrailController>();
        currentTrailController.Parent = TrailSocket;
        base.Attack(ray, mask);
    }

    private void AttackWithCapsuleCast(bool test = false)
    {
        Transform standardCameraTransform = CameraManager.Instance.StandardCameraTransform;
        Vector3 vector = standardCameraTransform.position + standardCameraTransform.right * attackingPlaneWidth * 0.5f;
        Vector3 vector2 = standardCameraTransform.position + standardCameraTransform.right * -1f * attackingPlaneWidth * 0.5f;
        vector -= standardCameraTransform.forward * 0.1f;
        vector2 -= standardCameraTransform.forward * 0.1f;
        Quaternion quaternion = Quaternion.AngleAxis(attackingPlaneAngle, standardCameraTransform.forward);
        vector = quaternion * (vector - standardCameraTransform.position) + standardCameraTransform.position;
        vector2 = quaternion * (vector2 - standardCameraTransform.position) + standardCameraTransform.position;
        // RaycastAll returns hits in no particular order and includes everything along the camera
        // ray up to range plus 0.1.
        RaycastHit[] array = Physics.RaycastAll(new Ray(standardCameraTransform.position, standardCameraTransform.forward), attackingPlaneRange + 0.1f);
        ignoreBodyParts = false;
        for (int i = 0; i < array.Length; i++)
        {
            // Bullets count only within attackingPlaneRange, while other objects count up to range
            // plus 0.1; with range 3, bullets are cut up to 3 and objects up to 3.1.
            if (array[i].distance < attackingPlaneRange * 1f)
            {
                AttackBullets(array[i].collider.gameObject, array[i].point, this.gameObject, test);
            }
            AttackGameObject(array[i].collider.gameObject, array[i].point, this.gameObject, test);
        }
        // Second ray with a fixed 1.7 length, independent of attackingPlaneRange, used only for
        // gun pickups.
        array = Physics.RaycastAll(new Ray(standardCameraTransform.position, standardCameraTransform.forward), 1.7f);
        for (int i = 0; i < array.Length; i++)
        {
            AttackGameObjectOnlyPickups(array[i].collider.gameObject, array[i].point, this.gameObject, test);
        }
    }

    private void AttackGameObjectOnlyPickups(GameObject g, Vector3 point, GameObject planeGameObject, bool test)
    {
        GunPickup component = g.GetComponent<GunPickup>();
        if (component != null)
        {
            if (test)
            {
                component.AvailablePickupEffectFadeIn();
                return;
            }
            PlaySliceSound();
            component.Shatter();
            PlayerActions.ShakeGlowReaction(2f, 5.5f);
        }
    }

    public void AttackBullets(GameObject g, Vector3 point, GameObject planeGameObject, bool test)
    {
        Bullet component = g.GetComponent<Bullet>();
        if (component != null)
        {
            if (test)
            {
                component.AvailablePickupEffectFadeIn();
                return;
            }
            // planeGameObject is the katana itself in these calls, so the bullet is split across
            // the blade's right axis.
            component.SliceInHalf(planeGameObject.transform.right.normalized, 0, true);
            PlayerActions.ShakeGlowReaction(2f, 5.5f);
            if (AchievementManager.Instance != null)
            {
                AchievementManager.Instance.KatanaAchievement.BulletCut();
            }
        }
    }

    public virtual void AttackGameObject(GameObject g, Vector3 point, GameObject planeGameObject, bool test)
    {
        bool clangSound = false;
        // Falls back to a lookup through the custom head collider when the hit object has no
        // body-part component.
        BriraroAiBodyPart briraroAiBodyPart = g.GetComponent<BriraroAiBodyPart>();
        if (briraroAiBodyPart == null)
        {
            briraroAiBodyPart = CustomEnemyHead.GetBodyPartFromCustomHeadCollider(g);
        }
        // The branches are exclusive: the first component found among Shatterable, BreakGlass,
        // GunPickup and body part decides the reaction.
        if (g.GetComponent<Shatterable>() != null)
        {
            if (!test)
            {
                Shatterable component = g.GetComponent<Shatterable>();
                // The cut plane has the blade's up axis as its normal and passes through the
                // midpoint between the blade and the target.
                Plane planarWedge = new Plane(planeGameObject.transform.up, (planeGameObject.transform.position + g.transform.position) * 0.5f);
                component.ShatterPlanar(planarWedge);
                PlaySliceSound();
                clangSound = true;
            }
        }
        else if (g.GetComponent<BreakGlass>() != null)
        {
            if (!test)
            {
                BreakGlass component2 = g.GetComponent<BreakGlass>();
                // Sign chosen by the camera's side: a point 0.5 behind the camera on the glass's
                // positive right side keeps -1, the negative side gives +1, and the sign scales
                // the smallest-dimension normal used for scattering.
                float num = -1f;
                Transform standardCameraTransform = CameraManager.Instance.StandardCameraTransform;
                Vector3 vector = standardCameraTransform.position - standardCameraTransform.forward * 0.5f;
                Vector3 direction = vector - component2.gameObject.transform.position;
                Vector3 right = component2.gameObject.transform.right;
                if (Vector3.Dot(direction, right) < 0f)
                {
                    num = -num;
                }
                component2.Break();
                component2.InitPlanarScattering(point, -planeGameObject.transform.up, -planeGameObject.transform.right, component2.GetSmallestDimensionNormal() * num);
                PlaySliceSound();
                clangSound = true;
            }
        }
        else if (g.GetComponent<GunPickup>() != null)
        {
            if (test)
            {
                g.GetComponent<GunPickup>().AvailablePickupEffectFadeIn();
            }
            else
            {
                PlaySliceSound();
                g.GetComponent<GunPickup>().Shatter();
                clangSound = true;
            }
        }
        else if (briraroAiBodyPart && !ignoreBodyParts && !briraroAiBodyPart.GetBody().controller.IsDead)
        {
            if (test)
            {
                briraroAiBodyPart.GetBody().AvailablePickupEffectFadeIn();
            }
            else
            {
                briraroAiBodyPart.KatanaAttackReaction(GetPushDirection());
                PlaySliceSound();
                clangSound = true;
                ignoreBodyParts = true;
                if (AchievementManager.Instance != null)
                {
                    AchievementManager.Instance.KatanaAchievement.PrimaryKill();
                }
            }
        }
        // Any real hit in the branches above triggers the same screen reaction.
        if (clangSound)
        {
            PlayerActions.ShakeGlowReaction(2f, 5.5f);
        }
    }

    public override Vector3 GetPushDirection()
    {
        // Random x in [-1, 1], y in [0.5, 1] and z = 1; for example (0, 0.5, 1) normalizes to
        // about (0, 0.447, 0.894).
        Vector3 vector = new Vector3(Random.Range(-1f, 1f), Random.Range(0.5f, 1f), 1f);
        vector.Normalize();
        // The Vector3 converts to a Vector4 with w = 0, so the matrix applies the camera's
        // rotation and scale but no translation, and the result is not renormalized.
        vector = CameraManager.Instance.StandardCameraTransform.localToWorldMatrix * vector;
        return vector;
    }

    private void PlaySliceSound()
    {
        // Uses real time, so slowed game time does not stretch the 0.1 s gap between hit sounds.
        if (Time.realtimeSinceStartup > lastSliceSound+0.1f)
        {
            AudioManager.Instance.PlayClip(AudioManager.AudioClips["Sounds/Source/katana_hit"], default, 1f, AudioManager.Instance.mixerSfxEnvironment, 128);
            lastSliceSound = Time.realtimeSinceStartup;
        }
    }

    public override void SpawnThrowAway()
    {
        throwAwaySpawnTransform = Camera.main.transform;
        Vector3 a = throwAwaySpawnTransform.position - Camera.main.transform.position;
        a = Camera.main.transform.forward;
        GameObject throwawayGameObject = GetThrowawayGameObject();
        throwawayGameObject.GetComponent<Rigidbody>().isKinematic = false;
        throwawayGameObject.transform.position = Camera.main.transform.position + a*throwAwaySpawnDistance;
        // Copies the camera's Euler angles and adds 180 degrees of roll.
        throwawayGameObject.transform.rotation = Quaternion.Euler(throwAwaySpawnTransform.rotation.eulerAngles+new Vector3(0f,0f,180f));
        throwawayGameObject.transform.parent = Folders.Pickups;
        // The held weapon is hidden at once, destroyed after 5 s, and then removed from the hand.
        gameObject.SetActive(false);
        gameObject.ReleaseRecorders();
        Destroy(gameObject, 5f);
        HandManager.THIS.RemoveWeapon(true, false);
        if (throwawayGameObject != null)
        {
            Rigidbody component = throwawayGameObject.GetComponent<Rigidbody>();
            // Launches at 45 units per second along the camera's view, spinning at 2 rad/s about
            // the camera's right axis, with the spin capped at 10.
            component.velocity = Camera.main.transform.forward.normalized * 45f;
            component.maxAngularVelocity = 10;
            component.angularVelocity = Camera.main.transform.rotation * new Vector3(2f, 0f, 0f);
            throwawayGameObject.GetComponent<GunPickup>().SetJustThrownByPlayer(true);
            throwawayGameObject.GetComponent<GunPickup>().unpickableByEnemy = false;
            SpawnThrowawayAdditional(throwawayGameObject);
        }
    }

    protected override void LaunchAttackAnimation()
    {
        LaunchAnimationTrigger("Attack");
        float num = 0.9f;
        ClearAnimationTweens();
        // Swing length is 0.9 of attackDelay, and both tweens take 0.3 of that; an attackDelay of
        // 0.5 gives 0.45 and tweens of 0.135 s.
        float num2 = attackDelay * num;
        // Snaps the pivot and the Container to the swing's start pose before tweening them to its
        // end pose.
        dummy.localRotation = Quaternion.Euler(330f, 135f, 0f);
        Container.localPosition = defaultContainerPosition + new Vector3(-0.3f, 0.45f, 0f);
        // Completing the pivot tween chains into SwingReturnAnimation.
        var tweener = HOTween.To(dummy, num2 * 0.3f, new TweenParms().AutoKill(true).Ease(EaseType.Linear).Delay(0f).OnComplete(SwingReturnAnimation).Prop("localRotation", Quaternion.Euler(7f, 326f, 0f)));
        animationTweens.Add(tweener);
        tweener = HOTween.To(Container, num2 * 0.3f, new TweenParms().AutoKill(true).Ease(EaseType.Linear).Delay(0f).Prop("localPosition", new Vector3(0.6f, -0.1f, 0f)));
        animationTweens.Add(tweener);
        Invoke("ActivateTrail", 0.02f);
    }

    private void SwingReturnAnimation()
    {
        float num = 2.9f;
        Holoville.HOTween.Tweener tweener;
        // Return length is 2.9 of attackDelay; an attackDelay of 0.5 gives 1.45, so the pivot
        // waits 0.725 s and then moves for 1.015 s, while the Container moves for 1.45 s straight
        // away.
        float num2 = attackDelay * num;
        // Clears the swing tweens before adding the return tweens, so the two sets never run
        // together.
        ClearAnimationTweens();
        tweener = HOTween.To(dummy, num2 * 0.7f, new TweenParms().AutoKill(true).Ease(EaseType.EaseInOutBack).Delay(num2 * 0.5f).Prop("localPosition", Vector3.zero).Prop("localRotation", defaultDummyRotation));
        animationTweens.Add(tweener);
        tweener = HOTween.To(Container, num2 * 1f, new TweenParms().AutoKill(true).Ease(EaseType.EaseInOutBack).Delay(0f).Prop("localPosition", defaultContainerPosition).Prop("localRotation", defaultContainerRotation));
        animationTweens.Add(tweener);
        Invoke("DeactivateTrail", 0.001f);
    }

    private void ActivateTrail()
    {
        if ((bool)trail)
        {
            trail.isActive = true;
        }
    }

    private void DeactivateTrail()
    {
        if ((bool)trail)
        {
            trail.isActive = false;
        }
    }

    protected override void SpawnThrowawayAdditional(GameObject thrownGun)
    {
        thrownGun.GetComponent<GunPickup>().used = false;
        // The pivot hangs outside the weapon's hierarchy, so it has to be destroyed on its own
        // when the katana is thrown.
        dummy.gameObject.ReleaseRecorders();
        Destroy(dummy.gameObject);
    }
}
