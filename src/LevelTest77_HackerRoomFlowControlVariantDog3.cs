/*
 * Scripts the third dog variant as a sequence of timeline steps. After it sets the grates and
 * lights and fades in, it shows two lines and then, under the hacker lights, passes 33 cameras in
 * turn to ClickThroughPhaseQuarerix. Next it restores the dog lights, teleports the player to
 * TeleportToDog, spawns DogEnemies, returns to the standard camera and locks the view on the
 * enemies for a final line. The enemies vanish, the screen fades to black and the next level loads
 * through flow.LoadNextLevelWithTunnels.
 */
using UnityEngine;

public class LevelTest77_HackerRoomFlowControlVariantDog3 : LevelTimeline
{
	/// <summary>
	/// Swapped around the camera sequence: hacker lights are on while the cameras are stepped
	/// through, and dog lights are on before and after.
	/// </summary>
	public GameObject directionalLightsHacker;
	public GameObject directionalLightsDog;
	public GameObject HackerTextTriggers;
	public GameObject KrataZamknieta;
	public GameObject KrataOtwarta;

	public GameObject DogLookAt;
	public Transform DogLookAtEnemies;
	public Transform TeleportToDog;
	public GameObject DogEnemies;

	/// <summary>
	/// Shown in numeric order, one click-through step each; a null camera skips only the camera
	/// swap for its step.
	/// </summary>
	public Camera CameraDog01;
	public Camera CameraDog02;
	public Camera CameraDog03;
	public Camera CameraDog04;
	public Camera CameraDog05;

	public Camera CameraDog06;
	public Camera CameraDog07;
	public Camera CameraDog08;
	public Camera CameraDog09;
	public Camera CameraDog10;

	public Camera CameraDog11;
	public Camera CameraDog12;
	public Camera CameraDog13;
	public Camera CameraDog14;
	public Camera CameraDog15;

	public Camera CameraDog16;
	public Camera CameraDog17;
	public Camera CameraDog18;
	public Camera CameraDog19;
	public Camera CameraDog20;

	public Camera CameraDog21;
	public Camera CameraDog22;
	public Camera CameraDog23;
	public Camera CameraDog24;
	public Camera CameraDog25;

	public Camera CameraDog26;
	public Camera CameraDog27;
	public Camera CameraDog28;
	public Camera CameraDog29;
	public Camera CameraDog30;

	public Camera CameraDog31;
	public Camera CameraDog32;
	public Camera CameraDog33;


	private void Start()
	{
		Init();
		// Scene state is set before WaitForLevelLoad: KrataOtwarta and the hacker objects are
		// turned off, and the dog lights and KrataZamknieta are turned on.
		Deactivate(KrataOtwarta);
		Deactivate(HackerTextTriggers);
		Deactivate(directionalLightsHacker);
		Activate(directionalLightsDog);
		Activate(KrataZamknieta);
		MakePlayerLookAt(DogLookAt);
		WaitForLevelLoad();
		StandardFadeIn();
		IntroTextSegway("LevelTest77_HackerRoomFlowControlVariantDog3.01.DDDDDD_YOU_DON_T_SEEM_TO_UNDERSTAND".T());
		WaitRealtime(3f);
		DisplayText("LevelTest77_HackerRoomFlowControlVariantDog3.02.WE_LL_SHOW_YOU_SOMETHING".T(), 2f, false);
		WaitRealtime(3f);
		// Player actions stay blocked for all 33 camera steps.
		BlockPlayerActions(true);

		Interpolator("StaticPunch");
		Deactivate(directionalLightsDog);
		Activate(directionalLightsHacker);
		ClickThroughPhaseQuarerix(CameraDog01, string.Empty, 2000f);
		ClickThroughPhaseQuarerix(CameraDog02, string.Empty, 2000f);
		ClickThroughPhaseQuarerix(CameraDog03, string.Empty, 2000f);
		ClickThroughPhaseQuarerix(CameraDog04, string.Empty, 2000f);
		ClickThroughPhaseQuarerix(CameraDog05, string.Empty, 2000f);
		ClickThroughPhaseQuarerix(CameraDog06, string.Empty, 2000f);
		ClickThroughPhaseQuarerix(CameraDog07, string.Empty, 2000f);
		ClickThroughPhaseQuarerix(CameraDog08, string.Empty, 2000f);
		ClickThroughPhaseQuarerix(CameraDog09, string.Empty, 2000f);
		ClickThroughPhaseQuarerix(CameraDog10, string.Empty, 2000f);
		ClickThroughPhaseQuarerix(CameraDog11, string.Empty, 2000f);
		ClickThroughPhaseQuarerix(CameraDog12, string.Empty, 2000f);
		ClickThroughPhaseQuarerix(CameraDog13, string.Empty, 2000f);
		ClickThroughPhaseQuarerix(CameraDog14, string.Empty, 2000f);
		ClickThroughPhaseQuarerix(CameraDog15, string.Empty, 2000f);
		ClickThroughPhaseQuarerix(CameraDog16, string.Empty, 2000f);
		ClickThroughPhaseQuarerix(CameraDog17, string.Empty, 2000f);
		ClickThroughPhaseQuarerix(CameraDog18, string.Empty, 2000f);
		ClickThroughPhaseQuarerix(CameraDog19, string.Empty, 2000f);
		ClickThroughPhaseQuarerix(CameraDog20, string.Empty, 2000f);
		ClickThroughPhaseQuarerix(CameraDog21, string.Empty, 2000f);
		ClickThroughPhaseQuarerix(CameraDog22, string.Empty, 2000f);
		ClickThroughPhaseQuarerix(CameraDog23, string.Empty, 2000f);
		ClickThroughPhaseQuarerix(CameraDog24, string.Empty, 2000f);
		ClickThroughPhaseQuarerix(CameraDog25, string.Empty, 2000f);
		ClickThroughPhaseQuarerix(CameraDog26, string.Empty, 2000f);
		ClickThroughPhaseQuarerix(CameraDog27, string.Empty, 2000f);
		ClickThroughPhaseQuarerix(CameraDog28, string.Empty, 2000f);
		ClickThroughPhaseQuarerix(CameraDog29, string.Empty, 2000f);
		ClickThroughPhaseQuarerix(CameraDog30, string.Empty, 2000f);
		ClickThroughPhaseQuarerix(CameraDog31, string.Empty, 2000f);
		ClickThroughPhaseQuarerix(CameraDog32, string.Empty, 2000f);
		ClickThroughPhaseQuarerix(CameraDog33, string.Empty, 2000f);
		Deactivate(directionalLightsHacker);
		Activate(directionalLightsDog);
		BlockPlayerActions(false);
		// After the last camera step, the teleport, the enemy spawn and the camera restore happen
		// in this order.
		ExecuteFunction(delegate
		{
			flow.TeleportPlayer(TeleportToDog);
		});
		SpawnEnemy(DogEnemies);
		ExecuteFunction(delegate
		{
			flow.ReturnToStandardCamera();
		});
		BlockPlayerActions(false);
		ExecuteFunction(delegate
		{
			flow.LockPlayerLookAt(DogLookAtEnemies);
		});
		// The player gets half a second of free action with the view locked on DogLookAtEnemies,
		// then actions are blocked again for the closing line.
		WaitRealtime(0.5f);
		BlockPlayerActions(true);
		WaitRealtime(2f);
		DisplayText("LevelTest77_HackerRoomFlowControlVariantDog3.03.DDDD_YOUR_TIME_IS_OVER".T(), 0.4f, false);
		WaitRealtime(3f);
		// The view lock is released three seconds after the last line, before the enemies vanish
		// and the screen fades.
		ExecuteFunction(delegate
		{
			flow.ReleasePlayerLookAt();
		});
		WaitRealtime(1f);
		ExecuteFunction(delegate
		{
			flow.EnemiesDisappearEffect();
		});
		Interpolator("FadeToBlack");
		WaitRealtime(2f);
		ImplementedAction(() => flow.LoadNextLevelWithTunnels());

	}

	/// <summary>
	/// Adds one step: replaces the standard camera with cam when cam is not null, displays text
	/// with textdelay, then hands flow.ClickToContinue to ImplementedAction.
	/// </summary>
	private void ClickThroughPhaseQuarerix(Camera cam, string text, float textdelay)
	{
		if (cam != null)
		{
			ExecuteFunction(delegate
			{
				flow.ReplaceStandardCamera(cam);
			});
		}
		// Only null skips the text; Start passes string.Empty, which passes this check and still
		// reaches DisplayText with a 2000 delay.
		if (text != null)
		{
			DisplayText(text, textdelay, false);
		}
		ImplementedAction(() => flow.ClickToContinue());
	}
}
