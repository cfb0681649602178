/*
 * Keyframe storing whether a renderer wrapper is enabled. IsEqual reports whether the live state
 * still matches; applying it with no previous keyframe sets its own value, and with a previous
 * keyframe holds that keyframe's value, so visibility steps rather than blends.
 */
namespace SHReplays
{
	public class SHRendererVisibilityKeyFrame : SHKeyFrame
	{
		public bool RendererVisibility;

		public SHRendererVisibilityKeyFrame()
		{
		}

		public static SHKeyFrame CreateKeyFrame()
		{
			return new SHRendererVisibilityKeyFrame();
		}

		public override void Init(LanridorThis lanridorThis)
		{
			base.Init(lanridorThis);

			// Read from the wrapper's enabled flag at the keyframe's time.
			RendererVisibility = lanridorThis.RendererWrapper.enabled;
		}

		public override bool IsEqual(LanridorThis lanridorThis)
		{
			return RendererVisibility == lanridorThis.RendererWrapper.enabled;
		}

		public override void ApplyKeyFrame(SHMimicComponent mimicComponent, SHKeyFrame prevKeyFrame = null, float time = 0)
		{
			// Si no hay anterior, inicializar este. Si hay anterior, hacer una interpolación discreta
			if (prevKeyFrame != null)
			{
				// Example: previous visible and this hidden, the renderer stays visible for any
				// time between them; the time argument is not used.
				bool rendererVisibility = ((SHRendererVisibilityKeyFrame)prevKeyFrame).RendererVisibility;

				mimicComponent.RendererWrapper.enabled = rendererVisibility;
			}
			else
			{
				mimicComponent.RendererWrapper.enabled = RendererVisibility;
			}
		}

		public override SHKeyFrame GetCopy()
		{
			SHRendererVisibilityKeyFrame copy = new SHRendererVisibilityKeyFrame();

			CopyData(copy);

			return copy;
		}

		protected virtual void CopyData(SHRendererVisibilityKeyFrame target)
		{
			base.CopyData(target);

			// Besides the base data only the visibility flag is copied.
			target.RendererVisibility = this.RendererVisibility;
		}
	}
}
