/*
 * Queues a short intro: wait for the level to load, fade in, apply the ASCII filter, wait a
 * second, run AutoSinus until it finishes, then wait.
 */
using UnityEngine;
using NodeCanvas;

public class piPiramidTeaseFlowControl : LevelTimeline
{
	public piPiramidTeaseFlowControl ()
	{
	}

	void Start ()
	{
		Init ();
		ImplementedAction (() => { return flow.IsLevelLoaded (); } );
		ExecuteFunction (() => { flow.FadeInWithoutHotswitch (); } );
		ExecuteFunction (() => { cyberflow.AsciiFilter (); } );
		WaitRealtime (1);
		ImplementedAction (() => { return cyberflow.AutoSinus (0.5f, 0.1f, true); } );
		Wait (1000);
	}
}
