/*
 * Scripts this level variant as one sequence of timeline steps: set up the throwables and the dog
 * view, fade in, show localized lines between real-time waits, then end through
 * flow.SuperHotSuperHotEnding with replay off.
 */
using UnityEngine;

public class LevelTest77_HackerRoomFlowControlVariantDog1 : LevelTimeline
{
	public GameObject StandStillThrowables;

	public GameObject DogLookAt;

	private void Start()
	{
		Init();
		WaitForLevelLoad();
		Activate(StandStillThrowables);
		MakePlayerLookAt(DogLookAt);
		StandardFadeIn();
		WaitRealtime(1f);
		DisplayText("LevelTest77_HackerRoomFlowControlVariantDog1.01.LET_S_PLAY_ORDERS".T(), 0.4f, false);
		// Actions are blocked through the first line and released one second after MOVE, and then
		// ten seconds pass before THAT_S_ENOUGH.
		BlockPlayerActions(true);
		WaitRealtime(6f);
		DisplayText("LevelTest77_HackerRoomFlowControlVariantDog1.02.MOVE".T(), 1f, false);
		WaitRealtime(1f);
		BlockPlayerActions(false);
		WaitRealtime(10f);
		DisplayText("LevelTest77_HackerRoomFlowControlVariantDog1.03.THAT_S_ENOUGH".T(), 0.4f, false);
		WaitRealtime(3f);
		StayAWhileAndListen(9f);
		WaitRealtime(1f);
		DisplayText("LevelTest77_HackerRoomFlowControlVariantDog1.04.GOOD_DOG".T(), 1.5f, false);
		WaitRealtime(2.5f);
		DisplayText("LevelTest77_HackerRoomFlowControlVariantDog1.05.REMEMBER".T(), 1f, false);
		// Wrapped in a delegate, so the flow call is handed to ExecuteFunction rather than made
		// directly during Start.
		ExecuteFunction(delegate
		{
			flow.HighlightWordSound();
		});
		WaitRealtime(1.5f);
		DisplayText("LevelTest77_HackerRoomFlowControlVariantDog1.06.WE_ARE_IN_DDDDD_CONTROL".T(), 0.4f, false);
		WaitRealtime(3f);
		ExecuteFunction(delegate
		{
			flow.EndWithReplay = false;
		});
		ImplementedAction(() => flow.SuperHotSuperHotEnding());
	}

}
