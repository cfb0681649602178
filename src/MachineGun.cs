/*
 * Automatic rifle in which one Attack call starts a burst. Fire records the burst start, and
 * Update then fires a bullet every attackDelay seconds for seriesLength seconds while ammo lasts,
 * holding the time shifter at SeriesTimeModifier during the burst. Each Fire call takes the next
 * id from a static counter cycling through 0 to 9; every bullet of the burst carries it, so
 * achievement tracking can credit kills per burst. Pulling the trigger with zero ammo plays an
 * empty fire and drops the count to -1, and pulling it again at -1 throws the gun.
 */
using UnityEngine;

public class MachineGun : Gun
{
    /// <summary>
    /// True during a burst; it makes Attack ignore new trigger pulls until the burst ends.
    /// </summary>
    private bool attacking;

    private LayerMask mask;

    public float seriesLength = 0.2f;

    /// <summary>
    /// Starts far in the past so no burst runs before the first Fire.
    /// </summary>
    private float lastSeriesStart = -1000f;

    public float SeriesTimeModifier = 0.2f;


    public MachineGun()
    {
    }

    /// <summary>
    /// Static, so shared by all machine guns.
    /// </summary>
    private static int ShotId = 0;
    public override void ReportKill(int shotId = -1)
    {
        if (AchievementManager.Instance != null)
        {
            AchievementManager.Instance.RifleAchievement.PrimaryKill(shotId);
        }
    }

    protected override void Update()
    {
        base.Update();
        if (Time.time - lastSeriesStart < seriesLength)
        {
            attackTimeShifter.CurrentTimeModifier = SeriesTimeModifier;
            // Example: with attackDelay 0.1 and seriesLength 0.2, the first shot fires on the next
            // Update and another once more than 0.1 s has passed, still inside the 0.2 s window.
            if (Time.time - lastAttackTime > attackDelay)
            {
                if (ammoCount > 0)
                {
                    ShootBulletsLol();
                    lastAttackTime = Time.time;
                }
                else
                {
                    // Running out of ammo ends the burst by pushing its start far into the past.
                    lastSeriesStart -= 10000f;
                }
            }
            attacking = true;
        }
        else
        {
            attacking = false;
            attackTimeShifter.CurrentTimeModifier = 0f;
        }
    }

    protected override void Fire(Ray ray, LayerMask mask, Gun weapon = null)
    {
        // Cycles 1 to 9 and then 0; kills stored under a reused id are cleared on the next line.
        if (++ShotId > 9)
            ShotId = 0;
        if (AchievementManager.Instance != null)
        {
            
            AchievementManager.Instance.RifleAchievement.ClearShotKills(ShotId);
        }
        // While drawing, nothing fires; only the mask is stored.
        if (state != WeaponState.Drawing)
        {
            if (ammoCount > 0)
            {
                lastSeriesStart = Time.time;
                // Moves the last shot far into the past so Update fires on its next frame.
                lastAttackTime = Time.time - 1000f;
            }
            else if (ammoCount == 0)
            {
                ammoCount--;
                lastSeriesStart -= 10000f;
                attackTimeShifter.CurrentTimeModifier = 0f;
                attacking = false;
                FireNoAmmo();
            }
            else
            {
                attackTimeShifter.CurrentTimeModifier = 0f;
                ThrowNoAmmo();
            }
        }
        // Stored for Update, which aims every burst shot with it.
        this.mask = mask;
    }

    public override void Attack(Ray ray, LayerMask mask)
    {
        if (state != WeaponState.Thrown && !attacking)
        {
            lastAttackTime = Time.time;
            requiresReclick = false;
            SpeedupWeaponDraw();
            TimeControl.GetNewSimplifiedTimeShifter(attackTimeShiftDurationAmount.x, attackTimeShiftDurationAmount.y);
            // When the gameplay modifier forbids shooting, pulling the trigger throws the gun
            // instead.
            if (!GameplayModifiers.CURRENT.NoShooting)
            {
                Fire(ray, mask, this);
                AnalProbe.ActionListBuilder.Append("3");
            }
            else
            {
                Throw();
            }
        }
    }

    private void ShootBulletsLol()
    {
        // Alerts AI within 10 units of the gun on every bullet.
        BriraroAiManager.CURRENT.AlertInRadius(transform.position, 10f);
        LaunchAttackAnimation();
        Ray ray = CameraManager.Instance.GetCrosshairRay();
        // Aims from the virtual muzzle toward the point hit along the crosshair ray.
        Vector3 vector = (GetTargetPoint(ray, mask)- GetVirtualMuzzlePosition()).normalized;
        Vector3 normalized = vector.normalized;
        SpawnPooledBullet(normalized, bulletPrefab, false, this, ShotId);
        SpawnMuzzleFlash();
        AudioManager.Instance.PlayClip(SFXAttack, default, 1f, AudioManager.Instance.mixerGunshots, 1);
        ammoCount--;
        Recoil();
    }

    protected override void SpawnThrowawayAdditional(GameObject thrownGun)
    {
        attackTimeShifter.CurrentTimeModifier = 0f;
        base.SpawnThrowawayAdditional(thrownGun);
    }

    protected override void SpeedupWeaponDraw()
    {
        weaponDrawTimescale = 9f;
    }

    protected override void LaunchAttackAnimation()
    {
        MachineGunFireAnimation(1f, 1f);
    }

    protected override void LaunchNoAmmoAnimation()
    {
        GenericFireAnimation(0.1f, 0.5f);
    }

    protected override void LaunchDrawingAnimation(Vector3 finalPosition, Quaternion finalRotation)
    {
        if (weaponDrawTweener != null)
        {
            weaponDrawTweener.Kill();
        }
        Transform standardCameraTransform = CameraManager.Instance.StandardCameraTransform;
        // Starts the draw from a fixed offset to the lower left of the camera, rotated relative to
        // the camera's rotation, and then tweens to the final local pose.
        transform.position = standardCameraTransform.position + standardCameraTransform.rotation * new Vector3(-0.35f, -0.2f, 0.65f);
        transform.rotation = standardCameraTransform.transform.rotation * Quaternion.Euler(10f, -30f, -30f);
        weaponLaunchTweener = Holoville.HOTween.HOTween.To(transform, pickupDuration, new Holoville.HOTween.TweenParms().Prop("localPosition", finalPosition).Prop("localRotation", finalRotation).Ease(Holoville.HOTween.EaseType.EaseOutBack).UpdateType(Holoville.HOTween.UpdateType.Update)
            .AutoKill(true)
            .OnStart(OnWeaponDrawStart)
            .OnUpdate(OnWeaponDrawUpdate, new object[0]));
        weaponDrawTimescale = 1f;
        gameObject.SetActive(false);
    }
}
