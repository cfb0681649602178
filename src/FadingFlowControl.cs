/*
 * Gives a NodeCanvas flow an instant camera fade-out and a delayed 0.1 s fade-in.
 */
using UnityEngine;

public class FadingFlowControl : MonoBehaviour
{
	void Start()
	{
	}
	
	void Update()
	{
	}
	
	public void Hide()
	{
		CameraManager.Instance.FadeOut(0f);
	}
	
	private void Show()
	{
		CameraManager.Instance.FadeIn(0.1f);
	}
	
	private bool ShowDelayedStarted;
	private float ShowDelayedStartedTime;
	/// <summary>
	/// Polled every tick. The first call records the start on real time; it returns Running until
	/// delay plus 0.5 s has passed, then fades in, resets and returns Success. A delay of 1 fades
	/// in after 1.5 s.
	/// </summary>
	public NodeCanvas.Status ShowDelayed(float delay)
	{
		delay += 0.500f;
		if(!ShowDelayedStarted)
		{
			ShowDelayedStartedTime = Time.realtimeSinceStartup;
			ShowDelayedStarted = true;
		}
		if(Time.realtimeSinceStartup - ShowDelayedStartedTime > delay)
		{
			Show();
			ShowDelayedStarted = false;
			return NodeCanvas.Status.Success;
		}
		else
		{
			return NodeCanvas.Status.Running;
		}
	}
}
