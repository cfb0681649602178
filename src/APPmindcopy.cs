using UnityEngine;

//the mind copy: the player's brain, a connection that pulses out of it and the mind flowing out
//along it. Its phases are named, so the views built on it can start or stop at one of them

public class APPmindcopy : SHGUIanimationtimeline {

	protected SHGUItext brainView;
	float pulse;
	float outflow;

	public APPmindcopy()
	{
		allowCursorDraw = false;
		brainView = SHGUI.current.GetCenteredAsciiArt("Brain", SHGUI.current.resolutionX / 4, SHGUI.current.GetCenterY());

		NewPhase().SetName("ShowBrain").OnStart(delegate {
			AddSubView(brainView);
			AudioManager.Instance.PlayClip(AudioManager.AudioClips["BrainCopyShowBrain"], null, 0.5f, AudioManager.Instance.mixerInterfaceSFX, 128, true, false, true);
		}).EndAfter(1f);
		NewPhase().SetName("ShowConnection").OnRedraw(delegate {
			DrawConnection(1f);
		}).EndAfter(1f);
		NewPhase().SetName("ShowConnectionSlowPulse").OnUpdate(delegate {
			pulse += Time.unscaledDeltaTime;
		}).OnRedraw(delegate {
			DrawConnection(0.5f + 0.5f * Mathf.Sin(pulse * 3f));
		}).EndAfter(3f);
		NewPhase().SetName("BeforeOutflow").EndAfter(0.5f);
		NewPhase().SetName("Outflow").OnStart(delegate {
			AudioManager.Instance.PlayClip(AudioManager.AudioClips["BrainCopyProgress"], null, 0.5f, AudioManager.Instance.mixerInterfaceSFX, 128, true, false, true);
		}).OnUpdate(delegate {
			outflow += Time.unscaledDeltaTime / 4f;
		}).OnRedraw(delegate {
			DrawConnection(1f);
			DrawOutflow(outflow);
		}).EndAfter(4f);
		NewPhase().SetName("LastPhase").OnStart(delegate {
			AudioManager.Instance.PlayClip(AudioManager.AudioClips["BrainCopySuccess"], null, 0.5f, AudioManager.Instance.mixerInterfaceSFX, 128, true, false, true);
			brainView.Kill();
		}).EndAfter(1f);
	}

	int ConnectionStart()
	{
		return brainView.x + brainView.GetLongestLineLength() + 1;
	}

	void DrawConnection(float intensity)
	{
		int cy = SHGUI.current.GetCenterY();
		for (int i = ConnectionStart(); i < SHGUI.current.resolutionX; i++) {
			if (Random.value < intensity * fade)
				SHGUI.current.SetPixelFront('─', i, cy, 'z');
		}
	}

	//glitch characters run along the connection; progress 0..1 is how far they got
	void DrawOutflow(float progress)
	{
		int cy = SHGUI.current.GetCenterY();
		int start = ConnectionStart();
		int end = start + (int)((SHGUI.current.resolutionX - start) * Mathf.Clamp01(progress));
		for (int i = start; i < end; i++) {
			SHGUI.current.SetPixelFront(StringScrambler.GetGlitchChar(), i, cy, 'w');
		}
	}
}
