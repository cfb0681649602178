/*
 * Fires bullets on a fixed interval toward a target, or along its own forward axis when none is
 * set, with a random offset added to the aim. Bullets are spawned through the base weapon's
 * SpawnBullet, and LateUpdate runs its deferred spawning.
 */
using UnityEngine;

public class TestBulletSpawner : GunBriraroAiWeapon {

  Transform muzzle;
  protected Transform bulletFolder;
  public GameObject target;

  public float fireDelay = 0.2f;
  public float bulletForce = 1.05f;
  public float activationDelay = 0;
  public float randomAmount = 0.1f;
  public float destroyDelay = 3;
  /// <summary>
  /// Each shot decrements ammo and firing stops at 0, so a negative start value such as -1 never
  /// reaches 0 and gives unlimited shots.
  /// </summary>
  public int ammo = -1;

  private float lastShotTime = 0;

  [SerializeField]
  protected AudioClip SFXAttack;

  public void Awake()
  {
    muzzle = this.transform;
    bulletFolder = GameObject.Find("Bullets").transform;
    // Pushes the first shot back: starting at t=2 with activationDelay 1 and fireDelay 0.2, the
    // first shot comes just after t=3.2.
    lastShotTime = Time.time + activationDelay;
    Initialize();
  }

  public void Update() {

    if (Time.time - lastShotTime > fireDelay && ammo != 0) {
      lastShotTime = Time.time;

      ammo--;

      Vector3 targetPositionWithOffset;
      // Always randomAmount long in a random direction; it is added before normalizing, so it
      // tilts the aim rather than moving the spawn point off the line.
      Vector3 randomOffset = Random.insideUnitSphere.normalized * randomAmount;

      if (target != null) {

        Vector3 targetPosition = target.transform.position + randomOffset;
        targetPositionWithOffset = (targetPosition - this.gameObject.transform.position);
        targetPositionWithOffset.Normalize();

      } else {

        targetPositionWithOffset = transform.forward + randomOffset;
        targetPositionWithOffset.Normalize();

      }

      Quaternion rotationTest = Quaternion.LookRotation(targetPositionWithOffset);

      // The spawn point lies one unit from this object along the aim direction.
      SpawnBullet(transform.position + targetPositionWithOffset);

      ResetAttackDelay();
    }

  }

  private void LateUpdate()
  {
    UpdateDeferredBulletSpawn();
  }
}
