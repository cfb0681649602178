/*
 * A time shifter that moves its modifier toward each assigned value by the fraction 1 - Smoothing;
 * Smoothing 0.5 from 0 toward 1 gives 0.5, then 0.75.
 */
using UnityEngine;

public class SmoothInstantTimeShifter : InstantTimeShifter
{
	private float _smoothCurrentTimeModifier;
	public float Smoothing {get; set;}

	public SmoothInstantTimeShifter (float smoothing = 0)
	{
		Smoothing = smoothing;
	}

	public override float CurrentTimeModifier
	{
		get
		{
			return _smoothCurrentTimeModifier;
		}
		set
		{
			_smoothCurrentTimeModifier += (value - _smoothCurrentTimeModifier) * (1-Smoothing);
		}
	}
}
