using UnityEngine;

//the mind copy cut off: the brain shows, blows apart into glitch characters and the view closes

public class APPmindcopyMindBlown : APPmindcopy {

	float blown;

	public APPmindcopyMindBlown () {
		phases.RemoveRange(1, phases.Count - 1);
		NewPhase().SetName("MindBlown").OnStart(delegate {
			brainView.Kill();
		}).OnUpdate(delegate {
			blown += Time.unscaledDeltaTime / 2f;
		}).OnRedraw(delegate {
			DrawBlown();
		}).EndAfter(2f);
		KillOnFinish = true;
	}

	//the brain's characters scatter further and thin out as blown goes from 0 to 1
	void DrawBlown()
	{
		int w = brainView.GetLongestLineLength();
		int h = brainView.CountLines();
		for (int i = 0; i < w * h * (1f - Mathf.Clamp01(blown)) / 2f; i++) {
			int px = brainView.x + w / 2 + (int)(Random.Range(-w, w) * (0.5f + blown));
			int py = brainView.y + h / 2 + (int)(Random.Range(-h, h) * (0.5f + blown));
			SHGUI.current.SetPixelFront(StringScrambler.GetGlitchChar(), px, py, 'w');
		}
	}
}
