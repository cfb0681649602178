/*
 * Machine-gun enemy weapon and its inspector proxy. Fire only arms a burst by storing the
 * direction and a bullet count. Update then spends that count one bullet at a time through Shoot,
 * each bullet with its own random deviation.
 */
using UnityEngine;

[System.Serializable]
public class MachinegunConfigProxy : GunConfigProxyBase
{
    [Range(0f, 1f)]
    public float TimeBetweenBulletsInSeries;
    [Range(0, 10)]
    public int BulletsPerSeries;
    [Range(0f, 3f)]
    public float SeriesSpread;
}

public class EnemyMachinegun : EnemyGunBase
{
    int _bulletsToFireThisSeries;
    float _lastShotTime;

    public float TimeBetweenBulletsInSeries;
    public int BulletsPerSeries;
    public float SeriesSpread;

    Vector3 _currentShotVector;

    public override float MaxAimAdjustmentDegrees
    {
        get { return 60f; }
    }

    public override float AimAdjustmentSpeed
    {
        get { return 80000f; }
    }

    public override void Wield(GameObject wielder)
    {
        wielder.GetComponent<Animator>().runtimeAnimatorController =
            Resources.Load<RuntimeAnimatorController>("Animations/Enemy/MachinegunEnemyController");

        base.Wield(wielder);
    }

    public override Object GetDroppablePrefab()
    {
        return Resources.Load("Prefabs/Weapons/MachineGunPickup");
    }

    void Update()
    {
        // At most one bullet goes out per frame: with 5 bullets per series and 0.1 s between them,
        // a burst lasts about half a second, and longer at low frame rates.
        if (
            _bulletsToFireThisSeries > 0 &&
            _lastShotTime + TimeBetweenBulletsInSeries < Time.time
            )
        {
            _lastShotTime = Time.time;
            _bulletsToFireThisSeries--;
            // onUnitSphere gives an offset of fixed length, so each bullet is pushed off by
            // SeriesSpread before renormalizing.
            Shoot((_currentShotVector + UnityEngine.Random.onUnitSphere*SeriesSpread).normalized);
        }
    }

    protected override void Fire(Vector3 shotVector)
    {
        _currentShotVector = shotVector;
        // A new Fire during a burst replaces the direction and restarts the full count.
        _bulletsToFireThisSeries = BulletsPerSeries;
    }

    protected void Shoot(Vector3 shotVector)
    {
        // The bullet's spawn orientation is rebuilt from the Euler angles of the muzzle rotation.
        var quat = Quaternion.Euler(MuzzleRotation.eulerAngles.x, MuzzleRotation.eulerAngles.y, MuzzleRotation.eulerAngles.z);

        var bullet = (GameObject) Instantiate(BulletPrefab, MuzzlePosition, quat);
        bullet.name = "EnemyBullet - Machinegun";
        bullet.tag = "EnemyBullet";
        bullet.transform.parent = BulletFolder;

        bullet.GetComponent<Rigidbody>().AddForce(shotVector * BulletSpeed, ForceMode.Impulse);
        bullet.GetComponent<Rigidbody>().velocity = shotVector * BulletSpeed;
        AudioManager.Instance.PlaySound(GunShotSound, transform.position);

        var muzzleFlash = (GameObject)Instantiate(MuzzleFlashPrefab, MuzzlePosition, MuzzleRotation);
        muzzleFlash.transform.parent = BulletFolder;
    }
}
