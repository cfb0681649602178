/*
 * Update fills the bar at unscaled time until it reaches maxProgress, then Finish runs once to
 * show the result and play its sound; after that Update only counts closeTimer down and kills the
 * view.
 */
using UnityEngine;

//the mind copy's progress bar: it fills to maxProgress; short of 1 the copy is denied. It closes
//itself a moment later

public class APPmindcopyprogress : SHGUIview {

	SHGUIprogressbar bar;
	SHGUItext resultView;
	float maxProgress;
	float progress;
	float closeTimer = 1.5f;
	bool done;

	const float fillTime = 2.5f;

	public APPmindcopyprogress(bool isFirst, float maxProgress)
	{
		Init();
		// Clamped, so a value above 1 counts as success, and 0 or less finishes on the first
		// update with ACCESS DENIED.
		this.maxProgress = Mathf.Clamp01(maxProgress);
		allowCursorDraw = false;
		int length = SHGUI.current.resolutionX - 20;
		bar = AddSubView(new SHGUIprogressbar(10, SHGUI.current.GetCenterY(), length, "COPYING", string.Empty)) as SHGUIprogressbar;
		resultView = AddSubView(new SHGUItext(string.Empty, 0, SHGUI.current.GetCenterY() + 2, 'w', false)) as SHGUItext;
		if (isFirst)
			AudioManager.Instance.PlayClip(AudioManager.AudioClips["BrainCopyUltraLoading"], null, 0.5f, AudioManager.Instance.mixerInterfaceSFX, 128, true, false, true);
	}

	public override void Update()
	{
		base.Update();

		if (!done) {
			// A full bar takes fillTime, 2.5 seconds; with maxProgress 0.6 the bar stops after 1.5
			// seconds.
			progress = Mathf.Min(maxProgress, progress + Time.unscaledDeltaTime / fillTime);
			bar.currentProgress = progress;
			if (progress >= maxProgress)
				Finish();
			return;
		}
		closeTimer -= Time.unscaledDeltaTime;
		// The check on fadingOut skips Kill once the fade-out has begun.
		if (closeTimer < 0f && !fadingOut)
			Kill();
	}

	void Finish()
	{
		done = true;
		bool success = maxProgress >= 1f;
		resultView.text = success ? "COMPLETE" : "ACCESS DENIED";
		resultView.SetColor(success ? 'w' : 'r');
		resultView.x = SHGUI.current.GetCenterX(resultView.text);
		AudioManager.Instance.PlayClip(AudioManager.AudioClips[success ? "BrainCopySuccess" : "BrainCopyAccessDenied"], null, 0.5f, AudioManager.Instance.mixerInterfaceSFX, 128, true, false, true);
	}
}
