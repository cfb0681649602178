using System;
using UnityEngine;

namespace Utilities.CameraEffects
{
	[Serializable]
	public class AnimationCurveWrapper
	{
		public string Name;
		// The colour the curve is drawn in when edited.
		public Color Color;
		public AnimationCurve Curve = new AnimationCurve();

		public AnimationCurveWrapper(string name, Color color)
		{
			Name = name;
			Color = color;
		}

		public AnimationCurveWrapper(string name, Color color, AnimationCurve curve) : this(name, color)
		{
			Curve = curve;
		}

		// The time of the last key; 0 for an empty curve.
		public float Duration
		{
			get
			{
				return Curve.length > 0 ? Curve[Curve.length - 1].time : 0f;
			}
		}

		public float Evaluate(float time)
		{
			return Curve.Evaluate(time);
		}
	}
}
