/*
 * A time shifter that smooths its modifier toward each assigned value like the asymmetric
 * smoother, except that every rise moves by at least MinIn.
 */
using UnityEngine;

public class WalkingTimeShifter : InstantTimeShifter
{
	private float _smoothCurrentTimeModifier;
	public float InSmoothing {get; set;}
	public float OutSmoothing {get; set;}
	public float MinIn { get; set; }

	public WalkingTimeShifter (
		float inSmoothing = 0,
		float outSmoothing = 0,
		float minIn = 0)
	{
		InSmoothing = inSmoothing;
		OutSmoothing = outSmoothing;
		MinIn = minIn;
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

			if (value > _smoothCurrentTimeModifier) {
				float gain = (value - _smoothCurrentTimeModifier) * (1 - InSmoothing) * t;
				// The floor can pass the target: from 0.5 toward 0.52 with MinIn 0.05 the value
				// reaches 0.55, and the falling branch pulls it back on the next assignment.
				if(gain < MinIn*t)
				{
					gain = MinIn*t;
				}
				_smoothCurrentTimeModifier += gain;
			}
			else
			{
				float loss = (value - _smoothCurrentTimeModifier) * (1 - OutSmoothing) * t;
				_smoothCurrentTimeModifier += loss;
			}
		}
	}
}
