/*
 * Models one step of an animation timeline, set up through fluent setters that return this. Update
 * advances an unscaled timer; a negative timer, set by Delay, means the phase is still waiting.
 * The first non-negative Update calls Start. The phase finishes when the timer passes duration, or
 * when the EndCondition callback returns true if one is set. onUpdate runs only while the phase is
 * unfinished, and End clears started and calls onEnd when the owner decides.
 */
using System;
using UnityEngine;

public class SHGUIanimationphase
{
	private Action onStart;

	private Action onEnd;

	private Action onUpdate;

	private Action onRedraw;

	private Func<bool> overrideEndCondition;

	private float duration;

	private float timer;

	private float delay;

	public bool finished;

	public bool started;

	public string name = string.Empty;

	public SHGUIanimationphase( string name = "" )
	{
		this.name = name;
	}

	/// <summary>
	/// Start sets the timer to 0. Update only calls it once the timer is already non-negative, so
	/// no delay is lost.
	/// </summary>
	public void Start()
	{
		this.finished = false;
		this.timer = 0f;
		this.started = true;
		if ( this.onStart != null )
		{
			this.onStart();
		}
	}

	public void Update()
	{
		this.timer += Time.unscaledDeltaTime;
		// Example: after Delay(0.5) the timer starts at -0.5, so the phase waits half a second
		// before starting.
		if ( this.timer < 0f )
		{
			return;
		}
		if ( !this.started )
		{
			this.Start();
		}
		// With duration -1 (the NewPhase default or EndInstantly) the phase finishes on its first
		// active update, so onUpdate never runs.
		if ( this.overrideEndCondition == null )
		{
			if ( this.timer > this.duration )
			{
				this.finished = true;
			}
		}
		else if ( this.overrideEndCondition() )
		{
			this.finished = true;
		}
		if ( this.onUpdate != null && !this.finished )
		{
			this.onUpdate();
		}
	}

	public void ForceUpdate()
	{
		if ( this.onUpdate != null )
		{
			this.onUpdate();
		}
	}

	/// <summary>
	/// During a delay, or with a negative duration, the ratio is negative and clamps to 0.
	/// </summary>
	public float GetProgress()
	{
		return Mathf.Clamp01( this.timer / this.duration );
	}

	public void Redraw()
	{
		if ( this.onRedraw != null )
		{
			this.onRedraw();
		}
	}

	public void End()
	{
		this.started = false;
		if ( this.onEnd != null )
		{
			this.onEnd();
		}
	}

	public SHGUIanimationphase Delay( float delay )
	{
		// The delay is kept so Reset can re-apply it.
		this.delay = delay;
		this.timer = -delay;
		return this;
	}

	public SHGUIanimationphase OnStart( Action method )
	{
		this.onStart = method;
		return this;
	}

	public SHGUIanimationphase OnUpdate( Action method )
	{
		this.onUpdate = method;
		return this;
	}

	public SHGUIanimationphase OnRedraw( Action method )
	{
		this.onRedraw = method;
		return this;
	}

	public SHGUIanimationphase OnEnd( Action method )
	{
		this.onEnd = method;
		return this;
	}

	public SHGUIanimationphase EndCondition( Func<bool> method )
	{
		this.overrideEndCondition = method;
		return this;
	}

	public SHGUIanimationphase SetDuration( float duration )
	{
		this.duration = duration;
		return this;
	}

	public SHGUIanimationphase SetName( string name )
	{
		this.name = name;
		return this;
	}

	public SHGUIanimationphase EndAfter( float duration )
	{
		this.duration = duration;
		return this;
	}

	public SHGUIanimationphase EndInstantly()
	{
		this.duration = -1f;
		return this;
	}

	public SHGUIanimationphase Reset()
	{
		this.finished = false;
		this.timer = -this.delay;
		this.started = false;
		return this;
	}

	/// <summary>
	/// Moves the timer past duration and gives onUpdate one call so it can apply its final state,
	/// then marks the phase finished.
	/// </summary>
	public SHGUIanimationphase Skip()
	{
		this.timer = this.duration + 0.1f;
		if ( this.onUpdate != null )
		{
			this.onUpdate();
		}
		this.finished = true;
		return this;
	}
}
