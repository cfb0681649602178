/*
 * Scripted hooks for a church sequence. Methods returning NodeCanvas Status report Running until
 * their condition holds and Success once it does. Slowmo tweens SlowmoValue from the current time
 * scale to a target over 0.25 unscaled seconds, and Update copies it into
 * TimeControl.forcedTimeScale while the tween runs. ReleaseTimeScale ends that override. The other
 * methods toggle objects, camera effects, blackout fades, saved skip state and the last enemy's
 * behaviour.
 */
using UnityEngine;
using Holoville.HOTween;
using NodeCanvas;
using NodeCanvas.Framework;
using Utilities.CameraEffects;

using Assets.Scripts.Utilities;

public class ZenrorenChurchFlowControl : MonoBehaviour {

	public GameObject JesusTakeTheWheelObject;
	public GameObject FakeShotgun;
	public GameObject SpawnEffect;

	public float SlowmoValue = 0.25f;
	public GameObject LastEnemySubTree;

	private Tweener slowmoTweener;
	private bool updateSlowmo;

	void Start () {
	}
	
	void Update () 
	{
		// After the tween completes, forcedTimeScale keeps the last value written until
		// ReleaseTimeScale runs.
		if(updateSlowmo) { TimeControl.forcedTimeScale = SlowmoValue; }
	}

	public void Slowmo(float value)
	{
		SlowmoValue = Time.timeScale;

		// HOTween finds the field by the string "SlowmoValue", so renaming the field breaks the
		// tween.
		slowmoTweener = HOTween.To(this, 0.25f, new TweenParms()
		                            .Prop("SlowmoValue", value)
		                            .UpdateType(UpdateType.TimeScaleIndependentUpdate)
									.Ease(EaseType.EaseInOutQuad)
		                                .AutoKill(true)
		                                .OnComplete(SlowmoTweenComplete));
		updateSlowmo = true;
	}

	void SlowmoTweenComplete()
	{
		updateSlowmo = false;
	}

	public void JesusTakeTheWheel()
	{
		// Toggling off then on makes the object's enable handlers run again, even if it was
		// already active.
		JesusTakeTheWheelObject.SetActive(false);
		JesusTakeTheWheelObject.SetActive(true);
	}

	public void EnterBlackout()
	{
		CameraManager.Instance.FadeToValue(1,0,0);
	}

	public void ExitBlackout()
	{
		CameraManager.Instance.FadeToValue(0, 0, 0);
	}

	public void PlayCameraAnimation(CameraPathAnimator animator)
	{
		animator.Play();
	}

	public Status WaitUntilCameraAnimationPlaying(CameraPathAnimator animator)
	{
		return (animator.isPlaying == true) ? Status.Running : Status.Success;
	}

	public void ShotgunAttack()
	{
		FakeShotgun.SetActive(true);
		AttackWithBriraroAiWeapon(FakeShotgun.GetComponent<BriraroAiWeapon>());
	}

	public void AttackWithBriraroAiWeapon(BriraroAiWeapon weapon)
	{
		weapon.SetAttackReady();
		weapon.Attack(Vector3.zero);
	}

	public void StopRunEffect()
	{
		CameraEffectsManager.Instance["RunEffect"].Stop();
	}

	public void StartWoundedEffect()
	{
		CameraEffectsManager.Instance["WoundedEffect"].Play();
	}

	public void StopWoundedEffect()
	{
		CameraEffectsManager.Instance["WoundedEffect"].Stop();
	}

	public Status WaitForInput()
	{

		// The subtitle is set on every tick while waiting and cleared once input arrives.
		TextManager.SetSubtitle("click to take over the control",true,true);

		// && binds tighter than ||, so this reads as (IsPressed and WasPressed) or a left mouse
		// click this frame.
		if (InControl.InputManager.ActiveDevice.Action1.IsPressed && InControl.InputManager.ActiveDevice.Action1.WasPressed || Input.GetMouseButtonDown(0))
		{
			TextManager.SetSubtitle(string.Empty,true,true);
			return Status.Success;
		}
		else
		{
			return Status.Running;
		}
	}

	public void ReleaseTimeScale()
	{
		// -1 is the value this class writes to lift the forced time scale set through Slowmo.
		TimeControl.forcedTimeScale = -1f;
	}

	public Status StopScaredEffectsAndWait()
	{
		var scared = CameraEffectsManager.Instance["ScaredEffect"];
		var scaredDown = CameraEffectsManager.Instance["ScaredLookDownEffect"];
		var connecting = CameraEffectsManager.Instance["ConnectToClientEffect"];

		Status status = Status.Success;

		// Only the first playing effect in this order gets Loops = 1 per call. The method reports
		// Success only when none of the three is playing.
		if(scaredDown.State == InterpolatorState.Playing)
		{
			scaredDown.Loops = 1;
			status = Status.Running;
		}
		else if(scared.State == InterpolatorState.Playing)
		{
			scared.Loops = 1;
			status = Status.Running;
		}
		else if(connecting.State == InterpolatorState.Playing)
		{
			connecting.Loops = 1;
			status = Status.Running;
		}

		return status;
	}

	public bool SkipIntro()
	{
		return (bool) SaveManager.Instance.GetValue("ZenrorenChurchSkipLevel", false);
	}

	public void SetSkipIntro()
	{
		SaveManager.Instance.SetValue("ZenrorenChurchSkipLevel", true);
        // Looks up the object named "Stefan" and clears its blackboard "Intro" value.
        GameObject go = GameObject.Find("Stefan");
        go.GetComponent<Blackboard>().SetValue("Intro", false);
	}

	public Status TurnLastOneIntoCivilian()
	{
		// The method succeeds only when exactly one enemy remains, and it treats controllers[0] as
		// that enemy. Otherwise it keeps returning Running.
		if(BriraroAiManager.CURRENT.GetCurrentEnemyCount() == 1)
		{
			BriraroAiManager.CURRENT.controllers[0].InjectSubTree("Script", LastEnemySubTree);
            BriraroAiManager.CURRENT.controllers[0].ReevaluateBehaviourTreeNextFrame();

			return Status.Success;
		}

		return Status.Running;
    }

	public void StartSpawnEffect()
	{
		SpawnEffect.SetActive(true);
	}

	public void StopSpawnEffect()
	{
		SpawnEffect.SetActive(false);
	}


}
