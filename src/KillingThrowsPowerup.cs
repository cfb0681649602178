/*
 * A Powerup that switches GameplayModifiers.KillingThrows on and, at the end, restores whatever
 * value it held before, so a flag that was already on stays on.
 */
using UnityEngine;

public class KillingThrowsPowerup : Powerup
{
    bool initialModifierValue;

    protected override void OnPowerupStart()
    {
        initialModifierValue = GameplayModifiers.CURRENT.KillingThrows ;
        GameplayModifiers.CURRENT.KillingThrows = true ;
    }

    protected override void OnPowerupEnd()
    {
        GameplayModifiers.CURRENT.KillingThrows = initialModifierValue ;
    }
}
