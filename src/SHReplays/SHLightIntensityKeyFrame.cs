/*
 * Records a light's intensity whenever it changes and replays it on the copy's light, blending
 * linearly between keyframes.
 */
using UnityEngine;

namespace SHReplays
{
	public class SHLightIntensityKeyFrame : SHKeyFrame
	{
		public float Intensity;

		public SHLightIntensityKeyFrame()
		{
		}

		public static SHKeyFrame CreateKeyFrame()
		{
			return new SHLightIntensityKeyFrame();
		}

		public override void Init(LanridorThis lanridorThis)
		{
			base.Init(lanridorThis);

			Intensity = lanridorThis.Light.intensity;
		}

		public override bool IsEqual(LanridorThis lanridorThis)
		{
			return Intensity == lanridorThis.Light.intensity;
		}

		public override void ApplyKeyFrame(SHMimicComponent mimicComponent, SHKeyFrame prevKeyFrame = null, float time = 0)
		{
			if (prevKeyFrame == null)
			{
				mimicComponent.Light.intensity = Intensity;
			}
			else
			{
				// Example: intensity 2 at 1 s and 4 at 2 s; at time 1.25 s, t = 0.25 gives 2.5.
				float t = (time - prevKeyFrame.Time) / (Time - prevKeyFrame.Time);
				mimicComponent.Light.intensity = Mathf.Lerp(((SHLightIntensityKeyFrame)prevKeyFrame).Intensity, Intensity, t);
			}
		}

		public override SHKeyFrame GetCopy()
		{
			SHLightIntensityKeyFrame copy = new SHLightIntensityKeyFrame();

			CopyData(copy);

			return copy;
		}

		/// <summary>
		/// Adds Intensity to the base Time and CameraRelative copied in base.CopyData.
		/// </summary>
		protected virtual void CopyData(SHLightIntensityKeyFrame target)
		{
			base.CopyData(target);

			target.Intensity = Intensity;
		}
	}
}
