/*
 * Turns an object toward a target or the player, but only around its own up axis. The turn is
 * clamped to MaxAngle degrees either side of the forward it had at Start. Update picks the point
 * each frame, and LookAtPoint flattens it before turning.
 */
using UnityEngine;


public class CreepyLookAt : MonoBehaviour {

    private Vector3 baseForward = Vector3.zero;
    public Transform Target;
    public bool LookAtPlayer;

    private Transform PlayerTransform;

    public float MaxAngle = 25f;

    public MeshFilter MeshFilter;
    public MeshCollider MeshCollider;
    public MeshRenderer MeshRenderer;
    private void Start () {
        
        this.baseForward = this.gameObject.transform.forward;
        PlayerTransform = GameObject.FindGameObjectWithTag("Player").transform;
    }

    void Update () {
        if (!this.LookAtPlayer && this.Target != null) {
            LookAtPoint(this.Target.position);

        } else if (this.LookAtPlayer) {
            LookAtPoint(this.PlayerTransform.position);
        }
    }

    private void LookAtPoint(Vector3 target) {
        // The target is projected onto the plane through the object at right angles to up, so
        // height differences do not tilt it.
        float magnitude = Vector3.Dot(this.gameObject.transform.up, target - this.gameObject.transform.position);
        Vector3 vector = target - this.gameObject.transform.up * magnitude;
        float signedAngle = this.SignedAngle(this.baseForward, (vector - this.gameObject.transform.position).normalized);
        
        
        if (signedAngle > MaxAngle) {
            vector = (Quaternion.AngleAxis(this.MaxAngle, this.gameObject.transform.up) * this.baseForward) + this.gameObject.transform.position;
        } else if (signedAngle < -MaxAngle) {
            vector = (Quaternion.AngleAxis(-this.MaxAngle, this.gameObject.transform.up) * this.baseForward) + this.gameObject.transform.position;
        }
        
        this.gameObject.transform.LookAt(vector, this.gameObject.transform.up);
    }

    /// <summary>
    /// The sign comes from the world y of the cross product, so it only means left or right when up
    /// is close to world up.
    /// </summary>
    private float SignedAngle(Vector3 a, Vector3 b) {
        float angle = Vector3.Angle(a, b);
        return angle * Mathf.Sign(Vector3.Cross(a, b).y);
    }
}
