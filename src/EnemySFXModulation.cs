/*
 * Each frame, sets this source's volume and low-pass cutoff from the angle between the player's
 * facing and the direction to this object. Up to 20 degrees the values are 0.02 and 800 Hz, rising
 * to 0.04 and 900 Hz at 30 degrees. They keep rising beyond that, reaching 0.06 and 2400 Hz
 * directly behind the player.
 */
using UnityEngine;

public class EnemySFXModulation : MonoBehaviour {
	private AudioSource audiosource;
	private AudioLowPassFilter lpf;
	private Transform myPosition;
	private Transform playerPosition;
	private void Start () {
		audiosource = gameObject.GetComponent<AudioSource>();
		lpf = gameObject.GetComponent<AudioLowPassFilter>();
		myPosition = gameObject.transform;
		playerPosition = GameObject.FindGameObjectWithTag("Player").transform;
	}

	private void Update () {
		Vector3 theForward = playerPosition.forward;
		Vector3 toOther = (myPosition.position - playerPosition.position).normalized;

		float result = Vector3.Angle(theForward, toOther);
		
		if (result > 20 && result <= 30)
		{
			audiosource.volume = 0.02f + (result - 20) / 500;
			lpf.cutoffFrequency = 800 + (result - 20) * 10;

		}
		else if (result > 30)
		{
			audiosource.volume = 0.04f + (result - 30) / 7500;
			lpf.cutoffFrequency = 900 + (result - 30) * 10;
		}
		else
		{
			audiosource.volume = 0.02f;
			lpf.cutoffFrequency = 800;
		}
	}
}
