/*
 * A grenade weapon with one round, whose Fire sets throwArmed and calls Throw.
 * SpawnThrowawayAdditional copies this grenade's timer onto the thrown object's Explosive and arms
 * it only when the throw came through ThrowArmed. Pickup first copies the pickup's Explosive state
 * and timer, so a partly elapsed fuse carries over; Start takes the fuse countdown from
 * throwawayModel.
 */
using UnityEngine;

/// <summary>
/// Grenade gun
/// </summary>
public class HandGrenade : Gun {

    private bool throwArmed = false;
	// Use this for initialization
	protected override void Start ()
    {
        ammoCount = 1;
        gameObject.GetComponent<Explosive>().countdown = throwawayModel.GetComponent<Explosive>().countdown;
    }
	
	
	protected override void Update ()
    {
        
	}

    protected override void Fire(Ray ray, LayerMask mask, Gun weapon = null)
    {
        ThrowArmed();

        AudioManager.Instance.PlayClip(SFXAttack, GameObject.FindWithTag("Player").transform.position, 1, AudioManager.Instance.mixerSfxEnvironment, 128, false, false, true);
    }

    public void ThrowArmed()
    {
        throwArmed = true;
        Throw();
    }

    protected override void SpawnThrowawayAdditional(GameObject thrownGun)
    {
        Explosive explosive = thrownGun.GetComponent<Explosive>();

        explosive.timer = gameObject.GetComponent<Explosive>().timer;

        if (throwArmed)
        {
            explosive.Arm();
        }
    }

    public override void Pickup(GunPickup pickup, bool silent = false)
    {
        if (pickup != null)
        {
            gameObject.GetComponent<Explosive>().state = pickup.GetComponent<Explosive>().state;
            gameObject.GetComponent<Explosive>().timer = pickup.GetComponent<Explosive>().timer;
        }

        base.Pickup(pickup, silent);
    }
}
