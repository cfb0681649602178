/*
 * A time shifter whose modifier moves toward each assigned value by a fixed fraction per
 * assignment, with separate smoothing for rising and falling targets.
 */
using UnityEngine;

public class AsymmetricSmoothInstantTimeShifter : InstantTimeShifter
{
	private float _smoothCurrentTimeModifier;
	public float InSmoothing {get; set;}
	public float OutSmoothing {get; set;}

	public AsymmetricSmoothInstantTimeShifter (
		float inSmoothing = 0,
		float outSmoothing = 0)
	{
		InSmoothing = inSmoothing;
		OutSmoothing = outSmoothing;
	}

	public override float CurrentTimeModifier
	{
		get
		{
			return _smoothCurrentTimeModifier;
		}
		set
		{
			//	Attempt to normalize based on target frame rate.
			float t = Time.unscaledDeltaTime * 60;
			//	disable for video
			t = 1f;

			// With InSmoothing 0.9, a current value of 0 and a target of 1 gives 0.1, then 0.19.
			if(value > _smoothCurrentTimeModifier)
			{
				_smoothCurrentTimeModifier += (value - _smoothCurrentTimeModifier) * (1-InSmoothing) * t;
			}
			else
			{
				_smoothCurrentTimeModifier += (value - _smoothCurrentTimeModifier) * (1-OutSmoothing) * t;
			}
		}
	}
}
