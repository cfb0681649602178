/*
 * Drops the player into the server level and waits for them to land. Four clear-server rounds
 * follow; each waits until a destructible block is destroyed and then runs APPClearServer. After
 * the rounds, the view is locked on LookAt, gravity is changed, the second floor is removed, and
 * the tunnels app runs. Punch is defined here as a queued red-text punch step.
 */
using UnityEngine;
using NodeCanvas;
using NodeCanvas.Framework;
using Assets;
using Utilities.CameraEffects;

public class piCyberSpace1_FFlowControlVariant_0: LevelTimeline {
	public GameObject ServerContent;
	public GameObject FallingBlocker;
	public GameObject LookAt;
	public GameObject SecondFloor;
	void Start () {
		Init();
		WaitForLevelLoad();
		BlockPlayerActions(true);
		// The eraser stays off during the fall and is re-enabled at the landing punch.
		ExecuteFunction(delegate() { piCyberSpaceEraser.Instance.enabled = false; });
		ExecuteFunction(delegate () { flow.SetMaximumVerticalAngleOfPlayersHead(90); });
		MakePlayerLookAt(LookAt);
		ExecuteFunction(cyberflow.AsciiFilter);
		ExecuteFunction(delegate() { PlayerController.Instance.gravityModifier = 2; });
		FadeInWithoutHotswitch();
		BlockPlayerActions(true);
		var lookAtPlayerReadyTimeline = new SHGUIanimationtimeline() {
			KillOnFinish = true
		};
		lookAtPlayerReadyTimeline.NewPhase().EndAfter(0.75f);
		BlockPlayerActions(true);
		ExecuteFunction(delegate () { Crosshair2D.Instance.SetEnabled(false); });
		Deactivate(FallingBlocker);
		WaitRealtime(0.1f);
		// Returns Running until the player is grounded, so the punch and the release of look-at
		// wait for landing.
		ImplementedAction(delegate () {
			return PlayerController.Instance.IsGrounded ?Status.Success : Status.Running;
		});
		Punch();
		ExecuteFunction(delegate () {
			CameraEffectsManager.Instance["StaticPunch"].Play();
			piCyberSpaceEraser.Instance.enabled = true;
			BlockPlayerLooking(false); 
			LevelFlowControl.Instance.ReleasePlayerLookAt();
			SetLocalAmbient.Instance.LocalFogPower = 1.4f;
		});

		WaitRealtime(0.2f);
		DisplayFigletTextAndDontWait("CLEAR|THE|SERVER", 0.4f, 0.3f, true, FigletFontType.Banner3);
		ExecuteFunction(delegate() { Crosshair2D.Instance.SetEnabled(false); });
		BlockPlayerWalking(true);
		int clearServerStages = 12;
		int initialCubeCount= piCyberSpaceDestructibleBlock.CubeCount;
		for (int i = 0; i < 4; i++) {
			// A per-round copy, because all iterations of a for loop share i; the delegates run
			// later and would otherwise read its final value.
			int index = i;
			NewPhase().OnStart(delegate() {
				if (index>0) {
					TutorialManager.CURRENT.RequestTutorialMessage("LEFT CLICK to clear more space", "clearServer_"+index, 0, 4);
				} else {
					TutorialManager.CURRENT.RequestTutorialMessage("LEFT CLICK to clear the server content", "clearServer_"+index, 0, 1);
				}
				// The baseline is re-read at phase start, so the round ends on the first block
				// destroyed in it: with 50 cubes at start, it ends at 49.
				initialCubeCount = piCyberSpaceDestructibleBlock.CubeCount;
			}).EndCondition(delegate () {
				return piCyberSpaceDestructibleBlock.CubeCount < initialCubeCount;
			}).OnEnd(delegate () {
				TutorialManager.CURRENT.SetPlayerKnowledge("clearServer_" + index, true);
				TutorialManager.CURRENT.ResetTutorialMessage();
				TextManager.THIS.Clear();
			});
			Punch();
			RunSHApp(new APPClearServer(i, clearServerStages), i == clearServerStages - 1);
			ExecuteFunction(delegate() { Crosshair2D.Instance.SetEnabled(false); LevelFlowControl.Instance.ReleasePlayerLookAt(); });
			Punch();
			BlockPlayerWalking(true);
		}
		ExecuteFunction(delegate() {
			piCyberSpaceEraser.Instance.enabled = true;
			PlayerActions.CURRENT.ForcedLookSpeed = 10;
			// The look is locked onto LookAt before gravity changes, so the view stays on that
			// target while the floor is removed.
			flow.LockPlayerLookAt(LookAt.transform, true, 0.3f);
		});
		ExecuteFunction(delegate() {
			PlayerController.Instance.gravityModifier = -3.5f;
			CameraEffectsManager.Instance["StaticPunch"].Play();
		});
		Deactivate(SecondFloor);
		WaitRealtime(1.5f);
		DisplayFigletTextAndDontWait("THEY|ARE|HACKING|YOU|OUT", 0.25f, 0.05f, true, FigletFontType.Banner3);
		ExecuteFunction(delegate() { Crosshair2D.Instance.SetEnabled(false); });
		WaitRealtime(1.5f);
		var app = new AppTunnelsServer() {
			TunnelFileName = "TunnelsServerV4_0",
			TunnelsLength = 3.5f
		};
		// Maximum fade-in speed, and the timeline is initialised before RunSHApp is queued.
		app.overrideFadeInSpeed = float.MaxValue;
		app.InitTimeline(false);
		RunSHApp(app);
		// A very long wait that holds the sequence after the tunnels app.
		WaitRealtime(9999999);
	}

	/// <summary>
	/// Queues the punch as a step, so it plays at its place in the sequence rather than when Start
	/// runs.
	/// </summary>
	void Punch() {
		ExecuteFunction(delegate() {
			CameraEffectsManager.Instance["RedTextPunch"].Play();
		});
	}
}
