using UnityEngine;

/// <summary>
/// Fires a main bullet and pelletsCount pellets spread around the aim in one shot.
/// </summary>
public class ShotGunBriraroAiWeapon : GunBriraroAiWeapon
{
	public int pelletsCount = 5;

	public override void UpdateDeferredBulletSpawn()
	{
		if (deferredBulletSpawn)
		{
			Vector3 direction = (deferredBulletSpawnTarget - bulletSpawnPoint.position).normalized;
			SpawnBulletKurwaLate(deferredBulletSpawnTarget, deferredBulletSpeed);
			for (int i = 0; i < pelletsCount; i++)
			{
				// Each pellet deviates by up to a fifteenth of the unit aim vector.
				Vector3 pellet = direction + Random.insideUnitSphere / 15f;
				SpawnBulletKurwaLate(bulletSpawnPoint.position + pellet, deferredBulletSpeed, false);
			}
			deferredBulletSpawn = false;
		}
	}
}
