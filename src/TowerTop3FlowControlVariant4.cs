/*
 * Plays the last tower-top stage. On a first play it hotswitches in and swaps the music to the
 * "MUSIC_7" clip. It then stops and teleports the player, fades in, resets player, replay, GUI and
 * time state, turns TeleportPower off and hides the weapon. Unlike the other stages, the server is
 * left not Enterable: three enemy groups spawn back to back, and once no enemies remain the music
 * ends and the next level loads immediately. The OnEnter handler only unstops the player and
 * throws the hand.
 */
using UnityEngine;

public class TowerTop3FlowControlVariant4 : LevelTimeline
{
	private void Start()
	{
		base.Init();
		TextManager.THIS.AllowTextDisplay = true;
		if (LevelSetup.CurrentLevelPlayCount == 0)
		{
			base.HotswitchIntoServer("TunnelsServerV5", true, 3f, 1.01f, false);
			this.ExecuteFunction(delegate
			{
				Crosshair2D.Instance.SetEnabled(false);
				AudioManager.Instance.FindObjectAndFade("audio: Music_pyramid", 0.05f, 0.2f, true, false);
				AudioManager.Instance.FindObjectAndFade("audio: R_Mus_6", 0.2f, 0f, true, true);
				AudioManager.Instance.PlayClip(AudioManager.AudioClips["MUSIC_7"], null, 1f, AudioManager.Instance.mixerMusic, 1, false, true, false);
			});
		}
		base.WaitForLevelLoad();
		base.Activate(this.Level4LogicTowerTop);
		// The player stays stopped until the OnEnter handler below calls Unstop, the only Unstop
		// call in this code.
		PlayerController.Instance.Stop();
		base.TeleportPlayer(this.TeleportToLevel4);
		base.MakePlayerLookAt(this.LookAtLevel4);
		base.Timeshift(0.6f, 1f);
		base.WaitRealtime(0.6f);
		// Always fades in with 0 here, whether or not this is a first play.
		base.StandardFadeIn(0f);
		this.ExecuteFunction(delegate
		{
			TeleportPower.Instance.DisplayTowerTopConstantNotification = false;
			Utilities.CameraEffects.CameraEffectsManager.Instance["BlackMenuIn"].Play(Utilities.CameraEffects.PlayMode.Reversed);
			PlayerActions.CURRENT.KillsByJumping = true;
			PlayerActions.CURRENT.LaughsInTheFaceOfDeath = false;
			// Entered and EnteringStarted are cleared here even though this stage does not end on
			// Entered.
			this.TowerServer.Entered = false;
			this.TowerServer.EnteringStarted = false;
			BralarixRecorder.Current.enabled = false;
			SHReplays.SHReplaysManager.Instance.StopRecording(true);
			LevelSetup.CurrentGameKills = 0;
			// Sets forcedTimeScale to 0, where the other tower-top stages set -1.
			TimeControl.forcedTimeScale = 0f;
			TeleportPower.Instance.OverlayApp.hidden = false;
			SHGUI.current.TurnBackgroundOff(false);
			LevelSetup.CurrentLevelInfo = new LevelInfo(LevelSetup.CurrentLevelInfo)
			{
				FlowControl = "LevelFlowControlLevel4"
			};
			this.flow.ReleasePlayerLookAt();
			BriraroAiManager.CURRENT.TextOnEnemyKill = string.Empty;
			TeleportPower.Instance.RecreateScrambleApp();
			TextManager.THIS.CreateSHGUITextView();
			TeleportPower.Instance.enabled = false;
			BriraroAiManager.CURRENT.ClearSpawnersList();
			this.flow.SetMaximumVerticalAngleOfPlayersHead(90f);
			AudioManager.Instance.AudioFadeInSubmasterChannel();
			HandManager.THIS.TurnWeaponVisibility(false);
		});
		base.Interpolator("StaticPunch");
		base.WaitRealtime(0.5f);
		base.Interpolator("HotSwitchFov");
		base.Interpolator("PersistentPulsowanie_0");
		this.TowerServer.OnEnteringStarted = delegate
		{
			BriraroAiManager.CURRENT.TextOnEnemyKill = "TowerTop3FlowControlVariant4.02.".T();
		};
		this.TowerServer.OnEnter = delegate
		{
			PlayerController.Instance.Unstop();
			HandManager.THIS.Throw();
		};
		this.ExecuteFunction(delegate
		{
			// The server is set not Enterable, so this stage advances on the enemy count rather
			// than on TowerServer.Entered.
			this.TowerServer.Enterable = false;
			Crosshair2D.Instance.CancelDisableHard();
			CameraManager.Instance.BlacknessCamera.enabled = false;
			Utilities.CameraEffects.CameraEffectsManager.Instance["BlackMenuIn"].Play(Utilities.CameraEffects.PlayMode.Reversed);
		});
		base.WaitRealtime(0.5f);
		// Activates UltraPower, then spawns the fourth, third and second groups with no wait
		// between them.
		base.Activate(this.UltraPower);
		base.SpawnEnemy(this.FourthEnemies);
		base.SpawnEnemy(this.ThirdEnemies);
		base.SpawnEnemy(this.SecondEnemies);
		this.ExecuteFunction(delegate
		{
		});
		// Waits until the enemy count falls below 1, that is, zero.
		base.EnemyCountBelowWithSpawners(1);
		this.ExecuteFunction(delegate
		{
			AudioManager.Instance.FindObjectAndFade("audio: R_Mus_7", 0.2f, 0f, true, true);
			AudioManager.Instance.PlayClip(AudioManager.AudioClips["UltraKillEnd"], null, 0.5f, AudioManager.Instance.mixerInterfaceSFX, 128, false, false, false);
		});
		base.Interpolator("StaticPunch");
		base.WaitRealtime(0.1f);
		base.Interpolator("SegwayIn");
		// Loads the next level directly, instead of switching flow control on entry as the earlier
		// stages do.
		this.ExecuteFunction(delegate
		{
			this.flow.LoadNextLevelInstant();
		});
		base.Wait(1000f);
	}

	public GameObject Spawner;

	public GameObject LookAtLevel4;

	public GameObject TeleportToLevel4;

	public GameObject Level4LogicTowerTop;

	public HotswitchableObject TowerServer;

	public GameObject AutoHotswitchCamera;

	public GameObject AutoHotswitchEnemyTarget;

	public GameObject SecondEnemies;

	public GameObject ThirdEnemies;

	public GameObject FourthEnemies;

	public GameObject UltraPower;

	public GameObject PyramidCenter;
}
