/*
 * A time shifter whose modifier steps linearly toward each assigned value, scaled by frame time,
 * and is clamped so it never passes the target.
 */
using UnityEngine;

public class AsymmetricSmoothLinearInstantTimeShifter : InstantTimeShifter
{
	private float _smoothCurrentTimeModifier;
	public float InSmoothing {get; set;}
	public float OutSmoothing {get; set;}

	public AsymmetricSmoothLinearInstantTimeShifter (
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
			float s;
			float t = Time.unscaledDeltaTime * 60;

			if(value > _smoothCurrentTimeModifier)
			{
				// The rising step is proportional to the target: InSmoothing 0.1 and a target of 1
				// add 0.1 per 60 Hz frame.
				s = InSmoothing * value;
				s = s * t;
				_smoothCurrentTimeModifier += s;
				if(_smoothCurrentTimeModifier > value)
				{
					_smoothCurrentTimeModifier = value;
				}
			}
			else
			{
				// Falling uses a fixed step of OutSmoothing per 60 Hz frame, whatever the target.
				s = OutSmoothing;
				s = s * t;
				_smoothCurrentTimeModifier -= s;

				if(_smoothCurrentTimeModifier < value)
				{
					_smoothCurrentTimeModifier = value;
				}

			}
		}
	}
	/// <summary>
	/// Sets the modifier directly, bypassing the stepping.
	/// </summary>
	public override void Reset (float v = 0)
	{
		_smoothCurrentTimeModifier = v;
	}
}
