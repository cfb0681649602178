/*
 * The direction a CameraEffectsInterpolator plays: forward from 0, or back from Duration.
 */
namespace Utilities.CameraEffects
{
	public enum PlayMode
	{
		Normal,
		Reversed
	}
}
