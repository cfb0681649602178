/*
 * A Powerup that announces itself, sets Immortality on the current PlayerActions for the powerup's
 * duration, and clears the flag again when the powerup ends.
 */
using UnityEngine;

public class ImmortalityPowerup : Powerup
{
    protected override void OnPowerupStart()
    {
        TextManager.DisplayQuick("IMMORTALITY",0.4f) ;
        PlayerActions.CURRENT.gameObject.GetComponent<PlayerActions>().Immortality = true;
    }

    protected override void OnPowerupEnd()
    {
        TextManager.DisplayQuick("MORTALITY", 0.4f);
        PlayerActions.CURRENT.gameObject.GetComponent<PlayerActions>().Immortality = false;
    }
}
