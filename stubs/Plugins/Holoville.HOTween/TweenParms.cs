// Stand-in for the HOTween plug-in: the settings of one tween, chained as the game writes them.
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	public class TweenParms
	{
		internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal EaseType easeType = EaseType.EaseOutQuad;
		internal UpdateType updateType = Holoville.HOTween.UpdateType.Update;
		internal bool autoKill = true;
		internal float delay;
		internal TweenDelegate.TweenCallback onStart;
		internal TweenDelegate.TweenCallback onUpdate;
		internal TweenDelegate.TweenCallbackWParms onUpdateWParms;
		internal object[] onUpdateParms;
		internal TweenDelegate.TweenCallback onComplete;

		/// <summary>
		/// Only absolute end values are taken; HOTween's TweenParms also has a Prop overload with a
		/// relative flag, and settings such as Loops and Id, which are absent here.
		/// </summary>
		public TweenParms Prop(string name, object endValue)
		{
			props.Add(new KeyValuePair<string, object>(name, endValue));
			return this;
		}

		public TweenParms Ease(EaseType ease)
		{
			easeType = ease;
			return this;
		}

		public TweenParms Delay(float seconds)
		{
			delay = seconds;
			return this;
		}

		public TweenParms UpdateType(UpdateType type)
		{
			updateType = type;
			return this;
		}

		public TweenParms AutoKill(bool isActive)
		{
			autoKill = isActive;
			return this;
		}

		public TweenParms OnStart(TweenDelegate.TweenCallback callback)
		{
			onStart = callback;
			return this;
		}

		public TweenParms OnUpdate(TweenDelegate.TweenCallback callback)
		{
			onUpdate = callback;
			return this;
		}

		public TweenParms OnUpdate(TweenDelegate.TweenCallbackWParms callback, params object[] parms)
		{
			onUpdateWParms = callback;
			onUpdateParms = parms;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallback callback)
		{
			onComplete = callback;
			return this;
		}
	}
}
