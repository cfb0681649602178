/*
 * Turns one Attack into a timed burst. Attack starts the burst through Fire, and Update then
 * shoots every attackDelay seconds for seriesLength seconds. During the burst, time is slowed
 * through TimeControl and the attack shifter, and both are restored once the burst ends.
 * ShootBulletsLol spends one round per shot and throws the gun when none are left.
 */
using UnityEngine;

public class UziGun : Gun
{
    bool attacking = false;

    LayerMask mask;
    public float seriesLength = 5.0f;
    float lastSeriesStart = -1000;

    protected override void Update()
    {
        base.Update();
        
        // Burst window example: with seriesLength 5 and a start at t=10, shots continue until
        // t=15.
        if (Time.time - lastSeriesStart < seriesLength)
        {
            attackTimeShifter.CurrentTimeModifier = 0.1f;
            TimeControl.forcedTimeScale = 0.3f;
            if (Time.time - lastAttackTime > attackDelay)
            {
                if (ammoCount != 0)
                {
                    ShootBulletsLol();
                    lastAttackTime = Time.time;
                }
                else
                {
                    // Moving the start far into the past makes the window check fail on the next
                    // frame, so the burst ends early when ammo runs out.
                    lastSeriesStart -= 10000;
                }
            }
            attacking = true;
        }
        else
        {
            TimeControl.forcedTimeScale = -1;
            attacking = false;
            attackTimeShifter.CurrentTimeModifier = 0f;
        }
    }

    /// <summary>
    /// Fire does not shoot directly; it only opens the burst window and stores the mask for the
    /// shots fired from Update.
    /// </summary>
    protected override void Fire(Ray ray, LayerMask mask, Gun weapon = null)
    {
        if (ammoCount > 0)
        {
            lastSeriesStart = Time.time;
        } else {
            ThrowNoAmmo();
        }
        this.mask = mask;

    }

    public override void Attack(Ray ray, LayerMask mask)
    {
        // Blocking new attacks while attacking is true stops a second Attack from restarting the
        // burst window.
        if (state != WeaponState.Thrown && !attacking)
        {
            lastAttackTime = Time.time;
            TimeControl.GetNewSimplifiedTimeShifter(attackTimeShiftDurationAmount.x, attackTimeShiftDurationAmount.y);
            Fire(ray, mask, this);
        }
    }

    void ShootBulletsLol()
    {
        if (ammoCount > 0)
        {
            LaunchAnimationTrigger("Attack");
            Ray ray = CameraManager.Instance.GetCrosshairRay();

            Vector3 aimDirection;
            aimDirection = (GetTargetPoint(ray, mask) - this.GetVirtualMuzzlePosition()).normalized;

            // Spread: insideUnitSphere/40 adds an offset of at most 0.025 to the unit aim vector,
            // which is then renormalised.
            Vector3 randomAimDirection = aimDirection + Random.insideUnitSphere / 40;
            Vector3 endResult = randomAimDirection.normalized;

            SpawnPooledBullet(endResult, bulletPrefab, false, this);

            ammoCount--;
            SpawnMuzzleFlash();
            AudioManager.Instance.PlayClip(SFXAttack, new Vector3?(), 1, AudioManager.Instance.mixerGunshots, 128, false, false, true);
        }
        else
        {
            Throw();
        }
    }
}
