using UnityEngine;

//a roar: glitch characters in red grow from the middle until they fill the screen, then it closes

public class APProar : SHGUIview {

	float time;
	const float duration = 3f;

	public APProar()
	{
		Init();
		allowCursorDraw = false;
		dontDrawViewsBelow = false;
	}

	public override void OnEnter()
	{
		AudioManager.Instance.PlayClip(AudioManager.AudioClips["CyberClickToSuperHotBackground"], null, 1f, AudioManager.Instance.mixerInterfaceSFX, 128, true, false, true);
		base.OnEnter();
	}

	public override void Update()
	{
		base.Update();

		time += Time.unscaledDeltaTime;
		if (time > duration && !fadingOut)
			Kill();
	}

	public override void Redraw(int offx, int offy)
	{
		if (hidden)
			return;

		float radius = Mathf.Clamp01(time / duration) * SHGUI.current.resolutionX;
		int cx = SHGUI.current.resolutionX / 2;
		int cy = SHGUI.current.resolutionY / 2;
		for (int i = 0; i < SHGUI.current.resolutionX; i++) {
			for (int j = 0; j < SHGUI.current.resolutionY; j++) {
				// rows count twice: a cell is about twice as tall as it is wide
				if (new Vector2(i - cx, (j - cy) * 2).magnitude < radius && Random.value < fade)
					SHGUI.current.SetPixelFront(StringScrambler.GetGlitchChar(), i, j, 'r');
			}
		}
		base.Redraw(offx, offy);
	}
}
