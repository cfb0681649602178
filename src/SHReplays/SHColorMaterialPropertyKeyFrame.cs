/*
 * Records one colour property of one material slot, chosen by SHMaterialPropertyTimeline on the
 * recorder and the copy, and blends it linearly on playback.
 */
using UnityEngine;

namespace SHReplays
{
	public class SHColorMaterialPropertyKeyFrame : SHKeyFrame
	{
		public Color Value;

		public SHColorMaterialPropertyKeyFrame()
		{
		}

		public static SHKeyFrame CreateKeyFrame()
		{
			return new SHColorMaterialPropertyKeyFrame();
		}

		/// <summary>
		/// Reads the property that the timeline selected on the recorder.
		/// </summary>
		public override void Init(LanridorThis lanridorThis)
		{
			base.Init(lanridorThis);

			Value = lanridorThis.RendererWrapper.materials[lanridorThis.CurrentMaterialIndex].GetColor(lanridorThis.CurrentMaterialPropertyID);
		}

		public override bool IsEqual(LanridorThis lanridorThis)
		{
			// Color.Equals compares each channel exactly, so any change at all makes a new
			// keyframe.
			return Value.Equals(lanridorThis.RendererWrapper.materials[lanridorThis.CurrentMaterialIndex].GetColor(lanridorThis.CurrentMaterialPropertyID));
		}

		public override void ApplyKeyFrame(SHMimicComponent mimicComponent, SHKeyFrame prevKeyFrame = null, float time = 0)
		{
			Color value = Value;

			if (prevKeyFrame != null)
			{
				// Example: previous keyframe at 2 s, this one at 4 s, time 3 s gives t = 0.5;
				// Color.Lerp clamps t to 0..1.
				float t = (time - prevKeyFrame.Time) / (Time - prevKeyFrame.Time);
				value = Color.Lerp(((SHColorMaterialPropertyKeyFrame)prevKeyFrame).Value, Value, t);
			}

			mimicComponent.RendererWrapper.materials[mimicComponent.CurrentMaterialIndex].SetColor(mimicComponent.CurrentMaterialPropertyID, value);
		}

		public override SHKeyFrame GetCopy()
		{
			SHColorMaterialPropertyKeyFrame copy = new SHColorMaterialPropertyKeyFrame();

			CopyData(copy);

			return copy;
		}

		/// <summary>
		/// A new overload, not an override: GetCopy passes the subclass type, so this one runs, and
		/// base.CopyData copies Time and CameraRelative.
		/// </summary>
		protected virtual void CopyData(SHColorMaterialPropertyKeyFrame target)
		{
			base.CopyData(target);

			target.Value = Value;
		}
	}
}
