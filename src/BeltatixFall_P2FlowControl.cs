/*
 * Runs a hotswitch tutorial. While loading, it turns off subtitle updates and TeleportPower. It
 * then fades in, narrows the timescale to nearly frozen, turns both back on and schedules a forced
 * hotswitch notification, and waits in a named phase until the player hotswitches. After that it
 * reverses the intro camera effects, cancels the notification, restores the time bounds and runs
 * two enemy waves into the kill-all ending.
 */
using System;
using UnityEngine;
using Utilities.CameraEffects;
using Assets.Scripts.Utilities;
using SUPERHOT.Localization;

public class BeltatixFall_P2FlowControl : LevelTimeline
{
	public GameObject Znikajka;
	public GameObject Trigger;
	public GameObject EnemyWave;
	public GameObject LastEnemyWave;
	public Transform PlayerDelayedLookat;


	void Start()
	{
		Init();
		WaitForLevelLoad();

		ExecuteFunction(() => {
			TextManager.THIS.UpdateSubUpTitlesVisibility = false;
			TextManager.THIS.HideStaticSubUptitles();
			TeleportPower.Instance.enabled = false;
		});

		Timeshift(0.3f, 1.0f);
		WaitRealtime(0.30f);
		StandardFadeIn();

		// Read directly in Start, not inside a step, and ahead of the step that sets them to 0.01
		// and 0, so the later step restores the earlier bounds.
		float initMinTimescale = TimeControl.Instance.minTimescale;
		float initMaxTimescale = TimeControl.Instance.maxTimescale;

		// A captured local shared by both lambdas: the Guid the first step stores is the same one
		// the later step cancels.
		Guid displayHotswitchTutorialHandle = Guid.Empty;

		ExecuteFunction(() => {

			flow.SetMaxTimescale(0.01f);
			flow.SetMinTimescale(0.0f);

			displayHotswitchTutorialHandle = DelayedInvokeMarshal.Instance.Enqueue(() => 
			{ 
				TeleportPower.Instance.ForceDisplayHotswitchNotification = true;
			}, timeout: 1.5f, fromTimeControlScale: true);

			TextManager.THIS.UpdateSubUpTitlesVisibility = true;
			TextManager.THIS.UnhideStaticSubUptitles();
			TeleportPower.Instance.enabled = true;
		});

		
		Interpolator("ShowUptitle");
		Interpolator("ShowSubtitle");
		Interpolator("BeltatixFallIn");
		Deactivate(Znikajka);
		DisplayText("BeltatixFall_P2FlowControl.01.DV_LEAVE_THIS_BODY".T(), 1.0f);
		ExecuteFunction(() => {
			Crosshair2D.Instance.SetEnabled(true);
		});

		NewPhase().Name("waitUntilHotswitch").EndCondition(() => { return TeleportPower.Instance.IsHotswitching; });

		ExecuteFunction(() => {
			CameraEffectsManager.Instance["ShowUptitle"].Play(PlayMode.Reversed);
			CameraEffectsManager.Instance["ShowSubtitle"].Play(PlayMode.Reversed);
			CameraEffectsManager.Instance["BeltatixFallIn"].Play(PlayMode.Reversed);
		});

		ExecuteFunction(() => {
			DelayedInvokeMarshal.Instance.Cancel(displayHotswitchTutorialHandle);
			TeleportPower.Instance.ForceDisplayHotswitchNotification = false;
			flow.SetMaxTimescale(initMaxTimescale);
			TimeControl.Instance.minTimescale = initMinTimescale;
		});

		
		SpawnEnemy(EnemyWave);
		EnemyCountBelow(2);
		SpawnEnemy(LastEnemyWave);
		WaitRealtime(0.5f);
		DisplayText("BeltatixFall_P2FlowControl.02.ROOM_SERVICE".T(), 0.5f);
		EnemyCountBelow(1);
		WaitRealtime(1.0f);
		KillemAllEnding();
	}
}
