/*
 * Moves the object onto the ground below it by casting a ray down from beneath its
 * CharacterController against the PlayerController's ground layers.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class SnapMe : MonoBehaviour
{
    public void SnapToGround()
    {
        CharacterController cc = null;

        cc = GetComponent<CharacterController>();


        RaycastHit hit;

        LayerMask lmask = GetComponent<PlayerController>().groundLayers;
        Vector3 raycastOrigin = transform.position;

        raycastOrigin.y -= cc.center.y / 2;
        Vector3 raycastFirstEnd = raycastOrigin;
        raycastFirstEnd.y -= cc.height;
        Vector3 raycastSecondStart = raycastFirstEnd;
        raycastSecondStart.y -= .0025f;

        if (Physics.Raycast(raycastFirstEnd, Vector3.down, out hit, 3000f, lmask))
        {
            // Example: height 2, center.y 1 and a hit at y 0 put the object at y 2.6.
            transform.position = hit.point + new Vector3(0, 0.1f+cc.height + cc.center.y / 2, 0);
        }
    }
}
