/*
 * Plays an intensity curve on the attached Light each time the component is enabled, scaling
 * samples by multiplier, and restores the range recorded in Start when disabled.
 */
using UnityEngine;

public class AnimateIntensity : MonoBehaviour {

	public AnimationCurve curve;
	public float multiplier;
	private Light attachedLight;
	public float startTime;
	private bool started;
	public float initRange = 1f;

	void OnEnable() 
	{
		multiplier = 1;
		AnimationLightStart();
	}

	void OnDisable()
	{
		gameObject.GetComponent<Light>().range = initRange;
		multiplier = 1;
	}
	
	void Start()
	{
		initRange = gameObject.GetComponent<Light>().range;
	}

	public void AnimationLightStart()
	{
		attachedLight = gameObject.GetComponent<Light>();
		startTime = Time.time;
		started = true;
	}

	// Update is called once per frame
	void Update () 
	{
		if(started)
		{
			// Sampling stops once the elapsed seconds reach curve.length, and the last intensity
			// stays in place.
			if(Time.time-startTime < curve.length)
				attachedLight.intensity = curve.Evaluate(Time.time-startTime)*multiplier;
			else
				started = false;
		}
	}
}
