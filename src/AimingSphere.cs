/*
 * Keeps AimTransform on a sphere of Radius around this object, pointing toward Target each frame,
 * and draws that sphere as a gizmo.
 */
using UnityEngine;

public class AimingSphere : MonoBehaviour {

    public Transform AimTransform;
    public Transform Target;

    public PuppetController PuppetController;

    public float Radius = 1f;

    public float MaxVerticalAngle = 90;
    public float MaxHorizontalAngle = 90;

    private Vector3 basePosition = Vector3.zero;

    // Use this for initialization
    void Start () {
        // Until a Target is assigned, AimTransform stays where Start placed it.
        basePosition = this.gameObject.transform.position + this.gameObject.transform.forward * this.Radius;

        this.AimTransform.position = Vector3.zero;
        this.AimTransform.localPosition = basePosition;
    }
	
	// Update is called once per frame
	void Update () {
        if (Target != null)
        {
            Vector3 vectorToTarget = (Target.position - this.gameObject.transform.position).normalized;

            // Normalising first keeps the aim point exactly Radius away, whatever the target's
            // distance. A target 10 units ahead with Radius 1 puts the aim point 1 unit ahead.
            this.AimTransform.position = this.gameObject.transform.position + vectorToTarget * this.Radius;
        }
	}

    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(this.gameObject.transform.position, Radius);
    }

    /// <summary>
    /// Rotates point about pivot by Euler angles in degrees. For example, (1,0,0) about the origin
    /// with angles (0,90,0) becomes (0,0,-1).
    /// </summary>
    public Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles) {

        Vector3 dir = point - pivot; // get point direction relative to pivot
        dir = Quaternion.Euler(angles) * dir; // rotate it
        point = dir + pivot; // calculate rotated point
        return point; // return it
    }
}
