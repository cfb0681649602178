using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs registered actions at a fixed step of real time, unaffected by Time.timeScale.
/// </summary>
public class RealFixedUpdater : MonoBehaviour
{
	private float lastUpdate;
	public float timeBetweenUpdates = 0.01f; //not exactly the same as "fixedDeltaTime", because that an be scaled as well
	public static float delta = 0;

	public List<Action> actions;
	public static RealFixedUpdater THIS;

	void Awake()
	{
		lastUpdate = Time.realtimeSinceStartup;
		THIS = this;
		actions = new List<Action>();
		delta = timeBetweenUpdates;
	}

	/// <summary>
	/// Awake must have run first, as THIS is null until then.
	/// </summary>
	public static void RegisterForRealUpdates(Action a)
	{
		THIS.actions.Add(a);
	}

	void FixedUpdate ()
	{
		RealFixedUpdate ();
	}

	void RealFixedUpdate()
	{
		// Catches up with every step owed since the last call; lastUpdate starts at the time of Awake, so the
		// first call runs one step for each timeBetweenUpdates since this component awoke.
		while(lastUpdate < Time.realtimeSinceStartup)
		{
			lastUpdate += timeBetweenUpdates;

			for (int x = 0; x < actions.Count; x++)
			{
				actions[x].Invoke ();
			}
		}
	}
}
