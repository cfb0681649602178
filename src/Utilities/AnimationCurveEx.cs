/*
 * Plays an AnimationCurve forward or backward over time, advanced by its owner calling Update each
 * frame. Value samples the curve at elapsed time times TimeScale and multiplies the result by
 * ValueScale. Play, PlayReversed, Pause and Stop change State, and Update stops playback at either
 * end.
 */
using System;
using UnityEngine;

namespace Utilities
{
	public enum AnimationCurveExState
	{
		Playing,
		PlayingReversed,
		Paused,
		Stopped
	}

	[Serializable]
	public class AnimationCurveEx
	{
		public AnimationCurve Curve = new AnimationCurve();
		public bool Realtime = false;
		public float TimeScale = 1;
		public float ValueScale = 1;
		public AnimationCurveExState State { get; private set; }

		float elapsedTime = 0;
		float deltaTimeSign = 1;

		public AnimationCurveEx()
		{
			State = AnimationCurveExState.Stopped;
		}

		public float Value
		{
			get
			{
				return Curve.Evaluate(elapsedTime * TimeScale) * ValueScale;
			}
		}

		public float Duration
		{
			get
			{
				float duration = 0;
				// A curve with fewer than two keys has a duration of 0.
				if (Curve.length > 1)
				{
					duration = Curve.keys[Curve.length - 1].time;
				}
				return duration;
			}
		}

		public void Update()
		{
			if (State == AnimationCurveExState.Playing || State == AnimationCurveExState.PlayingReversed)
			{
				elapsedTime += deltaTimeSign * (Realtime ? Time.unscaledDeltaTime : Time.deltaTime);

				// With TimeScale 2 and a curve ending at 1, forward play stops after 0.5 seconds.
				if ((deltaTimeSign > 0 && elapsedTime * TimeScale >= Duration) ||
					(deltaTimeSign < 0 && elapsedTime * TimeScale <= 0))
				{
					Stop();
				}
			}
		}

		public void Play()
		{
			deltaTimeSign = 1;
			// Restarts only from Stopped; from Paused or reversed play it continues from the
			// current time.
			if (State == AnimationCurveExState.Stopped)
			{
				elapsedTime = 0;
			}
			State = AnimationCurveExState.Playing;
		}

		public void PlayReversed()
		{
			deltaTimeSign = -1;
			if (State == AnimationCurveExState.Stopped)
			{
				// Starts from the end of the curve.
				elapsedTime = Duration;
			}
			State = AnimationCurveExState.PlayingReversed;
		}

		public void Pause()
		{
			State = AnimationCurveExState.Paused;
		}

		public void Stop()
		{
			elapsedTime = deltaTimeSign > 0 ? Duration : 0;
			State = AnimationCurveExState.Stopped;
		}

		/// <summary>
		/// A normalizedTime of 0.5 on a curve ending at 4 samples time 2.
		/// </summary>
		public float Evaluate(float normalizedTime)
		{
			return Curve.Evaluate(normalizedTime * Duration);
		}
	}
}
