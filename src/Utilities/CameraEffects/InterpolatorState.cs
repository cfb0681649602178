/*
 * Whether a CameraEffectsInterpolator advances along its curve on each Update.
 */
namespace Utilities.CameraEffects
{
	public enum InterpolatorState
	{
		Stopped,
		Playing
	}
}
