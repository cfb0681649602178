/*
 * Runs a callback after a delay. It tweens the dummy field XXX on a lazily created singleton with
 * HOTween and calls back on completion, in either scaled or time-scale-independent update. Only
 * one call is pending at a time: each new Invoke kills the last tween, so that tween's callback
 * never fires.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class DelayedCall
{
	public static DelayedCall CURRENT;

	public float XXX;

	private static Tweener lastTween;

	private DelayedCall()
	{
	}

	private static void Init()
	{
		if (CURRENT == null)
		{
			CURRENT = new DelayedCall();
		}
	}

	public static void Invoke(TweenDelegate.TweenCallback func, float time)
	{
		Init();
		CancelLast();
		lastTween = HOTween.To(CURRENT, time, new TweenParms().Prop("XXX", Random.Range(0f, 1f)).OnComplete(func).UpdateType(UpdateType.Update));
	}

	public static void CancelLast()
	{
		if (lastTween != null)
		{
			lastTween.Kill();
		}
	}

	public static void InvokeTimeScaleIndependent(TweenDelegate.TweenCallback func, float time)
	{
		Init();
		CancelLast();
		lastTween = HOTween.To(CURRENT, time, new TweenParms().Prop("XXX", Random.Range(0f, 1f)).OnComplete(func).UpdateType(UpdateType.TimeScaleIndependentUpdate));
	}
}
