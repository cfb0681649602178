/*
 * Runs queued ShatterOrders one at a time, at least 0.1 seconds of real time apart, oldest first.
 * Add skips any order that matches one already queued. It goes through the instance set in Start,
 * so Start must have run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShatterableScheduler : MonoBehaviour
{
	private void Start()
	{
		this.delay = 0.1f;
		ShatterableScheduler.THIS = this;
		this.list = new List<ShatterOrder>();
	}

	public static void Add(ShatterOrder s)
	{
		if (!ShatterableScheduler.THIS.IsDouble(s))
		{
			ShatterableScheduler.THIS.list.Add(s);
		}
	}

	public bool IsDouble(ShatterOrder s)
	{
		for (int i = 0; i < this.list.Count; i++)
		{
			if (this.list[i].IsEqual(s))
			{
				return true;
			}
		}
		return false;
	}

	private void Update()
	{
		// Elapsed time comes from realtimeSinceStartup, so the spacing ignores the timescale. The
		// countdown starts at zero and turns negative at once, so the first queued order runs on
		// the next Update.
		float num = Time.realtimeSinceStartup - this.lastRealtime;
		this.time -= num;
		if (this.list.Count > 0 && this.time < 0f)
		{
			this.list[0].Execute();
			this.list.RemoveAt(0);
			// Resetting here spaces orders apart; an empty queue lets the countdown keep sinking,
			// so the next order runs immediately.
			this.time = this.delay;
			this.lastShatterTime = Time.realtimeSinceStartup;
		}
		this.lastRealtime = Time.realtimeSinceStartup;
	}

	private static ShatterableScheduler THIS;

	public List<ShatterOrder> list;

	private float delay;

	private float time;

	private float lastRealtime;

	private float lastShatterTime;
}
