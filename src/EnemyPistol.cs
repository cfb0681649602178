/*
 * Pistol enemy weapon: wielding swaps the wielder's animator controller, its aim may turn at most
 * 40 degrees from rest, and each Fire spawns one bullet along the shot vector with a sound and a
 * muzzle flash.
 */
using UnityEngine;

public class EnemyPistol : EnemyGunBase
{
    public override float MaxAimAdjustmentDegrees
    {
        get { return 40f; }
    }

    public override float AimAdjustmentSpeed
    {
        get { return 90f; }
    }

    public override void Wield(GameObject wielder)
    {
        // Replaces the wielder's animator controller before base.Wield activates the gun.
        wielder.GetComponent<Animator>().runtimeAnimatorController =
            Resources.Load<RuntimeAnimatorController>("Animations/Enemy/PistolEnemyController");

        base.Wield(wielder);
    }

    public override Object GetDroppablePrefab()
    {
        return Resources.Load("Prefabs/Weapons/PistolGunPickup");
    }

    protected override void Fire(Vector3 shotVector)
    {
        var quat = Quaternion.Euler(MuzzleRotation.eulerAngles.x, MuzzleRotation.eulerAngles.y, MuzzleRotation.eulerAngles.z);

        // Spawned at the muzzle pose cached in LateUpdate, not at the muzzle's live transform.
        var bullet = (GameObject)Instantiate(BulletPrefab, MuzzlePosition, quat);
        bullet.name = "EnemyBullet - Pistol";
        bullet.tag = "EnemyBullet";
        bullet.transform.parent = BulletFolder;

        bullet.GetComponent<Rigidbody>().AddForce(shotVector * BulletSpeed, ForceMode.Impulse);
        bullet.GetComponent<Rigidbody>().velocity = shotVector * BulletSpeed;
        AudioManager.Instance.PlaySound(GunShotSound, transform.position);

        var muzzleFlash = (GameObject)Instantiate(MuzzleFlashPrefab, MuzzlePosition, MuzzleRotation);
        muzzleFlash.transform.parent = BulletFolder;

        bullet.GetComponent<Bullet>().SetParentWeaponId(this.gameObject);
    }
}
