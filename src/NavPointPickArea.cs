/*
 * Picks random points inside an ellipsoid that fits the Size box around this object, snapping each
 * onto the NavMesh when a mesh point lies within Margin; the editor gizmo draws that box.
 */
using UnityEngine;

public class NavPointPickArea : MonoBehaviour {
    public Vector3 Size = Vector3.one;
    //Maximum distance to search for a point on the nav mesh.
    public float Margin = 1.0f;	

    public Vector3 GetRandomPoint() {
        Vector3 point = Random.insideUnitSphere;
    
        // insideUnitSphere has radius 1, so scaling by half of Size keeps each axis inside the
        // box; e.g. Size.x 4 allows up to 2 either side.
        point.x = point.x * Size.x * 0.5f + transform.position.x;
        point.y = point.y * Size.y * 0.5f + transform.position.y;
        point.z = point.z * Size.z * 0.5f + transform.position.z;

        NavMeshHit h	;
        // Area mask 1 samples only area bit 0; if no mesh point is found, the raw point, possibly
        // off the mesh, is returned.
        if (NavMesh.SamplePosition(point, out h, this.Margin, 1))
            point = h.position;

        return point;
    }

    public void OnDrawGizmos() {
        Gizmos.color = new Color(0.75f, 0.75f, 0.0f);
        Gizmos.DrawWireCube(transform.position, this.Size);
    }
}
