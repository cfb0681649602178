/*
 * A speed powerup: on start it shows a message and sets the player's speed multiplier to 2.5, and
 * on end it restores 1.
 */
using UnityEngine;

public class SpeedPowerup : Powerup {
	protected override void OnPowerupStart(){
		TextManager.DisplayQuick("FASTER|THAN|BULLET", 0.4f);
		PlayerActions.CURRENT.gameObject.GetComponent<PlayerController>().SetSpeedMultiplier(2.5f);
	}
	
	protected override void OnPowerupEnd(){
		TextManager.DisplayQuick("SLOWER|THAN|BULLET", 0.4f);
		PlayerActions.CURRENT.gameObject.GetComponent<PlayerController>().SetSpeedMultiplier(1f);
	}
}
