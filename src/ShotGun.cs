/*
 * Fires a shotgun blast made of one main bullet plus pelletsCount scattered pellets, and tags
 * every bullet with a static shot ID that all ShotGun instances share and that cycles from 0 to 9,
 * so kills can be grouped per blast. Fire clears the kill record for that ID, spawns the bullets
 * and makes them ignore each other. It then plays the shot sound, muzzle flash and recoil, and
 * schedules the reload sound after attackDelay. Kills reported back with a shot ID go to the
 * shotgun achievement. The draw animation starts the gun beside the camera and tweens it into its
 * final pose.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class ShotGun : Gun
{
    public AudioClip SFX_reload_1;
    private float vibratingTime;
    [Range(4, 20)]
    public int pelletsCount = 12;

    /// <summary>
    /// Static, so one counter is shared by every shotgun; Fire uses the current value for the whole
    /// blast and increments it only at the end.
    /// </summary>
    private static int ShotId = 0;

    protected override void Awake()
    {
        base.Awake();
    }

    public override void ReportKill(int shotId = -1)
    {
        if (AchievementManager.Instance != null)
        {
            AchievementManager.Instance.ShotgunAchievement.PrimaryKill(shotId);
        }
    }

    protected override void Fire(Ray ray, LayerMask mask, Gun weapon = null)
    {
        //wraparound shot IDs 0-9
        if (ShotId > 9)
        {
            // Reached only after a blast has pushed the counter to 10, so the IDs in use stay
            // between 0 and 9.
            ShotId = 0;
        }

        // clear the shotkill set for this ID so if kills have occured from it before we can track when it was done
        if (AchievementManager.Instance != null)
        {
            AchievementManager.Instance.ShotgunAchievement.ClearShotKills(ShotId);
        }

        List<GameObject> bullets = new List<GameObject>();
        Vector3 target = (GetTargetPoint(ray, mask) - GetVirtualMuzzlePosition());
        Vector3 vector = target.normalized;
        // Offset has length about 1.16, with random jitter of at most 1/35 (about 0.029), far
        // tighter than the pellet spread.
        Vector3 posOffset = vector * 1.16f + UnityEngine.Random.insideUnitSphere / 35;
        bullets.Add(SpawnPooledBullet(posOffset, bulletPrefab, true, this, ShotId)); //main bullet
        for (int i = 0; i < pelletsCount; i++)
        {
            // Each pellet is the unit aim direction plus a random point within radius 2/15 (about
            // 0.13).
            Vector3 direction = vector + UnityEngine.Random.insideUnitSphere / 15 * 2;
            bullets.Add(SpawnPooledBullet(direction, bulletPrefab, false, this, ShotId)); //additional bullets
        }
        // Every pair of bullets is set to ignore each other; with the default 12 pellets that is
        // 13 bullets and 78 pairs, so the cost grows quadratically with pelletsCount.
        IgnoreCollisions(bullets);

        AudioManager.Instance.PlayClip(this.SFXAttack, null, 0.6f, AudioManager.Instance.mixerGunshots, 1);
        // Invoke calls the method by its name, so renaming playReloadSound silently stops the
        // reload sound.
        base.Invoke("playReloadSound", this.attackDelay);
        SpawnMuzzleFlash();
        Recoil();

        AnalProbe.ActionListBuilder.Append("4");
        ShotId++;
    }

    private void playReloadSound()
    {
        // Skips the sound if the gun was thrown during the attackDelay wait.
        if (state != WeaponState.Thrown)
        {
            AudioManager.Instance.PlayClip(this.SFX_reload_1, null, 1f, AudioManager.Instance.mixerSfxEnvironment, 128);
        }
    }

    protected override void Update()
    {
        base.Update();
    }
    private void IgnoreCollisions(List<GameObject> bullets)
    {
        for (int i = 0; i < bullets.Count; i++)
        {
            for (int j = i + 1; j < bullets.Count; j++)
            {
                bullets[i].GetComponent<Collider>().enabled = true; //we need these enabled while checking for collisions with the collision masks
                bullets[j].GetComponent<Collider>().enabled = true;
                Physics.IgnoreCollision(bullets[i].GetComponent<Collider>(), bullets[j].GetComponent<Collider>(), true);
            }
        }
    }

    protected override void SpeedupWeaponDraw()
    {
        weaponDrawTimescale = 15.0f;
    }

    protected override void LaunchAttackAnimation()
    {
        //recoil
        ShootGunFireAnimation();
    }

    protected override void LaunchNoAmmoAnimation()
    {
        GenericFireAnimation(0.1f, 0.5f);
    }

    protected override void LaunchDrawingAnimation(Vector3 finalPosition, Quaternion finalRotation)
    {
        if (weaponDrawTweener != null) weaponDrawTweener.Kill();

        Transform cameraTransform = CameraManager.Instance.StandardCameraTransform;

        transform.position = cameraTransform.position + cameraTransform.rotation * new Vector3(-0.35f, -0.2f, 0.65f); //right forward point
        transform.rotation = cameraTransform.transform.rotation * Quaternion.Euler(10, -30, -30); //rotated so it's inline with the view dir

        // Moves from the camera-relative start pose to the given local pose over pickupDuration,
        // overshooting slightly with EaseOutBack, and frees itself once finished.
        weaponLaunchTweener = HOTween.To(transform, base.pickupDuration, new TweenParms()
                .Prop("localPosition", finalPosition)
                .Prop("localRotation", finalRotation)
                .Ease(EaseType.EaseOutBack)
                .UpdateType(UpdateType.Update)
                .AutoKill(true)
                .OnStart(new TweenDelegate.TweenCallback(OnWeaponDrawStart))
                .OnUpdate(new TweenDelegate.TweenCallbackWParms(OnWeaponDrawUpdate)));

        // Resets the 15x timescale that SpeedupWeaponDraw sets, so the next draw starts at normal
        // speed.
        weaponDrawTimescale = 1f;
        this.gameObject.SetActive(false);

        return;
    }
}
