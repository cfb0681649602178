/*
 * Records a matrix property of one material slot, chosen by SHMaterialPropertyTimeline, and
 * replays it as steps. With no CanBeInterpolated override, none of its keyframes are ever dropped.
 */
using UnityEngine;

namespace SHReplays
{
	public class SHMatrixMaterialPropertyKeyFrame : SHKeyFrame
	{
		public Matrix4x4 Value;

		public SHMatrixMaterialPropertyKeyFrame()
		{
		}

		public static SHKeyFrame CreateKeyFrame()
		{
			return new SHMatrixMaterialPropertyKeyFrame();
		}

		/// <summary>
		/// Reads the property that the timeline selected on the recorder.
		/// </summary>
		public override void Init(LanridorThis lanridorThis)
		{
			base.Init(lanridorThis);

			Value = lanridorThis.RendererWrapper.materials[lanridorThis.CurrentMaterialIndex].GetMatrix(lanridorThis.CurrentMaterialPropertyID);
		}

		public override bool IsEqual(LanridorThis lanridorThis)
		{
			// Matrix4x4.Equals compares every element exactly.
			return Value.Equals(lanridorThis.RendererWrapper.materials[lanridorThis.CurrentMaterialIndex].GetMatrix(lanridorThis.CurrentMaterialPropertyID));
		}

		/// <summary>
		/// A matrix is not blended: the previous keyframe's value holds until this one.
		/// </summary>
		public override void ApplyKeyFrame(SHMimicComponent mimicComponent, SHKeyFrame prevKeyFrame = null, float time = 0)
		{
			// Example: previous at 2 s, this at 5 s; at time 4 s the previous value is set. Once
			// time reaches 5 s, this keyframe becomes the previous one, so the value changes
			// exactly at its own time.
			Matrix4x4 value = prevKeyFrame != null ? ((SHMatrixMaterialPropertyKeyFrame)prevKeyFrame).Value : Value;

			mimicComponent.RendererWrapper.materials[mimicComponent.CurrentMaterialIndex].SetMatrix(mimicComponent.CurrentMaterialPropertyID, value);
		}

		public override SHKeyFrame GetCopy()
		{
			SHMatrixMaterialPropertyKeyFrame copy = new SHMatrixMaterialPropertyKeyFrame();

			CopyData(copy);

			return copy;
		}

		/// <summary>
		/// GetCopy passes the subclass type, so this overload runs; the matrix is a struct, so the
		/// copy gets its own value.
		/// </summary>
		protected virtual void CopyData(SHMatrixMaterialPropertyKeyFrame target)
		{
			base.CopyData(target);

			target.Value = Value;
		}
	}
}
