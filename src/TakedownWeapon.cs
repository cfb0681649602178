/*
 * Runs the player's bare-handed melee. Every frame a trial scan along the crosshair ray finds what
 * is in front, highlights it and picks the crosshair and hand pose. Attack repeats the same scan
 * for real once the cooldown allows. AttackWithRayCast sorts one raycast's hits by distance and
 * tries them in a fixed order: direct attack targets, unused pickups, broad pickups and enemy
 * bodies, then used pickups. The result is kept in objectInFront for Update to read. Under ULTRA
 * the scan goes to GlitchUltraPower instead, and hits, pickups and misses each start their own
 * time shift.
 */
using System;
using UnityEngine;
using Utilities.CameraEffects;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class TakedownWeapon : MeleeWeapon
{

    [Header("TakedownWeapon")]
    public LayerMask takedownAttackMask;
    public LayerMask attackMask;
    private bool justAttacked;
    /// <summary>
    /// x and y are passed as the two arguments of TimeControl.GetNewSimplifiedTimeShifter when a
    /// real swing finds nothing.
    /// </summary>
    public Vector2 failedAttackTimeShiftDurationAmount;
    /// <summary>
    /// Same use after a pickup whose Pickup() call succeeds.
    /// </summary>
    public Vector2 pickupTimeShiftDurationAmount;
    /// <summary>
    /// Same use when the pickup is inactive or its Pickup() call returns false.
    /// </summary>
    public Vector2 failedPickupTimeShiftDurationAmount;
    public GameObject SFXKill;
    public PlayerHand PlayerHand;
    private GlitchUltraPower GlitchUltraPower;
    /// <summary>
    /// The Hoverer that PickupGameObject last lit. The previous one is switched off when another is
    /// lit, and this is cleared when a scan finds nothing.
    /// </summary>
    private Hoverer hoverObject;

    private static Comparison<RaycastHit> cbr;
    private static Comparison<RaycastHit> cbs;

    /// <summary>
    /// The ray is cast as far as the larger of this and attackingPlaneRange, and each pass then
    /// filters hits by its own limit.
    /// </summary>
    public float pickupDistance = 1.5f;
    /// <summary>
    /// Outcome of the latest scan, read by Update. UltraAttack sets Null, which Update treats like
    /// None.
    /// </summary>
    private ObjectInFrontOfPlayerType objectInFront = ObjectInFrontOfPlayerType.None;
    /// <summary>
    /// Reset to true at the start of every Update and cleared by PlayNeckcrackSound, so within a
    /// frame only the first call finds it set.
    /// </summary>
    private bool onceperframe = true;

    protected override void Start()
    {
        // Unity runs Start before the first Update, so GlitchUltraPower exists before UltraAttack
        // calls it.
        GlitchUltraPower = new GlitchUltraPower(CameraEffectsManager.Instance["Dummy. Please ignore"], PlayerHand, 0.25f, 5f);
    }

    protected override void Update()
    {
        base.Update();
        onceperframe = true;
        // Dead or level-won players get no probing, so the crosshair and hand keep their last
        // state.
        if (PlayerActions.CURRENT.IsDead() || PlayerActions.CURRENT.state == PlayerState.LevelWin)
            return;

        // Trial scan: nothing is attacked or picked up; outside ULTRA, targets are only
        // highlighted or focused and objectInFront is refreshed.
        AttackWithRayCast(CameraManager.Instance.GetCrosshairRay(), true);

        var handState = PlayerHand.State.Idle;
        var crosshairType = Crosshair2D.Instance.GetCurrentType();
        // Attack-type outcomes show the takedown crosshair, and a pickup shows the hand crosshair
        // with a hovering hand. None, Null and anything else clear the crosshair.
        switch (objectInFront)
        {
            case ObjectInFrontOfPlayerType.Enemy:
            case ObjectInFrontOfPlayerType.Breakable:
            case ObjectInFrontOfPlayerType.Button:
            case ObjectInFrontOfPlayerType.InteractiveObject:
                crosshairType = CrosshairType.Takedown;
                break;
            case ObjectInFrontOfPlayerType.Pickup:
                crosshairType = CrosshairType.Hand;
                handState = PlayerHand.State.Hover;
                break;
            default:
                crosshairType = CrosshairType.None;
                handState = PlayerHand.State.Idle;
                break;
        }
        PlayerHand.HandState = handState;
        // While grabbing, the crosshair is left alone, but the hand state above is still written.
        if (! PlayerHand.IsGrabbing)
            Crosshair2D.Instance.SetCrosshairType(crosshairType);
    }

    public override bool isWeaponReady()
    {
        // Ready only when not thrown and more than attackDelay seconds have passed since
        // lastAttackTime. With attackDelay 0.5 and lastAttackTime 10, it turns true once Time.time
        // passes 10.5.
        if (state != WeaponState.Thrown)
        {
            if (Time.time - attackDelay > lastAttackTime)
            {
                return true;
            }
        }
        return false;
    }

    public override void Attack(Ray ray, LayerMask mask)
    {
        if (isWeaponReady())
        {
            base.Attack(ray, mask);
            AttackWithRayCast(ray, false);
        }
    }

    private void CountAttackAsValid()
    {
        // The only place here that moves lastAttackTime, so only swings that hit an attack target
        // start the cooldown; pickups and misses do not.
        lastAttackTime = Time.time;

    }

    private void UltraAttack(Ray ray)
    {
        if (PlayerActions.CURRENT.ULTRA)
        {
            int j = 0;

            var currentMask = attackMask;

            if (GlitchUltraPower.HoverMode)
                currentMask = LayerMask.GetMask("Enemies");

            RaycastHit[] hits = Physics.RaycastAll(ray, 100f, currentMask.value);
            // RaycastAll returns hits in no set order, so they are sorted nearest first.
            Array.Sort(hits, (h1, h2) => h1.distance.CompareTo(h2.distance));

            for (j = 0; j < hits.Length; j++)
            {
                // The first Environment or Default hit is reported as null and ends the walk, so
                // nothing behind it is passed on. Each hit in front of it is passed with its
                // point, and with no hits at all GlitchUltraPower.Update is not called.
                if (hits[j].collider.gameObject.layer == LayerMask.NameToLayer("Environment") || hits[j].collider.gameObject.layer == LayerMask.NameToLayer("Default") )
                {
                    GlitchUltraPower.Update(Time.unscaledDeltaTime, null, null);
                    break;
                }

                GlitchUltraPower.Update(Time.unscaledDeltaTime, hits[j].collider.gameObject, hits[j].point);
            }
            objectInFront = ObjectInFrontOfPlayerType.Null;

            return;
        }
    }

    private void AttackWithRayCast(Ray ray, bool trialCheck)
    {
        if ( !trialCheck )
            SolidifyRigidbodies(attackingPlaneRange);

        UltraAttack(ray);
        // Under ULTRA the normal scan is skipped, so objectInFront stays Null and no time shift or
        // cooldown is applied here.
        if (PlayerActions.CURRENT.ULTRA)
        {
            return; 
        }
        int i = 0;
        // One ray long enough for both reaches, cast on Unity's default raycast layers. Every pass
        // below reuses these sorted hits.
        RaycastHit[] hits = Physics.RaycastAll(ray, Mathf.Max(pickupDistance, attackingPlaneRange));
        Array.Sort(hits, (h1, h2) => h1.distance.CompareTo(h2.distance));
        for (i = 0; i < hits.Length; i++)
        {
            // Pass 1: direct attack targets within attackingPlaneRange, nearest first. An enemy
            // weapon returns None after reacting, so the scan goes on to farther hits.
            if (hits[i].distance < attackingPlaneRange)
            {
                objectInFront = AttackGameObject(hits[i].collider.gameObject, hits[i].point,
                this.gameObject, trialCheck);

                if (objectInFront != ObjectInFrontOfPlayerType.None)
                {
                    // Only a real hit starts the attack time shift and the cooldown; a trial hit
                    // just ends the scan.
                    if(!trialCheck)
                    { 
                        TimeControl.GetNewSimplifiedTimeShifter(attackTimeShiftDurationAmount.x, attackTimeShiftDurationAmount.y);
                        CountAttackAsValid();
                    }
                    return;
                }

            }
        }

        for (i = 0; i < hits.Length; i++)
        {
            if (hits[i].distance < pickupDistance)
            {
                objectInFront = PickupGameObject(hits[i].collider.gameObject, false, trialCheck);


                if (objectInFront != ObjectInFrontOfPlayerType.None)               
                    return;      

            }
        }

        // Pass 3: for each hit, a pickup through its GunPickupCollider is tried before a broad
        // takedown, and each check uses its own distance limit.
        for (i = 0; i < hits.Length; i++)
        {
            if (hits[i].distance < pickupDistance)
            {
                objectInFront = PickupGameObjectBroad(hits[i].collider.gameObject, false, trialCheck);


                if (objectInFront != ObjectInFrontOfPlayerType.None)
                    return;


            }

            if (hits[i].distance < attackingPlaneRange)
            {
                objectInFront = AttackGameObjectBroad(hits[i].collider.gameObject, hits[i].point,
                    this.gameObject, trialCheck);

                if (objectInFront != ObjectInFrontOfPlayerType.None)
                {
                    if (!trialCheck)
                    {
                        TimeControl.GetNewSimplifiedTimeShifter(attackTimeShiftDurationAmount.x,
                            attackTimeShiftDurationAmount.y);
                        CountAttackAsValid();
                    }
                    return;
                }


            }
        }

        // Passes 4 and 5 repeat the pickup checks for pickups already marked used. Unused pickups
        // and broad takedowns therefore win over used items at any distance.
        for (i = 0; i < hits.Length; i++)
        {

            if (hits[i].distance < pickupDistance)
            {

                objectInFront = PickupGameObject(hits[i].collider.gameObject, true, trialCheck);

                if (objectInFront != ObjectInFrontOfPlayerType.None)               
                    return;

            }
        }

        for (i = 0; i < hits.Length; i++)
        {
            if (hits[i].distance < pickupDistance)
            {
                objectInFront = PickupGameObjectBroad(hits[i].collider.gameObject, true, trialCheck);

                if (objectInFront != ObjectInFrontOfPlayerType.None)
                    return;
            }
        }
        if (hoverObject != null)
        {
            hoverObject.Hover(false);
            hoverObject = null;
        }

        objectInFront = ObjectInFrontOfPlayerType.None;

        // A real swing that hit nothing gets the failed-attack time shift, without calling
        // CountAttackAsValid.
        if (!trialCheck)
            TimeControl.GetNewSimplifiedTimeShifter(failedAttackTimeShiftDurationAmount.x, failedAttackTimeShiftDurationAmount.y);
    }

    protected override void Awake()
    {
        base.Awake();
        if (Crosshair2D.Instance != null) Crosshair2D.Instance.SetCrosshairType(CrosshairType.None);

    }

    public virtual void Pickup(GunPickup pickup, bool silent = false, bool silent2 = false)
    {
        // silent goes to the base pickup; silent2 alone decides whether the hand plays its throw.
        base.Pickup(pickup, silent);

        if (!silent2)
        {
            PlayerHand.Throw();
        }
    }

    private ObjectInFrontOfPlayerType PickupGameObject(GameObject g, bool pickupUsed, bool trialCheck, bool pickupJustThrown = false)
    {
        GunPickup gunP = g.GetComponent<GunPickup>();
        // Hits carrying a GunPickupCollider are refused here and left to PickupGameObjectBroad.
        if (g.GetComponent<GunPickupCollider>() != null)
        {
            return ObjectInFrontOfPlayerType.None;
        }
        if (gunP == null)
        {
            gunP = g.GetComponentInParent<GunPickup>();
        }
        // Only pickups whose used flag equals pickupUsed match. With the default pickupJustThrown
        // false, items for which JustThrownByPlayer() is true are skipped; passing true accepts
        // them either way.
        if (gunP != null && gunP.used == pickupUsed)
        {
            if (gunP.JustThrownByPlayer() == pickupJustThrown || pickupJustThrown)
            {

                // This runs before the modifier checks, so a forbidden item is still highlighted.
                // An item without a Hoverer clears the previous highlight.
                Hoverer h = gunP.GetComponentInChildren<Hoverer>();
                                               
                if (h != null)
                {
                    h.Hover(true);
                    if (hoverObject != null && h != hoverObject)
                    {
                        hoverObject.Hover(false);
                    }
                    hoverObject = h;
                }
                else if (hoverObject != null)
                {
                    hoverObject.Hover(false);
                    hoverObject = null;
                }


                // A forbidden item counts as nothing in front, so the scan moves on to the next
                // hit.
                if (GameplayModifiers.CURRENT.NoWeaponPickup)
                {
                    return ObjectInFrontOfPlayerType.None;
                }
                if (GameplayModifiers.CURRENT.NoGunPickup && gunP.IsGun)
                {
                    return ObjectInFrontOfPlayerType.None;
                }
                if (GameplayModifiers.CURRENT.KatanaOnly && !gunP.IsKatana)
                {
                    return ObjectInFrontOfPlayerType.None;
                }
                if (GameplayModifiers.CURRENT.OnlyGunPickup && !gunP.IsGun)
                {
                    return ObjectInFrontOfPlayerType.None;
                }
                // A real swing takes the item, while a trial only fades in its pickup effect. Both
                // report Pickup.
                if (!trialCheck)
                    PickupGun(gunP);
                else
                {
                    gunP.AvailablePickupEffectFadeIn();
                }
                return ObjectInFrontOfPlayerType.Pickup;
            }
        }
        return ObjectInFrontOfPlayerType.None;
    }


    private ObjectInFrontOfPlayerType PickupGameObjectBroad(GameObject g, bool pickupUsed, bool trialCheck, bool pickupJustThrown = false)
    {
        // Reaches the pickup through the collider's pickupScript. It uses the same used and
        // just-thrown rules and the same modifier checks as PickupGameObject, but does no
        // highlighting.
        if (( g.GetComponent<GunPickupCollider>()) && ( g.GetComponent<GunPickupCollider>().pickupScript.used == pickupUsed))
        {
            if (g.GetComponent<GunPickupCollider>().pickupScript.JustThrownByPlayer() == pickupJustThrown || pickupJustThrown)
            {
                GunPickup gunP2 = g.GetComponent<GunPickupCollider>().pickupScript;
                if (GameplayModifiers.CURRENT.NoWeaponPickup)
                {
                    return ObjectInFrontOfPlayerType.None;
                }
                if (GameplayModifiers.CURRENT.NoGunPickup && gunP2.IsGun)
                {
                    return ObjectInFrontOfPlayerType.None;
                }
                if (GameplayModifiers.CURRENT.OnlyGunPickup && !gunP2.IsGun)
                {
                    return ObjectInFrontOfPlayerType.None;
                }
                if (GameplayModifiers.CURRENT.KatanaOnly && !gunP2.IsKatana)
                {
                    return ObjectInFrontOfPlayerType.None;
                }
                if (!trialCheck)
                    PickupGun(g.GetComponent<GunPickupCollider>().pickupScript);
                else
                {
                    g.GetComponent<GunPickupCollider>().pickupScript.AvailablePickupEffectFadeIn();
                }
                return ObjectInFrontOfPlayerType.Pickup;
            }
        }
        return ObjectInFrontOfPlayerType.None;
    }


    private void PickupGun(GunPickup p)
    {
        if (GameplayModifiers.CURRENT.NoWeaponPickup)
        {
            p.Shatter();
            return;
        }
        if (GameplayModifiers.CURRENT.NoGunPickup && p.IsGun)
        {
            p.Shatter();
            return;
        }
        if (GameplayModifiers.CURRENT.OnlyGunPickup && !p.IsGun)
        {
            p.Shatter();
            return;
        }
        if (GameplayModifiers.CURRENT.KatanaOnly && !p.IsKatana)
        {
            p.Shatter();
            return;
        }
        // Pickup() is only called on an active, enabled component. Success brings the pickup time
        // shift and re-seats the weapon; anything else brings the failed-pickup time shift.
        if (p.isActiveAndEnabled && p.Pickup())
        {
            TimeControl.GetNewSimplifiedTimeShifter(pickupTimeShiftDurationAmount.x, pickupTimeShiftDurationAmount.y);
            CorrectTakedownWeaponPositionAfterPickup();
        }
        else
        {
            TimeControl.GetNewSimplifiedTimeShifter(failedPickupTimeShiftDurationAmount.x, failedPickupTimeShiftDurationAmount.y);
        }
    }

    private void CorrectTakedownWeaponPositionAfterPickup()
    {
        // The weapon is first moved under its grandparent, where desiredHandPosition and an
        // identity rotation are applied. SetParent keeps the world pose by default, so the final
        // move under the hand keeps this pose.
        this.transform.SetParent(this.transform.parent.parent);
        this.transform.localPosition = desiredHandPosition;
        this.transform.localRotation = Quaternion.identity;
        this.transform.SetParent(HandManager.GetHand());
    }

    /// <summary>
    /// Takedown of a living enemy found through a BriraroAiBody on the hit object, used in the pass
    /// after the direct-hit passes.
    /// </summary>
    private ObjectInFrontOfPlayerType AttackGameObjectBroad(GameObject g, Vector3 point, GameObject planeGameObject, bool trialCheck)
    {
        // Needs a body whose controller exists and is alive, with the NoTakedowns modifier off.
        // Anything else returns None, so the caller tries the next hit.
        if ((g.GetComponent<BriraroAiBody>()) && (g.GetComponent<BriraroAiBody>().controller != null) && (!g.GetComponent<BriraroAiBody>().controller.IsDead) && !GameplayModifiers.CURRENT.NoTakedowns)
        {
            if (!trialCheck)
            {
                AnalProbe.ActionListBuilder.Append("h");

                PlayerActions.ShakeGlowReaction(5f);
                // The push goes to the first BriraroAiBodyPart found under the body.
                g.GetComponentInChildren<BriraroAiBodyPart>().TakeDownAttackReaction(GetPushDirection());

                PickupGunFromBodyPart(g.GetComponentInChildren<BriraroAiBodyPart>());
                DampedCameraFollower.Snap();
                PlayNeckcrackSound();
                PlayerHand.Punch();
            }
            else
            {
                g.GetComponent<BriraroAiBody>().AvailablePickupEffectFadeIn();
            }
            return ObjectInFrontOfPlayerType.Enemy;
        }

        return ObjectInFrontOfPlayerType.None;
    }

    private ObjectInFrontOfPlayerType AnihiKurwaLate(GameObject g, Vector3 point, bool trialCheck, bool doTeleport = true)
    {

        if (g.GetComponent<BreakGlass>() != null)
        {
            g.GetComponent<BreakGlass>().Break();
            g.GetComponent<BreakGlass>().InitRadialScattering(point, GetPushDirection().normalized * 20f);
            PlayerActions.ShakeGlowReaction(0.1f);

        }

        if (g.GetComponent<BriraroAiBodyPart>())
        {
            BriraroAiBodyPart BriraroAiBP = g.GetComponent<BriraroAiBodyPart>();

            if (!BriraroAiBP.GetBody().controller.IsDead)
            {
                PlayerActions.ShakeGlowReaction(1f);
                BriraroAiBP.GetBody().Explode();

                if (doTeleport)
                {
                    PlayerActions.TeleportNoRotation(BriraroAiBP.GetBody().transform.position, 1.5f);
                }
                TimeControl.GetNewSimplifiedTimeShifter(0.5f, 1f);
            }
        }

        Bullet bs = g.GetComponent<Bullet>();

        if (bs != null)
        {
            bs.SliceInHalf(Vector3.up, 0f);
            PlayerActions.ShakeGlowReaction(0.5f);
            TimeControl.GetNewSimplifiedTimeShifter(0.1f, 0.4f);
        }

        GunPickup p1 = g.GetComponent<GunPickup>();
        if (p1 == null && g.transform.parent != null)
        {
            p1 = g.transform.parent.GetComponent<GunPickup>();
        }
        if (p1 != null)
        {
            PlayerActions.ShakeGlowReaction(0.5f);
            p1.Shatter();
            TimeControl.GetNewSimplifiedTimeShifter(0.1f, 0.4f);
        }

        return ObjectInFrontOfPlayerType.None;
    }

    private ObjectInFrontOfPlayerType AttackGameObject(GameObject g, Vector3 point, GameObject planeGameObject, bool trialCheck)
    {
        // Checks run in a fixed order on the same object: glass, enemy weapon, enemy body part,
        // button, interactive object. The first that applies decides the result.
        if (g.GetComponent<BreakGlass>() && !GameplayModifiers.CURRENT.NoTakedowns)
        {
            if (!trialCheck)
            {
                g.GetComponent<BreakGlass>().Break();
                g.GetComponent<BreakGlass>().InitRadialScattering(point, GetPushDirection().normalized * 20f);
                PlayerActions.ShakeGlowReaction(5f);
                PlayerHand.Punch();
            }
            return ObjectInFrontOfPlayerType.Breakable;
        }
        // An enemy weapon reacts on a real swing but reports None, so this hit alone starts no
        // cooldown and the scan continues.
        if (g.GetComponent<BriraroAiWeapon>() && !GameplayModifiers.CURRENT.NoTakedowns)
        {
            if (!trialCheck)
            {
                PlayerActions.ShakeGlowReaction(5f);
                g.GetComponent<BriraroAiWeapon>().TakeDownReaction(GetPushDirection());
            }
            return ObjectInFrontOfPlayerType.None;

        }

        BriraroAiBodyPart p = g.GetComponent<BriraroAiBodyPart>();
        if (p == null)
        {
            // Custom head colliders carry no BriraroAiBodyPart, so the part is found through
            // CustomEnemyHead.
            p = CustomEnemyHead.GetBodyPartFromCustomHeadCollider(g);
        }
        
        if (p != null)
        {
            // A dead enemy, a missing controller or the NoTakedowns modifier skips the takedown
            // and falls through to the button and interactive checks on the same object.
            if (p.GetBody().controller != null && (!p.GetBody().controller.IsDead))
            {
                if (!GameplayModifiers.CURRENT.NoTakedowns)
                {
                    if (!trialCheck)
                    {
                        PlayerActions.ShakeGlowReaction(5f);
                        AnalProbe.ActionListBuilder.Append("h");
                        p.TakeDownAttackReaction(GetPushDirection());

                        DampedCameraFollower.Snap();

                        PickupGunFromBodyPart(p);

                        PlayNeckcrackSound();

                        PlayerHand.Punch();
                    }
                    else
                    {
                        p.GetBody().AvailablePickupEffectFadeIn();

                    }
                    return ObjectInFrontOfPlayerType.Enemy;
                }
            }
        }
        // Buttons ignore NoTakedowns. A trial reports Button without pressing it.
        if (g.GetComponent<garbageButton>())
        {
            if (!trialCheck)
            { 
                g.GetComponent<garbageButton>().activateButton();
            }

            return ObjectInFrontOfPlayerType.Button;
        }

        // Only an enabled InteractiveObject that is not yet used counts. A trial focuses it, and a
        // real swing activates it.
        if (g.GetComponent<InteractiveObject>() != null && g.GetComponent<InteractiveObject>().enabled && !(g.GetComponent<InteractiveObject>().Used))
        {
            if (trialCheck)
            {
                g.GetComponent<InteractiveObject>().SetFocus(true);
            }
            else
            {
                g.GetComponent<InteractiveObject>().Activate();
            }
            return ObjectInFrontOfPlayerType.InteractiveObject;
        }
        return ObjectInFrontOfPlayerType.None;
    }

    private void PickupGunFromBodyPart(BriraroAiBodyPart p)
    {
    }

    public override Vector3 GetPushDirection()
    {
        // The player is looked up by tag on every call. With forward (0,0,1) and up (0,1,0), the
        // result is (0,0.2,1) normalized, about (0,0.196,0.981).
        var player = GameObject.FindWithTag("Player");
        return (player.transform.forward + player.transform.up * 0.2f).normalized;
    }

    private void PlayNeckcrackSound()
    {
        if (onceperframe)
        {
            onceperframe = false;
        }
    }

    public override void Throw()
    {
        PlayerHand.Grab();
        HandManager.THIS.RemoveWeapon(true);
    }

    protected override void LaunchDrawingAnimation(Vector3 finalPosition, Quaternion finalRotation)
    {

    }

}
