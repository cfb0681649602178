/*
 * A time shifter that reports a constant amount and ends after duration seconds of scaled time
 * since construction, or earlier through Terminate.
 */
using UnityEngine;

public class SimplifiedTimeShifter : ITimeShifter
{
	private bool _isTerminated = false;
	private float _shiftingStartTime;

	public float timeShiftAmount;
	public float timeShiftDuration;

	public SimplifiedTimeShifter(float duration, float amount){
		_shiftingStartTime = Time.time;
		timeShiftAmount = amount;
		timeShiftDuration = duration;
	}

	public float CurrentTimeModifier
	{
		get
		{
			return timeShiftAmount;
		}
	}

	public bool IsTerminated
	{
		get
		{
			// At a time scale of 0.5, a duration of 2 lasts about 4 real seconds.
			return _isTerminated || (Time.time - _shiftingStartTime) > timeShiftDuration;
		}
	}

	public void Terminate()
	{
		_isTerminated = true;
	}
}
