/*
 * Gun weapon that fires one bullet along ShootDirection once the cooldown allows it, then restarts
 * the cooldown and sets ShootHappened.
 */
using UnityEngine;

public class SimpleAIWeaponGun : SimpleAIWeapon {
    public GameObject bulletPrefab;
    
    public override void Attack() {
        if (IsWeaponReady()) {
            SpawnBullet(ShootDirection);
            ResetAttackDelay();
            ShootHappened = true;
        }
    }

    /// <summary>
    /// The bullet's facing always comes from ShootDirection, while its travel comes from
    /// bulletVector. Setting velocity after the impulse fixes the final speed at bulletVector times
    /// projectileSpeed, so a direction of length 1 gives 28.
    /// </summary>
    protected void SpawnBullet(Vector3 bulletVector) {
        Quaternion shootRotation = Quaternion.LookRotation(ShootDirection);

        GameObject bullet = Instantiate(bulletPrefab, BulletSpawnPoint.position, shootRotation) as GameObject;
        if (bullet != null) {
            bullet.name = "EnemyBullet";
            bullet.tag = "EnemyBullet";

            bullet.transform.parent = Folders.Bullets;
            bullet.GetComponent<Rigidbody>().AddForce(bulletVector * projectileSpeed, ForceMode.Impulse);
            bullet.GetComponent<Rigidbody>().velocity = bulletVector * projectileSpeed;
            bullet.GetComponent<Bullet>().SetParentWeaponId(gameObject);
        }
    }
}
