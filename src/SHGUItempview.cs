using UnityEngine;

//a view that lives for a set time (unscaled) and then fades out

public class SHGUItempview : SHGUIview {

	public float startTime;
	public float timeToDie;

	public SHGUItempview(float time)
	{
		Init();
		startTime = time;
		timeToDie = time;
	}

	//0 when shown, 1 when its time is up
	public float GetCurrentProgress()
	{
		if (startTime <= 0f)
			return 1f;
		return Mathf.Clamp01(1f - timeToDie / startTime);
	}

	public override void Update()
	{
		base.Update();

		if (fadingOut)
			return;
		timeToDie -= Time.unscaledDeltaTime;
		if (timeToDie < 0f) {
			OnExit();
			Kill();
		}
	}

	public virtual void OnExit()
	{
	}
}
