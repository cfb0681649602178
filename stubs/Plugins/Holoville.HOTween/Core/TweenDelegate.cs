// Stand-in for the HOTween plug-in: the callback types that tweens fire.
namespace Holoville.HOTween.Core
{
	public class TweenDelegate
	{
		public delegate void TweenCallback();

		public delegate void TweenCallbackWParms(TweenEvent data);
	}
}
