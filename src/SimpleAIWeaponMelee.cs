/*
 * Melee weapon that kills the player on any frame the player is closer than 0.7 units and within
 * DeadlyAngle degrees of the weapon's forward direction.
 */
using UnityEngine;

public class SimpleAIWeaponMelee : SimpleAIWeapon {
    GameObject player;

    public float KillingRange;
    public float DeadlyAngle;

    void Start() {
        player = GameObject.FindWithTag("Player");
    }

    private void OnTriggerEnter(Collider col) {
    }

    void Update() {
        CheckPlayerProximity();
    }

    private void CheckPlayerProximity() {
        // Kill is called on every frame both checks pass, not just once.
        if (DistanceToPlayer() < 0.7f && IsPlayerInFrontOfFists()) {
            player.GetComponent<PlayerActions>().Kill(transform.position, false, false);
        }
    }

    private float DistanceToPlayer() {
        return Vector3.Distance(player.transform.position, transform.position);
    }

    private bool IsPlayerInFrontOfFists() {
        return Vector3.Angle(player.transform.position - this.transform.position, this.transform.forward) < DeadlyAngle;
    }
}
