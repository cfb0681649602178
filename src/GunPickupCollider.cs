/*
 * Turns its own object into a trigger sphere of GunPickup.colliderRadius on the Pickups layer,
 * tagged GroundGun, linked to the parent's GunPickup, and destroys itself when the parent has
 * none.
 */
using UnityEngine;

public class GunPickupCollider : MonoBehaviour
{
    public GunPickup pickupScript;

    void Start()
    {
        gameObject.layer = LayerMask.NameToLayer("Pickups");
        gameObject.tag = "GroundGun";

        //get class from parent
        pickupScript = transform.parent.gameObject.GetComponent<GunPickup>();

        //kill if can't get parent script
        if (pickupScript == null)
        {
            Destroy(gameObject);
            return;
        }


        //update collider
        if (gameObject.GetComponent<Collider>() == null)
        {
            SphereCollider col = gameObject.AddComponent<SphereCollider>();
            col.radius = GunPickup.colliderRadius;
            col.isTrigger = true;
        }
    }
}
