/*
 * Shotgun that, when ready, fires pelletCount pellets along the object's forward direction, each
 * one scattered at random, then restarts the cooldown.
 */
using UnityEngine;

public class SimpleAIWeaponShotgun : SimpleAIWeaponGun {
    public float pelletCount = 6;

    public override void Attack() {
        if (IsWeaponReady()) {
            Vector3 direction = transform.forward;

            // The first pellet is 1.16 times longer and therefore faster, with a tighter spread of
            // 1/35 against 1/15.
            Vector3 bulletVector = direction * 1.16f + Random.insideUnitSphere / 35;
            SpawnBullet(bulletVector);

            for (int i = 0; i < pelletCount - 1; i++) {
                Vector3 newShootDir = direction + Random.insideUnitSphere / 15;
                SpawnBullet(newShootDir);
            }
            ResetAttackDelay();
        }
    }

}
