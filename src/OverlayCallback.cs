/*
 * Counts unscaled time and, once it passes the duration stored by Setup, calls the overridable
 * OnFinish and removes this component.
 */
using UnityEngine;

public class OverlayCallback : MonoBehaviour
{
	[System.NonSerialized]
	public float duration;

	[System.NonSerialized]
	public float timer;

	public virtual void Update()
	{
		timer += Time.unscaledDeltaTime;
		if (duration < timer)
		{
			OnFinish();
			Clean();
		}
	}

	public virtual void Setup(float duration)
	{
		this.duration = duration;
	}

	public virtual void OnStart()
	{
	}

	public virtual void OnFinish()
	{
	}

	private void Clean()
	{
		Object.Destroy(this);
	}
}
