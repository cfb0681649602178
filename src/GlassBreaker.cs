/*
 * Passes a collision with BreakGlass to that glass through its collisionToHandleOnFixedUpdate
 * field, and makes this object instantly pickable if it carries a GunPickup.
 */
using UnityEngine;

public class GlassBreaker : MonoBehaviour
{
    Collision collisionToHandleOnFixedUpdate;
    void OnCollisionEnter(Collision col)
    {
        BreakGlass breakGlass = col.gameObject.GetComponent<BreakGlass>();
        GunPickup gun = gameObject.GetComponent<GunPickup>();
        if (breakGlass != null)
        {
            breakGlass.collisionToHandleOnFixedUpdate = col;
            if(gun != null)
            {
                gun.MakeInstantlyPickable();
            }
        }
    }
}
