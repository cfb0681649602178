using UnityEngine;
using SUPERHOT;

/// <summary>
/// Rotates this object toward target each frame, with a 90 degree yaw offset.
/// </summary>
public class FacePlayer : MonoBehaviour {
    public GameObject target;
    Vector3 temp;

    void Start () {
        if (target == null) {
            // Falls back to the object tagged Player when no target is assigned.
            target = GameObject.FindGameObjectWithTag("Player");
        }
    }

    void Update () {
        if (target != null) {
            Vector3 temp0 = target.transform.position;
            temp = (temp0 - gameObject.transform.position).normalized;
        } else {
            // With no target it keeps the current heading: the offset below is undone here first.
            temp = (transform.rotation * Quaternion.Euler(0, -90, 0) * Vector3.forward).normalized;
        }
        Quaternion lookRot = Quaternion.LookRotation(temp);
        // The extra 90 degrees about Y is applied every frame, so the local X axis, not Z, ends up
        // facing the target.
        gameObject.transform.rotation = lookRot * Quaternion.Euler(0, 90, 0);
    }
}
