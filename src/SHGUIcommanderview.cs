/*
 * Lays out a scrolling list of commander buttons, keeps one highlighted and shows its data or
 * panel view right of the divider. Update refreshes the path, notice, layout and description each
 * frame. Redraw paints a solid bar behind the highlighted entry before the children. Keys, the
 * wheel and clicks move the selection through Select, which fires the old entry's OnDeHighlight
 * and the new one's OnHighlight.
 */
using System.Collections.Generic;
using UnityEngine;

//a file commander: the path on the top row, the list of entries down the left side and, right of
//the divider, the description (or the panel view) of the highlighted entry; up and down move,
//enter activates, esc goes up a folder (in the root it moves to the quit entry)

public class SHGUIcommanderview : SHGUIview {

	public List<SHGUIcommanderbutton> buttons = new List<SHGUIcommanderbutton>();
	public int currentButton;
	public bool isRoot;
	public string path = string.Empty;
	public bool ShowExploitUpdatedNotification;

	const int listX = 4;
	const int listY = 1;
	const int panelX = 32;

	int scroll;
	SHGUItext pathView;
	SHGUItext descriptionView;
	SHGUItext infoView;
	SHGUIview shownPanel;

	public SHGUIcommanderview()
	{
		Init();
		pathView = AddSubView(new SHGUItext(string.Empty, 1, 0, 'z', false)) as SHGUItext;
		AddSubView(new SHGUIline(listY, SHGUI.current.resolutionY - 1, panelX - 2, false, 'z').SetStyle("│││"));
		descriptionView = AddSubView(new SHGUItext(string.Empty, panelX, listY, 'z', false)) as SHGUItext;
		infoView = AddSubView(new SHGUItext(string.Empty, panelX, SHGUI.current.resolutionY - 2, 'r', false)) as SHGUItext;
	}

	public SHGUIcommanderbutton AddButtonView(SHGUIcommanderbutton button)
	{
		button.list = this;
		// the button added at index currentButton starts highlighted, e.g. the first one when
		// currentButton is 0; Select moves the mark later.
		button.highlighted = buttons.Count == currentButton;
		buttons.Add(button);
		AddSubView(button);
		return button;
	}

	//a message for the player under the description
	public void AddTransferInfo(string info)
	{
		infoView.text = info;
		infoView.BreakTextForLineLength(SHGUI.current.resolutionX - panelX - 1);
		// puts the info's last line just above the bottom row: three lines with resolutionY 30
		// start at y 26.
		infoView.y = SHGUI.current.resolutionY - 1 - infoView.CountLines();
	}

	public override void Update()
	{
		base.Update();

		pathView.text = path;
		// the notice is only added while no info is shown, so it never replaces a transfer
		// message.
		if (ShowExploitUpdatedNotification && string.IsNullOrEmpty(infoView.text))
			AddTransferInfo("piOsMenu.01.SUPERHOT_EXE_UPDATED".T());
		LayoutButtons();
		ShowDescription();
	}

	void LayoutButtons()
	{
		int rows = SHGUI.current.resolutionY - listY;
		// scroll keeps currentButton among the visible rows: with 29 rows and currentButton 40,
		// scroll becomes 12, showing entries 12 to 40.
		if (currentButton < scroll)
			scroll = currentButton;
		if (currentButton >= scroll + rows)
			scroll = currentButton - rows + 1;
		for (int i = 0; i < buttons.Count; i++) {
			buttons[i].x = listX;
			buttons[i].y = listY + i - scroll;
			buttons[i].hidden = i < scroll || i >= scroll + rows;
		}
	}

	public void ShowDescription()
	{
		if (buttons.Count == 0)
			return;
		// an out-of-range currentButton still shows the nearest entry's data.
		SHGUIcommanderbutton b = buttons[Mathf.Clamp(currentButton, 0, buttons.Count - 1)];

		// the panel is swapped only when the highlighted entry's panel differs, so the same view
		// is not added twice.
		if (shownPanel != b.rightPanelView) {
			if (shownPanel != null)
				children.Remove(shownPanel);
			shownPanel = b.rightPanelView;
			if (shownPanel != null)
				AddSubView(shownPanel);
		}
		descriptionView.hidden = shownPanel != null;
		if (shownPanel != null)
			return;

		descriptionView.text = b.data;
		descriptionView.BreakTextForLineLength(SHGUI.current.resolutionX - panelX);
		if (b.ContentAlign == SHAlign.Center)
			descriptionView.CenterTextForLineLength(SHGUI.current.resolutionX - panelX);
	}

	public override void Redraw(int offx, int offy)
	{
		if (hidden)
			return;

		for (int i = 0; i < buttons.Count; i++) {
			SHGUIcommanderbutton b = buttons[i];
			if (!b.highlighted || b.hidden)
				continue;
			// the bar spans columns 4 to 29, stopping just left of the divider at column 30, grey
			// for a locked entry.
			for (int j = 0; j < panelX - 2 - listX; j++) {
				SHGUI.current.SetPixelBack('█', x + offx + listX + j, y + offy + b.y, b.locked ? 'z' : 'w');
			}
		}

		// the panel view draws right of the divider
		for (int i = 0; i < children.Count; i++) {
			if (children[i] == shownPanel)
				children[i].Redraw(x + offx + panelX, y + offy);
			else
				children[i].Redraw(x + offx, y + offy);
		}
	}

	void Select(int index)
	{
		if (buttons.Count == 0)
			return;
		index = Mathf.Clamp(index, 0, buttons.Count - 1);
		// reselecting the current entry does nothing, so no callbacks or cursor sound fire when
		// pushing past either end of the list.
		if (index == currentButton)
			return;

		SHGUIcommanderbutton old = buttons[currentButton];
		old.highlighted = false;
		if (old.OnDeHighlight != null)
			old.OnDeHighlight();

		currentButton = index;
		SHGUIcommanderbutton b = buttons[currentButton];
		b.highlighted = true;
		if (b.OnHighlight != null)
			b.OnHighlight();
		AudioManager.Instance.PlayCursorSound();
	}

	public override void ReactToInputKeyboard(SHGUIinput key)
	{
		if (fadingOut || buttons.Count == 0)
			return;

		if (key == SHGUIinput.up)
			Select(currentButton - 1);
		if (key == SHGUIinput.down)
			Select(currentButton + 1);
		if (key == SHGUIinput.enter) {
			AudioManager.Instance.PlayEnterSound();
			buttons[currentButton].Activate();
		}
		if (key == SHGUIinput.esc) {
			if (!isRoot) {
				// outside the root, esc acts as the first entry; in the root it only moves the
				// highlight to the quit entry, if there is one, without activating it.
				buttons[0].Activate();
			} else {
				int quit = buttons.FindIndex(b => b.IsQuitButton);
				if (quit >= 0)
					Select(quit);
			}
		}
	}

	public override void ReactToInputMouse(int x, int y, bool clicked, SHGUIinput scroll)
	{
		if (fadingOut)
			return;

		if (scroll == SHGUIinput.up)
			Select(currentButton - 1);
		if (scroll == SHGUIinput.down)
			Select(currentButton + 1);
		for (int i = 0; i < buttons.Count; i++) {
			SHGUIcommanderbutton b = buttons[i];
			// an entry is hit when it is on the pointer's row and between listX and the divider,
			// in coordinates relative to this view.
			if (b.hidden || b.y != y - this.y || x < this.x + listX || x >= this.x + panelX - 2)
				continue;
			if (clicked) {
				Select(i);
				b.Activate();
			}
		}
	}
}
