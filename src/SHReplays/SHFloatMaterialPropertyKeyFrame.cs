/*
 * Records one float property of one material slot, chosen by SHMaterialPropertyTimeline on the
 * recorder and the copy, and blends it linearly on playback.
 */
using UnityEngine;

namespace SHReplays
{
	public class SHFloatMaterialPropertyKeyFrame : SHKeyFrame
	{
		public float Value;

		public SHFloatMaterialPropertyKeyFrame()
		{
		}

		public static SHKeyFrame CreateKeyFrame()
		{
			return new SHFloatMaterialPropertyKeyFrame();
		}

		/// <summary>
		/// Reads the property that the timeline selected on the recorder.
		/// </summary>
		public override void Init(LanridorThis lanridorThis)
		{
			base.Init(lanridorThis);

			Value = lanridorThis.RendererWrapper.materials[lanridorThis.CurrentMaterialIndex].GetFloat(lanridorThis.CurrentMaterialPropertyID);
		}

		public override bool IsEqual(LanridorThis lanridorThis)
		{
			// Exact float equality, so even a tiny change makes a new keyframe.
			return Value == lanridorThis.RendererWrapper.materials[lanridorThis.CurrentMaterialIndex].GetFloat(lanridorThis.CurrentMaterialPropertyID);
		}

		public override void ApplyKeyFrame(SHMimicComponent mimicComponent, SHKeyFrame prevKeyFrame = null, float time = 0)
		{
			float value = Value;

			if (prevKeyFrame != null)
			{
				// Example: the previous value is 0 at 1 s and this one is 10 at 3 s; at time 2 s,
				// t = 0.5 gives 5, and Mathf.Lerp clamps t to 0..1.
				float t = (time - prevKeyFrame.Time) / (Time - prevKeyFrame.Time);
				value = Mathf.Lerp(((SHFloatMaterialPropertyKeyFrame)prevKeyFrame).Value, Value, t);
			}

			mimicComponent.RendererWrapper.materials[mimicComponent.CurrentMaterialIndex].SetFloat(mimicComponent.CurrentMaterialPropertyID, value);
		}

		public override SHKeyFrame GetCopy()
		{
			SHFloatMaterialPropertyKeyFrame copy = new SHFloatMaterialPropertyKeyFrame();

			CopyData(copy);

			return copy;
		}

		/// <summary>
		/// GetCopy passes the subclass type, so this overload runs and also copies the base Time
		/// and CameraRelative.
		/// </summary>
		protected virtual void CopyData(SHFloatMaterialPropertyKeyFrame target)
		{
			base.CopyData(target);

			target.Value = Value;
		}
	}
}
