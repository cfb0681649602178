/*
 * While colliders that have rigidbodies stay inside the trigger, pushes those on the Pickups,
 * DeadEnemies or Debris layers by adding Force as a velocity change on every physics step,
 * regardless of mass.
 */
using UnityEngine;

public class SHForceField : MonoBehaviour
{
    public Vector3 Force = Vector3.zero;

    void OnTriggerStay(Collider other)
    {
        if (other.attachedRigidbody != null)
        {
            if (other.gameObject.layer == LayerMask.NameToLayer("Pickups")
                || other.gameObject.layer == LayerMask.NameToLayer("DeadEnemies")
                || other.gameObject.layer == LayerMask.NameToLayer("Debris"))
            {
                other.attachedRigidbody.AddForce(Force, ForceMode.VelocityChange);
            }
        }
    }
}
