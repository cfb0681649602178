/*
 * Base for enemy weapons. Update counts a cooldown down every frame, Attack and the subclasses
 * restart it, and IsWeaponReady reports when it has fallen below zero. Drop spawns the pickup
 * prefab at the weapon's position under the pickups folder.
 */
using UnityEngine;

public class SimpleAIWeapon : MonoBehaviour {
    public SimpleAIEnemy owner;

    public float CurrentAttackDelay;
    public float AttackDelay;

    public GameObject pickupPrefab;
    public Transform handle;

    [ShowInDebug]
    public Vector3 ShootDirection;
    [ShowInDebug]
    public Transform BulletSpawnPoint;
    [ShowInDebug]
    public bool ShootHappened;

    public float PositionOffsetY;
    public float projectileSpeed = 28;

    void Start() {
        handle = transform.FindChild("Handle");
        BulletSpawnPoint = transform.FindChild("BulletSpawnPoint");

        ResetAttackDelay();
    }

    void Update() {
        CurrentAttackDelay -= Time.deltaTime;        
    }

    public virtual void Attack() {
        ResetAttackDelay();
    }

    protected bool IsWeaponReady() {
        return CurrentAttackDelay < 0;
    }
    
    protected void ResetAttackDelay() {
        // Adds up to a tenth of random jitter, so a delay of 2 gives between 2 and 2.2 seconds,
        // which spreads enemies' firing times apart.
        CurrentAttackDelay = AttackDelay + Random.Range(0f, AttackDelay / 10);
    }

    public virtual void Drop() {
        if (pickupPrefab != null) {
            GameObject obj = Instantiate(pickupPrefab, transform.position, transform.rotation) as GameObject;
            obj.transform.parent = Folders.Pickups;
        }
    }
}
