// Stand-in for the HOTween plug-in: the easing curves the game names, computed on a 0..1 position.
using System;

namespace Holoville.HOTween
{
	/// <summary>
	/// Only twelve of HOTween's eases are here; its other In, Out and InOut forms, such as
	/// EaseInQuad and EaseOutBounce, are absent.
	/// </summary>
	public enum EaseType
	{
		Linear,
		EaseOutQuad,
		EaseInOutQuad,
		EaseOutSine,
		EaseInOutSine,
		EaseInExpo,
		EaseOutExpo,
		EaseInOutExpo,
		EaseOutBack,
		EaseInOutBack,
		EaseOutElastic,
		EaseInOutBounce
	}

	static class Easing
	{
		const float Overshoot = 1.70158f;

		public static float Evaluate(EaseType ease, float t)
		{
			switch (ease)
			{
				case EaseType.EaseOutQuad: return t * (2f - t);
				case EaseType.EaseInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
				case EaseType.EaseOutSine: return (float)Math.Sin(t * Math.PI / 2);
				case EaseType.EaseInOutSine: return (float)(1 - Math.Cos(t * Math.PI)) / 2f;
				case EaseType.EaseInExpo: return InExpo(t);
				case EaseType.EaseOutExpo: return 1f - InExpo(1f - t);
				case EaseType.EaseInOutExpo: return t < 0.5f ? InExpo(2f * t) / 2f : 1f - InExpo(2f - 2f * t) / 2f;
				case EaseType.EaseOutBack: return 1f - InBack(1f - t, Overshoot);
				case EaseType.EaseInOutBack: return t < 0.5f ? InBack(2f * t, Overshoot * 1.525f) / 2f : 1f - InBack(2f - 2f * t, Overshoot * 1.525f) / 2f;
				case EaseType.EaseOutElastic: return OutElastic(t);
				case EaseType.EaseInOutBounce: return t < 0.5f ? (1f - OutBounce(1f - 2f * t)) / 2f : (1f + OutBounce(2f * t - 1f)) / 2f;
				default: return t;
			}
		}

		static float InExpo(float t)
		{
			return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
		}

		static float InBack(float t, float s)
		{
			return t * t * ((s + 1f) * t - s);
		}

		static float OutElastic(float t)
		{
			if (t <= 0f || t >= 1f)
			{
				return t <= 0f ? 0f : 1f;
			}
			const float period = 0.3f;
			return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - period / 4f) * 2 * Math.PI / period)) + 1f;
		}

		static float OutBounce(float t)
		{
			if (t < 1f / 2.75f)
			{
				return 7.5625f * t * t;
			}
			if (t < 2f / 2.75f)
			{
				t -= 1.5f / 2.75f;
				return 7.5625f * t * t + 0.75f;
			}
			if (t < 2.5f / 2.75f)
			{
				t -= 2.25f / 2.75f;
				return 7.5625f * t * t + 0.9375f;
			}
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		}
	}
}
