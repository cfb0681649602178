/*
 * A time shifter that reads its modifier from an AnimationCurve sampled at scaled seconds since
 * construction, and ends once that time passes the last key or Terminate is called.
 */
using System;
using System.Linq;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Math = System.Math;

public class CurveTimeShifter : ITimeShifter
{
	private bool _isTerminated = false;
	private float _shiftingStartTime;
	/// <summary>
	/// Must be set, with at least one key, before CurrentTimeModifier or IsTerminated is read.
	/// </summary>
	public AnimationCurve TimeScaleCurve { get; set; }

	public CurveTimeShifter ()
	{
		_shiftingStartTime = Time.time;
	}

	public float CurrentTimeModifier
	{
		get
		{
			return TimeScaleCurve.Evaluate (Time.time - _shiftingStartTime);
		}
	}

	public bool IsTerminated
	{
		get
		{
			return _isTerminated || TimeScaleCurve.keys.Last().time < (Time.time - _shiftingStartTime);
		}
	}

	public void Terminate()
	{
		_isTerminated = true;
	}
}
