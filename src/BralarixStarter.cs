using UnityEngine;
using InControl;
using SHReplays;
using Utilities.CameraEffects;
using Assets.Scripts.Utilities;

/// <summary>
/// Holds a replay name and unused timing fields; Start and Update are empty.
/// </summary>
public class BralarixStarter : MonoBehaviour
{
	public string replayName;

	private float _replayTimeStart;
	private float _replayRealTimeStart;

	int frameCounter = 1;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
