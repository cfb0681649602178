// Stand-in for the HOTween plug-in: timing shared by tweens and sequences (delay, time scale, callbacks, kill, restart).
using System;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	public abstract class Tween
	{
		public float timeScale = 1f;
		internal UpdateType updateType = UpdateType.Update;
		internal bool autoKill = true;
		internal float delay;
		internal TweenDelegate.TweenCallback onStart;
		internal TweenDelegate.TweenCallback onUpdate;
		internal TweenDelegate.TweenCallbackWParms onUpdateWParms;
		internal object[] onUpdateParms;
		internal TweenDelegate.TweenCallback onComplete;
		float delayElapsed;
		bool started;
		bool killed;
		internal bool isComplete;

		public float duration { get; protected set; }

		public float elapsed { get; private set; }

		protected abstract void Startup();

		protected abstract void Apply(float position);

		public void Kill()
		{
			killed = true;
			HOTween.Remove(this);
		}

		public void Restart()
		{
			Reset();
			HOTween.Add(this);
		}

		internal virtual void Reset()
		{
			delayElapsed = 0f;
			elapsed = 0f;
			started = false;
			killed = false;
			isComplete = false;
		}

		public bool GoTo(float time, bool forceUpdate)
		{
			bool completed = Seek(time);
			if (completed && autoKill)
			{
				Kill();
			}
			return completed;
		}

		// Advances by a frame's time; true when the tween reached its end in this call.
		internal bool Update(float deltaTime)
		{
			if (isComplete)
			{
				return false;
			}
			deltaTime *= timeScale;
			if (delayElapsed < delay)
			{
				delayElapsed += deltaTime;
				if (delayElapsed < delay)
				{
					return false;
				}
				deltaTime = delayElapsed - delay;
			}
			return Seek(elapsed + deltaTime);
		}

		// Moves to a time after the delay; true when the tween reached its end in this call.
		internal bool Seek(float time)
		{
			if (killed)
			{
				return false;
			}
			if (!started)
			{
				started = true;
				Startup();
				if (onStart != null)
				{
					onStart();
				}
			}
			elapsed = Math.Max(0f, Math.Min(time, duration));
			Apply(elapsed);
			if (killed)
			{
				return false;
			}
			if (onUpdate != null)
			{
				onUpdate();
			}
			if (onUpdateWParms != null)
			{
				onUpdateWParms(new TweenEvent(this, onUpdateParms));
			}
			if (elapsed < duration || isComplete)
			{
				return false;
			}
			isComplete = true;
			if (onComplete != null)
			{
				onComplete();
			}
			return true;
		}
	}
}
