/*
 * Queues a splash with no start delay, followed by a next-level view. Update counts the 5-second
 * delay down in unscaled time, so time scaling does not change its pace.
 */
using UnityEngine;

public class LevelSummary : MonoBehaviour
{
	private float delay = 5f;

	private void Start()
	{
		APPsplash appsplash = new APPsplash();
		appsplash.SetNoDelayAtStart();
		SHGUI.current.AddViewToQueue(appsplash);
		SHGUI.current.AddViewToQueue(new APPnextlevel(string.Empty));
	}

	private void Update()
	{
		this.delay -= Time.unscaledDeltaTime;
		if (this.delay < 0f)
		{
		}
	}
}
