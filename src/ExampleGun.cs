/*
 * Gun subclass whose overrides only call the base versions, so it behaves exactly like Gun.
 */
using UnityEngine;

public class ExampleGun : Gun
{
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();
    }

    public override void Pickup(GunPickup pickup, bool silent = false)
    {
        base.Pickup(pickup, silent);
    }
}
