/*
 * Forces the global time scale to amount from Start until duration scaled seconds pass, optionally
 * disabling the Player-tagged PlayerController meanwhile. It then clears the override and removes
 * itself.
 */
using UnityEngine;


public class TimeFastForwarder : MonoBehaviour
{

	private float startTime;
	public float duration = 0;
	public float amount;
	public bool LocksMovement = false;

	void Start()
	{
		startTime = Time.time;
		TimeControl.forcedTimeScale = amount;

		if (LocksMovement)
		{
			GameObject player = GameObject.FindWithTag("Player");
			player.GetComponent<PlayerController>().enabled = false;
		}
	}

	void Update()
	{
		// Duration is measured in scaled time: amount 4 with duration 8 lasts about 2 real
		// seconds.
		if (Time.time > startTime + duration)
		{
			TimeControl.forcedTimeScale = -1f;

			if (LocksMovement)
			{
				GameObject player = GameObject.FindWithTag("Player");
				player.GetComponent<PlayerController>().enabled = true;
			}

			Destroy(this);
		}
	}
}
