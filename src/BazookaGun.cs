/*
 * A gun that starts with one round and does nothing each frame.
 */
using UnityEngine;

public class BazookaGun : Gun
{
    protected override void Start()
    {
        ammoCount = 1;
    }

    protected override void Update()
    {

    }
}
