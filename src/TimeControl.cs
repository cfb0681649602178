/*
 * Sets Unity's global time scale each frame from a shared registry of time shifters. Callers get a
 * shifter from a GetNew factory, which registers it, and then drive or terminate it. Each
 * LateUpdate drops terminated shifters, takes the highest CurrentTimeModifier, clamps it between
 * minTimescale and maxTimescale, and writes Time.timeScale unless forcedTimeScale overrides it.
 * Gameplay modifiers narrow the clamp range, and a wider range holds while the level loads.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

[AddComponentMenu("GALLARIX/Time Control")]
public class TimeControl : MonoBehaviour
{

	private const float minTimescaleStep = 0.001f;
	private const float referenceFixedDeltaTime = 0.016666668f;
	public float minTimescale = 0.01f;
	public float maxTimescale = 1;

	private bool awakeTimerDisabled = false;
	private float awakeTimer = 0;
	private int delayedUpdate = 2;

	/// <summary>
	/// The registry is static, so every factory call shares it, but Awake replaces it; shifters
	/// registered before this component awakes are dropped.
	/// </summary>
	private static List<ITimeShifter> _timeShifterRegistry = new List<ITimeShifter>();

	public static TimeControl Instance; 

	/// <summary>
	/// A value of -1 means no override; any other value is written to Time.timeScale without
	/// clamping.
	/// </summary>
	public static float forcedTimeScale = -1f;

	private void Awake()
	{
		Instance = this;

		forcedTimeScale = -1f;

		_timeShifterRegistry = new List<ITimeShifter>();
		// Fixes the physics step at 1/60 s.
		Time.fixedDeltaTime = referenceFixedDeltaTime;

		// Capping Time.maximumDeltaTime at one physics step limits how far a single slow frame can
		// advance game time.
		if(Settings.Instance.LockPhysicsFramerate)
		{
			Time.maximumDeltaTime = referenceFixedDeltaTime;
		}

		Application.targetFrameRate = ConfigurationManager.Instance.Config.fps_limit;

		minTimescale = 0.005f;
		maxTimescale = 1f;

		if (GameplayModifiers.CURRENT.MinimalTimeScaleZero)
		{
			minTimescale = 0f;
		}
		if (GameplayModifiers.CURRENT.MinimalTimeScaleHighr) {
			minTimescale = 0.03f;
		}
		if (GameplayModifiers.CURRENT.POWER) {
			maxTimescale = 0.2f;
		}
	}

	private void LateUpdate(){
		//we need one late update delay as various classes rely on level scripts to initalize proper values onenable/start
		if(delayedUpdate > 0){			
			delayedUpdate--;
			return;
		}


		if(!awakeTimerDisabled)
		{
			// Until level scripts are loaded and the fade-in flag is raised, a wider loading range
			// of 0.0055 to 1.1 is used; those exact values signal that the modifier overrides
			// still have to be applied.
			if(!LevelSetup.Instance.ScriptsLoaded || !LevelFlowControl.Instance.levelLoadedFadeInNow)
			{
				minTimescale = 0.0055f;
				maxTimescale = 1.1f;
			}
			else
			{
				if(maxTimescale > 1.09f && maxTimescale < 1.11f && minTimescale > 0.0054f && minTimescale < 0.0056f)
				{
					if (GameplayModifiers.CURRENT.MinimalTimeScaleZero)
					{
						minTimescale = 0f;
					}
					if (GameplayModifiers.CURRENT.MinimalTimeScaleHighr) {
						minTimescale = 0.03f;
					}
					if (GameplayModifiers.CURRENT.POWER) {
						maxTimescale = 0.2f;
					}
				}
				awakeTimerDisabled = true;
				// Clears the shared fade-in flag once it has been seen.
				LevelFlowControl.Instance.levelLoadedFadeInNow = false;
			}
		}

		RemoveTerminatedTimeShifters();

		// Shifters at 0.3 and 0.8 give 0.8, which stays as is within 0.005 to 1; with none
		// registered, the aggregate of 0 is raised to minTimescale.
		var aggregateTargetTimescale = Mathf.Clamp(GetAggregateTargetTimescale(), minTimescale, maxTimescale);

		if(forcedTimeScale != -1f){
			aggregateTargetTimescale = forcedTimeScale;
		}

		Time.timeScale = aggregateTargetTimescale;
	}

	public static float MapRange (float aValue, float aMin, float aMax, float bMin, float bMax)
	{
		// MapRange(5, 0, 10, 100, 200) is 150; equal aMin and aMax divide by zero and give
		// infinity or NaN.
		return bMin + (aValue - aMin) * (bMax - bMin) / (aMax - aMin);
	}

	public static float MapRangeFast (float val, float min, float max)
	{
		// A val of 0.25 between 2 and 6 gives 3; values outside 0 to 1 extrapolate.
		return min + val * (max - min);
	}

	private static void RemoveTerminatedTimeShifters()
	{
		_timeShifterRegistry.RemoveAll (t => t.IsTerminated);
	}

	public static float GetAggregateTargetTimescale ()
	{
		// Starting at 0 means modifiers at or below 0 are ignored and an empty registry yields 0.
		float nonSlowMoTimescale = 0.0f;

		for(int x = 0; x < _timeShifterRegistry.Count; x++)
		{

			if (_timeShifterRegistry[x].CurrentTimeModifier > nonSlowMoTimescale)
			{
				nonSlowMoTimescale = _timeShifterRegistry[x].CurrentTimeModifier;
			}
		}
		float result = nonSlowMoTimescale;
		if (Single.IsNaN(result)){
			return 0f;
		}
		return result;
	}

	public static void TerminateAllTimeShifters ()
	{
		forcedTimeScale = -1f;
		_timeShifterRegistry.RemoveAll (x => true);
	}

	/// <summary>
	/// Leaves TimeScaleCurve null, so the caller must set it before the registry is next read.
	/// </summary>
	public static CurveTimeShifter GetNewCurveTimeShifter()
	{
		var timeShifter = new CurveTimeShifter ();
		_timeShifterRegistry.Add (timeShifter);
		return timeShifter;
	}

	public static CurveTimeShifter GetNewCurveTimeShifter(AnimationCurve curve)
	{
		var timeShifter = new CurveTimeShifter{TimeScaleCurve = curve};
		_timeShifterRegistry.Add (timeShifter);
		return timeShifter;
	}

	public static InstantTimeShifter GetNewInstantTimeShifter()
	{
		var timeShifter = new InstantTimeShifter();

		_timeShifterRegistry.Add (timeShifter);
		return timeShifter;
	}

	public static SmoothInstantTimeShifter GetNewSmoothInstantTimeShifter(float smoothing)
	{
		var timeShifter = new SmoothInstantTimeShifter(smoothing);
		_timeShifterRegistry.Add(timeShifter);
		return timeShifter;
	}

	public static AsymmetricSmoothInstantTimeShifter GetNewAsymmetricSmoothInstantTimeShifter(float inSmoothing, float outSmoothing)
	{
		var timeShifter = new AsymmetricSmoothInstantTimeShifter(inSmoothing, outSmoothing);
		_timeShifterRegistry.Add(timeShifter);
		return timeShifter;
	}

	public static WalkingTimeShifter GetNewWalkingTimeShifter(float inSmoothing, float outSmoothing, float minIn) {
		WalkingTimeShifter timeShifter = new WalkingTimeShifter(inSmoothing, outSmoothing, minIn);
		_timeShifterRegistry.Add(timeShifter);
		return timeShifter;
	}

	public static AsymmetricSmoothLinearInstantTimeShifter GetNewAsymmetricSmoothLinearInstantTimeShifter(float inSmoothing, float outSmoothing)
	{
		var timeShifter = new AsymmetricSmoothLinearInstantTimeShifter(inSmoothing, outSmoothing);
		_timeShifterRegistry.Add(timeShifter);
		return timeShifter;
	}

	public static SimplifiedTimeShifter GetNewSimplifiedTimeShifter(float duration, float amount)
	{
		var timeShifter = new SimplifiedTimeShifter(duration, amount);
		_timeShifterRegistry.Add(timeShifter);

		return timeShifter;
	}
}
