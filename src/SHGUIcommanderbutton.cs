using System;
using System.Reflection;
using UnityEngine;

//one entry of a commander list: "NAME        │KIND    " where the part before '│' is the prefix
//and the part after it the suffix (drawn by suffixView, so it can show values, notifications and
//download progress); data is the description the list shows for the highlighted entry

public class SHGUIcommanderbutton : SHGUItext {

	public string ButtonText;
	public string prefix = string.Empty;
	public string suffix = string.Empty;
	public SHGUItext suffixView;

	public string data = string.Empty;
	public SHAlign ContentAlign = SHAlign.Left;
	public SHGUIview rightPanelView;
	public SHGUIcommanderview list;

	public bool highlighted;
	public bool locked;
	public bool Active;
	public bool IsQuitButton;

	public string LevelToBeLoaded = string.Empty;
	public string LevelToBeLoadedName = string.Empty;
	public string AdditionalComponent = string.Empty;
	public string Url = string.Empty;
	public FieldInfo AssignedModifier;
	public float BTime = -1f;
	public float GTime = -1f;

	Action<SHGUIcommanderbutton> onActivate;
	public Action OnHighlight;
	public Action OnDeHighlight;

	SHGUIview newView;
	SHGUIscrolltext notificationView;

	float downloadDelay;
	float downloadTime;
	float downloadTimer = -1f;
	bool lockedBeforeDownload;

	public SHGUIcommanderbutton(string text, char color = 'w', Action<SHGUIcommanderbutton> onActivate = null)
		: base(string.Empty, 0, 0, color, false)
	{
		this.onActivate = onActivate;
		suffixView = new SHGUItext(string.Empty, 0, 0, color, false);
		AddSubView(suffixView);
		ButtonText = text ?? string.Empty;
		RefreshText();
	}

	//splits ButtonText into prefix and suffix again
	public void RefreshText()
	{
		int bar = ButtonText.IndexOf('│');
		if (bar < 0) {
			prefix = ButtonText;
			suffix = string.Empty;
			text = ButtonText;
		} else {
			prefix = ButtonText.Substring(0, bar);
			suffix = ButtonText.Substring(bar + 1);
			text = prefix + "│";
		}
		suffixView.x = text.Length;
		suffixView.text = suffix;
	}

	public SHGUIcommanderbutton SetListLink(SHGUIcommanderview list)
	{
		this.list = list;
		return this;
	}

	public SHGUIcommanderbutton SetData(string data)
	{
		this.data = data;
		return this;
	}

	public SHGUIcommanderbutton SetOnActivate(Action<SHGUIcommanderbutton> onActivate)
	{
		this.onActivate = onActivate;
		return this;
	}

	public SHGUIcommanderbutton SetOnHighlight(Action onHighlight)
	{
		OnHighlight = onHighlight;
		return this;
	}

	public SHGUIcommanderbutton SetOnDeHighlight(Action onDeHighlight)
	{
		OnDeHighlight = onDeHighlight;
		return this;
	}

	public SHGUIcommanderbutton SetRightPanelView(SHGUIview view)
	{
		rightPanelView = view;
		return this;
	}

	//shows this entry's data again if the list is showing it
	public void RefreshRightPanel()
	{
		if (list != null)
			list.ShowDescription();
	}

	public SHGUIcommanderbutton SetLocked(bool locked)
	{
		this.locked = locked;
		SetColor(locked ? 'z' : 'w');
		suffixView.SetColor(color);
		return this;
	}

	//a toggle shows its state in the suffix
	public SHGUIcommanderbutton SetActive(bool active)
	{
		Active = active;
		suffixView.text = active ? "SHGUISettingsButton.01.ACTIVE".T() : ">------<";
		return this;
	}

	//a blinking mark after the entry, until RemoveBlinkingNewView
	public void AddDescriptionLikeUpdatedOrNew()
	{
		RemoveBlinkingNewView();
		newView = new SHGUIblinkview(0.5f);
		newView.AddSubView(new SHGUItext("NEW", text.Length + 9, 0, 'r', false));
		AddSubView(newView);
	}

	public void RemoveBlinkingNewView()
	{
		if (newView != null)
			newView.KillInstant();
		newView = null;
	}

	//the suffix gives way to a text scrolling through it
	public void AddScrollingNotification(string notification, bool randomStart)
	{
		if (notificationView != null)
			notificationView.KillInstant();
		notificationView = new SHGUIscrolltext(notification + " ", text.Length, 0, 'r', 8);
		if (randomStart)
			notificationView.RandomizeStartOffset();
		suffixView.hidden = true;
		AddSubView(notificationView);
	}

	//locked until it has "downloaded": after delay the suffix fills up over time
	public void MarkAsDownloadable(float delay, float time)
	{
		downloadDelay = delay;
		downloadTime = Mathf.Max(time, 0.0001f);
		downloadTimer = 0f;
		lockedBeforeDownload = locked;
		locked = true;
		suffixView.text = new string('░', 8);
	}

	public override void Update()
	{
		base.Update();

		if (downloadTimer < 0f)
			return;
		downloadTimer += Time.unscaledDeltaTime;
		float progress = Mathf.Clamp01((downloadTimer - downloadDelay) / downloadTime);
		int filled = (int)(progress * 8);
		suffixView.text = new string('█', filled) + new string('░', 8 - filled);
		if (progress >= 1f) {
			downloadTimer = -1f;
			locked = lockedBeforeDownload;
			suffixView.text = suffix;
		}
	}

	//a modifier's entry toggles it: the save key of the field's name, the field itself and the mark
	public virtual void Activate()
	{
		if (locked)
			return;
		if (AssignedModifier != null) {
			SetActive(!Active);
			SaveManager.Instance.SaveData[AssignedModifier.Name] = Active;
			AssignedModifier.SetValue(GameplayModifiers.CURRENT, Active);
			SaveManager.Instance.Save();
		}
		if (onActivate != null)
			onActivate(this);
	}

	public virtual void Deactiavate()
	{
	}

	public virtual void Increment()
	{
	}

	public virtual void Decrement()
	{
	}

	public virtual void OnChange()
	{
	}

	public virtual void SetValue(bool on)
	{
	}
}
