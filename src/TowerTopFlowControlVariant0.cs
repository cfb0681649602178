/*
 * Plays the opening tower-top stage: it teleports the player, fades in, shows two texts 3 seconds
 * apart, makes TowerServer Enterable, and ends its last phase once the server reports Entered.
 */
using UnityEngine;

public class TowerTopFlowControlVariant0 : LevelTimeline
{
	private void Start()
	{
		base.Init();
		base.WaitForLevelLoad();
		base.TeleportPlayer(this.TeleportTarget0);
		base.MakePlayerLookAt(this.LookAtLevel0);
		base.StandardFadeIn(1f);
		base.DisplayText("TowerTopFlowControlVariant0.01.MOVE_FORWARD".T(), 0.4f, false);
		base.Wait(3f);
		base.DisplayText("TowerTopFlowControlVariant0.02.TAKE_OVER_THE_MAINFRAME".T(), 0.4f, false);
		this.ExecuteFunction(delegate
		{
			this.TowerServer.Enterable = true;
		});
		base.NewPhase().EndCondition(() => this.TowerServer.Entered);
		base.Wait(1000f);
	}

	public GameObject TeleportTarget0;

	public GameObject LookAtLevel0;

	public HotswitchableObject TowerServer;
}
