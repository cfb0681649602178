/*
 * Loads the AttractPC scene once the object named _Player has kept the same position and rotation
 * for IdleTimeToAttractMode real seconds.
 */
using UnityEngine;

public class AttractMode : MonoBehaviour
{
	private GameObject Player;
	private Vector3 _lastPosition;
	private Quaternion _lastRotation;
	private float _lastTimePlayerMoved;

	/// <summary>
	/// 99999 seconds is roughly 27.8 hours of idleness.
	/// </summary>
	private float IdleTimeToAttractMode = 99999;

	// Use this for initialization
	void Start ()
	{
		Player = GameObject.Find("_Player");
		_lastPosition = Player.transform.position;
		_lastRotation = Player.transform.rotation;
		_lastTimePlayerMoved = Time.realtimeSinceStartup;
	}

	// Update is called once per frame
	void Update ()
	{
		if ((_lastPosition != Player.transform.position) || (_lastRotation != Player.transform.rotation))
		{
			_lastTimePlayerMoved = Time.realtimeSinceStartup;
		}

		_lastPosition = Player.transform.position;
		_lastRotation = Player.transform.rotation;

		// Uses realtimeSinceStartup, so slow motion or a zero time scale does not stretch the
		// wait.
		if ((Time.realtimeSinceStartup - _lastTimePlayerMoved) > IdleTimeToAttractMode)
		{
			Application.LoadLevel("AttractPC");
		}
	}
}
