using UnityEngine;

public class PowerPowerup : Powerup
{
    protected override void OnPowerupStart()
    {
		TextManager.DisplayQuick("/ULTRA",0.4f) ;
        GameplayModifiers.CURRENT.POWER = true;
        PlayerActions.CURRENT.ULTRA = true;
    }

    protected override void OnPowerupEnd()
    {
        TextManager.DisplayQuick("/POWER;down", 0.4f);
        // POWER is not reset here, so it stays set after the powerup ends.
        PlayerActions.CURRENT.ULTRA = false;
    }
}
