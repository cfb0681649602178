// Stand-in for the HOTween plug-in: starts tweens and advances them from a hidden component in the engine's frame loop.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
	/// <summary>
	/// Only To is offered; HOTween itself also has From, Kill, Pause, Play and other static calls.
	/// </summary>
	public static class HOTween
	{
		static TweenRunner runner;
		static readonly List<Tween> tweens = new List<Tween>();

		public static Tweener To(object target, float duration, TweenParms parms)
		{
			var tweener = new Tweener(target, duration, parms);
			Add(tweener);
			return tweener;
		}

		internal static void Add(Tween tween)
		{
			if (runner == null)
			{
				var go = new GameObject("HOTween");
				Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<TweenRunner>();
			}
			if (!tweens.Contains(tween))
			{
				tweens.Add(tween);
			}
		}

		internal static void Remove(Tween tween)
		{
			tweens.Remove(tween);
		}

		internal static void Advance(UpdateType type, float deltaTime)
		{
			foreach (var tween in tweens.ToArray())
			{
				if (tween.updateType == type && tweens.Contains(tween) && tween.Update(deltaTime) && tween.autoKill)
				{
					tween.Kill();
				}
			}
		}
	}

	class TweenRunner : MonoBehaviour
	{
		void Update()
		{
			HOTween.Advance(UpdateType.Update, Time.deltaTime);
			HOTween.Advance(UpdateType.TimeScaleIndependentUpdate, Time.unscaledDeltaTime);
		}

		void FixedUpdate()
		{
			HOTween.Advance(UpdateType.FixedUpdate, Time.fixedDeltaTime);
		}
	}
}
