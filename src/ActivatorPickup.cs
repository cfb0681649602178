/*
 * A pickup that does not arm anything: picking it up sends OnActivate to Receiver with this object
 * as the argument, or to its own object when no Receiver is set, and it always reports success.
 */
using UnityEngine;

public class ActivatorPickup : GunPickup
{
    public GameObject Receiver;

    public void Awake()
    {
        unpickableByEnemy = true;
    }

    public override void Start()
    {

    }

    public override void Update()
    {

    }

    public override bool Pickup()
    {
        if(Receiver != null)
        {
            Receiver.SendMessage("OnActivate", gameObject);
        }
        else
        {
            gameObject.SendMessage("OnActivate");
        }
        return true;
    }
}
