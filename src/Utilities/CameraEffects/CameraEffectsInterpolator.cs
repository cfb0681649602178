using System;
using UnityEngine;

namespace Utilities.CameraEffects
{
	// A named effect value that moves along its curve over scaled or real time and is handed to
	// the shaders as a global float.
	[Serializable]
	public class CameraEffectsInterpolator
	{
		public string Name;
		public AnimationCurveWrapper Curve;
		public bool Realtime = true;
		// How many passes a play makes before it stops; 0 repeats until stopped.
		public int Loops = 1;
		// Multiplies the speed of play, so 4 plays the curve four times as fast and 0 holds it.
		public float TimeScale = 1f;
		public string ShaderProperty;

		float direction = 1f;
		int loopsDone;

		public CameraEffectsInterpolator(string name, AnimationCurveWrapper curve)
		{
			Name = name;
			Curve = curve;
			ShaderProperty = "_" + name;
			State = InterpolatorState.Stopped;
		}

		public InterpolatorState State { get; private set; }

		// The position on the curve, from 0 to Duration.
		public float Time { get; set; }

		public float Value { get; private set; }

		public float Duration
		{
			get
			{
				return Curve.Duration;
			}
		}

		public void Play()
		{
			Play(PlayMode.Normal);
		}

		// A stopped interpolator starts from the start of its curve, or from the end when reversed;
		// a playing one turns round where it is.
		public void Play(PlayMode mode)
		{
			direction = mode == PlayMode.Normal ? 1f : -1f;
			if (State != InterpolatorState.Playing)
			{
				Time = direction > 0f ? 0f : Duration;
				loopsDone = 0;
			}
			State = InterpolatorState.Playing;
			Apply();
		}

		public void Play(PlayMode mode, float timeScale)
		{
			TimeScale = timeScale;
			Play(mode);
		}

		// Holds the value where it is.
		public void Stop()
		{
			State = InterpolatorState.Stopped;
		}

		// Stops and puts the value back to the start of the curve.
		public void Reset()
		{
			State = InterpolatorState.Stopped;
			loopsDone = 0;
			Time = 0f;
			Apply();
		}

		public void SetTimeAndUpdate(float time)
		{
			Time = time;
			Apply();
		}

		public void Update()
		{
			if (State != InterpolatorState.Playing)
			{
				return;
			}
			float deltaTime = Realtime ? UnityEngine.Time.unscaledDeltaTime : UnityEngine.Time.deltaTime;
			Time += direction * deltaTime * TimeScale;
			if ((direction > 0f && Time >= Duration) || (direction < 0f && Time <= 0f))
			{
				EndPass();
			}
			Apply();
		}

		void EndPass()
		{
			loopsDone++;
			if (Loops > 0 && loopsDone >= Loops)
			{
				Time = direction > 0f ? Duration : 0f;
				State = InterpolatorState.Stopped;
			}
			else
			{
				Time -= direction * Duration;
			}
		}

		void Apply()
		{
			Value = Curve.Evaluate(Time);
			if (!string.IsNullOrEmpty(ShaderProperty))
			{
				Shader.SetGlobalFloat(ShaderProperty, Value);
			}
		}
	}
}
