/*
 * Records a Vector4 material property as a replay keyframe. Init reads it from the recorder's
 * selected material and property, and IsEqual checks the live value against it. ApplyKeyFrame
 * writes it to the mimic's selected material, blending from an earlier keyframe when one is given.
 * GetCopy duplicates the keyframe, base data first.
 */
using UnityEngine;

namespace SHReplays
{
	public class SHVectorMaterialPropertyKeyFrame : SHKeyFrame
	{
		public Vector4 Value;

		public SHVectorMaterialPropertyKeyFrame()
		{
		}

		public static SHKeyFrame CreateKeyFrame()
		{
			return new SHVectorMaterialPropertyKeyFrame();
		}

		/// <summary>
		/// Reads the property that the timeline selected on the recorder.
		/// </summary>
		public override void Init(LanridorThis lanridorThis)
		{
			base.Init(lanridorThis);

			Value = lanridorThis.RendererWrapper.materials[lanridorThis.CurrentMaterialIndex].GetVector(lanridorThis.CurrentMaterialPropertyID);
		}

		public override bool IsEqual(LanridorThis lanridorThis)
		{
			return Value.Equals(lanridorThis.RendererWrapper.materials[lanridorThis.CurrentMaterialIndex].GetVector(lanridorThis.CurrentMaterialPropertyID));
		}

		public override void ApplyKeyFrame(SHMimicComponent mimicComponent, SHKeyFrame prevKeyFrame = null, float time = 0)
		{
			Vector4 value = Value;

			if (prevKeyFrame != null)
			{
				// t is the fraction of the way from the previous keyframe's time to this one's.
				// For example, previous at 1, this at 3 and time 2 gives t = 0.5.
				float t = (time - prevKeyFrame.Time) / (Time - prevKeyFrame.Time);
				// prevKeyFrame must be a vector keyframe, or the cast throws.
				value = Vector4.Lerp(((SHVectorMaterialPropertyKeyFrame)prevKeyFrame).Value, Value, t);
			}

			mimicComponent.RendererWrapper.materials[mimicComponent.CurrentMaterialIndex].SetVector(mimicComponent.CurrentMaterialPropertyID, value);
		}

		public override SHKeyFrame GetCopy()
		{
			SHVectorMaterialPropertyKeyFrame copy = new SHVectorMaterialPropertyKeyFrame();

			CopyData(copy);

			return copy;
		}

		protected virtual void CopyData(SHVectorMaterialPropertyKeyFrame target)
		{
			base.CopyData(target);

			target.Value = Value;
		}
	}
}
