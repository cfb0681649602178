using UnityEngine;

//floods the screen with framed pop-ups of one text, each sooner than the last, and closes once the
//screen is full; a skippable flood closes on esc

public class APPpopupflood : SHGUIview {

	public bool skippable = true;

	string text;
	float delay;
	float nextPopup;
	int count;

	const int maxPopups = 40;

	public APPpopupflood(float delay, string text)
	{
		Init();
		this.delay = delay;
		this.text = text;
		allowCursorDraw = false;
	}

	public override void Update()
	{
		base.Update();

		if (fadingOut)
			return;
		delay -= Time.unscaledDeltaTime;
		if (delay > 0f)
			return;

		nextPopup -= Time.unscaledDeltaTime;
		if (nextPopup > 0f)
			return;
		if (count >= maxPopups) {
			Kill();
			return;
		}
		AddPopup();
		count++;
		nextPopup = 0.5f / count;
	}

	void AddPopup()
	{
		int px = Random.Range(1, Mathf.Max(2, SHGUI.current.resolutionX - text.Length - 2));
		int py = Random.Range(1, SHGUI.current.resolutionY - 2);
		SHGUIview popup = new SHGUIview();
		popup.x = px;
		popup.y = py;
		popup.AddSubView(new SHGUIrect(-1, -1, text.Length, 1, '0', ' ', 2));
		popup.AddSubView(new SHGUIframe(-1, -1, text.Length, 1, 'r'));
		popup.AddSubView(new SHGUItext(text, 0, 0, 'r', false));
		AddSubView(popup);
		SHGUI.current.PlaySound(SHGUIsound.redtick);
	}

	public override void ReactToInputKeyboard(SHGUIinput key)
	{
		if (skippable && key == SHGUIinput.esc && !fadingOut)
			Kill();
	}
}
