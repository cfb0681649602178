/*
 * Shotgun enemy weapon: one Fire spawns PelletCount pellets around the shot vector and plays one
 * sound and one muzzle flash for the whole volley; its proxy adds only the pellet count.
 */
using UnityEngine;

[System.Serializable]
public class ShotgunConfigProxy : GunConfigProxyBase
{
    [Range(0, 100)]
    public int PelletCount;
}

public class EnemyShotgun : EnemyGunBase
{

    public int PelletCount = 10;

    public override float MaxAimAdjustmentDegrees
    {
        get { return 60f; }
    }

    public override float AimAdjustmentSpeed
    {
        get { return 18000; }
    }

    public override void Wield(GameObject wielder)
    {
        wielder.GetComponent<Animator>().runtimeAnimatorController =
            Resources.Load<RuntimeAnimatorController>("Animations/Enemy/ShotgunEnemyController");

        base.Wield(wielder);
    }

    public override Object GetDroppablePrefab()
    {
        return Resources.Load("Prefabs/Weapons/ShotGunPickup");
    }

    protected override void Fire(Vector3 shotVector)
    {
        // The -90 pitch is overwritten below when each pellet's forward is set to its own
        // direction.
        var quat = Quaternion.Euler(MuzzleRotation.eulerAngles.x - 90, MuzzleRotation.eulerAngles.y, MuzzleRotation.eulerAngles.z);

        // With PelletCount 0, only the sound and the flash remain.
        for (var i = 0; i < PelletCount; i++)
        {
            // Adds a random offset of up to 1/7 (about 0.14) without renormalizing, so with a unit
            // shotVector each pellet's speed ranges from about 0.86 to 1.14 times BulletSpeed.
            var shotVectorWithSpread = (shotVector + Random.insideUnitSphere / 7);

            var bullet = (GameObject)Instantiate(BulletPrefab, MuzzlePosition, quat);
            bullet.transform.forward = shotVectorWithSpread;
            bullet.name = "EnemyBullet - Shotgun";
            bullet.tag = "EnemyBullet";
            bullet.transform.parent = BulletFolder;

            bullet.GetComponent<Rigidbody>().AddForce(shotVectorWithSpread * BulletSpeed, ForceMode.Impulse);
            bullet.GetComponent<Rigidbody>().velocity = shotVectorWithSpread * BulletSpeed;

            bullet.GetComponent<Bullet>().SetParentWeaponId(this.gameObject);
        }

        AudioManager.Instance.PlaySound(GunShotSound, transform.position);

        var muzzleFlash = (GameObject)Instantiate(MuzzleFlashPrefab, MuzzlePosition, MuzzleRotation);
        muzzleFlash.transform.parent = BulletFolder;
    }
}
