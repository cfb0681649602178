/*
 * A Powerup that turns on GameplayModifiers.POWER and PlayerActions.ULTRA. While POWER is on,
 * PlayerController multiplies grounded speed by five. At the end ULTRA is always cleared.
 */
using UnityEngine;

public class PowerPowerup : Powerup
{
    bool initialModifierValue;

    protected override void OnPowerupStart()
    {
		TextManager.DisplayQuick("/ULTRA",0.4f) ;
        initialModifierValue = GameplayModifiers.CURRENT.POWER;
        GameplayModifiers.CURRENT.POWER = true;
        PlayerActions.CURRENT.ULTRA = true;
    }

    protected override void OnPowerupEnd()
    {
        TextManager.DisplayQuick("/POWER;down", 0.4f);
        // POWER goes back to its value from before the powerup.
        GameplayModifiers.CURRENT.POWER = initialModifierValue;
        PlayerActions.CURRENT.ULTRA = false;
    }
}
