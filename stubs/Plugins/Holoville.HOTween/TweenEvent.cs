// Stand-in for the HOTween plug-in: what a callback with parameters receives.
namespace Holoville.HOTween
{
	public class TweenEvent
	{
		public readonly Tween tween;
		public readonly object[] parms;

		internal TweenEvent(Tween tween, object[] parms)
		{
			this.tween = tween;
			this.parms = parms;
		}
	}
}
