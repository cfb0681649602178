/*
 * Entries run one at a time: Update starts the head of the queue when nothing is current, and
 * StartNext shows its view, runs its action and runs its command. The entry stays current until
 * IsCurrentDone holds and its delay has then counted down. Shown views stay in shown, which Layout
 * stacks top to bottom every frame and trims as they scroll away. Keyboard input closes the
 * console, reveals an entry that waits for a key, releases one that waits for enter, or
 * fast-forwards the current one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Utilities.CameraEffects;

//a console that shows its queued entries one after another, each below the last, and scrolls up
//once more than maxlines are shown: plain lines, typed (prompter) lines, chat messages, waits,
//actions and control commands ("inter:<effect>", "kill", "nolabels", "onlylast")

public class APPscrollconsole : SHGUIview {

	/// <summary>
	/// One queued step; any mix of view, action and command may be set, and an entry with none of
	/// them is a plain wait.
	/// </summary>
	protected class ConsoleEntry {
		public SHGUIview view;
		/// <summary>
		/// -1 means HeightOf measures the view instead.
		/// </summary>
		public int height = -1;
		/// <summary>
		/// Seconds to wait after the entry is done before the next one starts.
		/// </summary>
		public float delay;
		public bool replacePrevious;
		public bool waitForEnter;
		public bool waitForKey;
		public bool mine;
		public Action action;
		public string command;
	}

	protected List<ConsoleEntry> queue = new List<ConsoleEntry>();
	List<ConsoleEntry> shown = new List<ConsoleEntry>();
	ConsoleEntry current;
	float delayTimer;

	public int lines;
	public int maxlines;
	public int killBelowThisY;

	public bool killOnEmptyQueue;
	public bool skippable;
	public bool resetInputAxes = true;

	public string leaveChatLocalizedString = "ESC_TO_DISCONNECT_INPUT";
	public string leaveChatOverrideString;
	string customSkipMessage;
	bool onlyQuitInstructions;

	public Action defaultConsoleCallback;

	bool chatFrames;
	bool chatLabels = true;
	SHGUIguruchatwindow lastMyChat;

	SHGUItext instructions;

	public APPscrollconsole()
	{
		Init();
		// One row short of the screen, which leaves the bottom row to the instructions text.
		maxlines = SHGUI.current.resolutionY - 1;
		instructions = new SHGUItext(string.Empty, SHGUI.current.resolutionX - 1, SHGUI.current.resolutionY - 1, 'z', false).GoFromRight();
		AddSubView(instructions);
	}

	public bool isEmptyAndFinished {
		// True before anything is queued as well as after the last entry ends.
		get { return queue.Count == 0 && current == null; }
	}

	public int GetPendingMessagesCount()
	{
		return queue.Count;
	}

	#region Queueing

	ConsoleEntry Enqueue(ConsoleEntry entry)
	{
		queue.Add(entry);
		return entry;
	}

	public void AddTextToQueue(string text, float delay = 0.1f, char color = 'w', int x = 0)
	{
		SHGUItext view = new SHGUItext(text, x, 0, color, false);
		Enqueue(new ConsoleEntry { view = view, delay = delay });
	}

	public void AddTextToQueueCentered(string text, float delay, char color)
	{
		AddTextToQueue(text, delay, color, SHGUI.current.resolutionX / 2 - text.Length / 2);
	}

	public void AddTextToQueueCenteredBlinking(string text, float delay, char color)
	{
		SHGUIblinkview blink = new SHGUIblinkview(0.5f);
		blink.AddSubView(new SHGUItext(text, SHGUI.current.resolutionX / 2 - text.Length / 2, 0, color, false));
		Enqueue(new ConsoleEntry { view = blink, height = 1, delay = delay });
	}

	public void AddEmptyLine(float delay = 0.1f)
	{
		AddTextToQueue(string.Empty, delay, 'w', 0);
	}

	//height is the number of lines the view takes; replacePrevious puts it in the last view's place;
	//fadeInTime is how long it takes to appear (0: at once; a view at speed 1 takes a quarter second)
	public void AddMessageToQueue(SHGUIview view, int height, float delay, bool replacePrevious = false, float fadeInTime = 0f)
	{
		if (fadeInTime > 0f)
			view.overrideFadeInSpeed = 0.25f / fadeInTime;
		else
			view.PunchIn(1f);
		Enqueue(new ConsoleEntry { view = view, height = height, delay = delay, replacePrevious = replacePrevious });
	}

	public SHGUIprompter AddPrompterToQueue(string text, float delay = 0.1f, bool interactive = false)
	{
		SHGUIprompter prompter = new SHGUIprompter(0, 0, 'w');
		prompter.SetInput(text, true);
		prompter.maxLineLength = SHGUI.current.resolutionX - 1;
		Enqueue(new ConsoleEntry { view = prompter, delay = delay, waitForEnter = interactive });
		return prompter;
	}

	public SHGUIprompter AddPrompterToQueueFaster(string text, float delay = 0.1f, bool interactive = false)
	{
		return AddPrompterToQueue("^m9" + text, delay, interactive);
	}

	//the prompt is shown and the command types itself once a key is pressed; enter goes on
	public void AddInteractivePrompterToQueue(string text, string prompt)
	{
		SHGUIprompter prompter = new SHGUIprompter(0, 0, 'w');
		prompter.SetInput(prompt + " " + text, true);
		prompter.maxLineLength = SHGUI.current.resolutionX - 1;
		// Hidden until a key is pressed, and after that it must still be typed out and confirmed
		// with enter.
		Enqueue(new ConsoleEntry { view = prompter, delay = 0.1f, waitForKey = true, waitForEnter = true });
	}

	public void AddWait(float time)
	{
		// An entry with no view counts as done at once, so only its delay holds the queue.
		Enqueue(new ConsoleEntry { delay = time });
	}

	public void AddAction(Action action)
	{
		Enqueue(new ConsoleEntry { action = action });
	}

	public void AddControlCommand(string command)
	{
		Enqueue(new ConsoleEntry { command = command });
	}

	public void AddCustomSkipMessage(string message)
	{
		customSkipMessage = message;
	}

	public void ShowOnlyQuitInstructions()
	{
		onlyQuitInstructions = true;
	}

	public void ShowChatFrames()
	{
		chatFrames = true;
	}

	public void HideChatFrames()
	{
		chatFrames = false;
	}

	SHGUIguruchatwindow NewChat(string name, string text, bool mine)
	{
		SHGUIguruchatwindow chat = new SHGUIguruchatwindow();
		chat.SetWidth(SHGUI.current.resolutionX / 2);
		chat.SetContent(text);
		chat.SetLabel(chatLabels ? name : string.Empty);
		chat.showInstructions = false;
		chat.frameElement.hidden = !chatFrames;
		if (mine)
			chat.SetAlign(SHAlign.Right);
		return chat;
	}

	public void AddOtherMessage(string name, string text)
	{
		Enqueue(new ConsoleEntry { view = NewChat(name, text, false), delay = 0.5f });
	}

	public void AddMyMessage(string name, string text)
	{
		Enqueue(new ConsoleEntry { view = NewChat(name, text, true), delay = 0.5f, mine = true });
	}

	public void AddMyMessageShowInstant(string name, string text)
	{
		SHGUIguruchatwindow chat = NewChat(name, text, true);
		// The action runs right after the view is shown, so the message appears fully typed.
		Enqueue(new ConsoleEntry { view = chat, delay = 0.5f, action = chat.ShowInstantPunchIn, mine = true });
	}

	//the player's last message is typed again with this text
	public void AddMyMessageChatOverride(string name, string text)
	{
		// This runs when the queue reaches it, so it changes whichever of the player's messages
		// was shown last by then, and does nothing if there is none.
		AddAction(() => {
			if (lastMyChat != null)
				lastMyChat.SetContent(text);
		});
		AddWait(0.5f);
	}

	public void AddOtherQuit()
	{
		AddTextToQueueCentered(LocalizationManager.Instance.GetLocalized("APPscrollconsole.01.USER_LEFT_CHAT"), 0.5f, 'z');
	}

	public void AddMyQuit()
	{
		AddTextToQueueCentered(LocalizationManager.Instance.GetLocalized("APPscrollconsole.02.YOU_LEFT_CHAT"), 0.5f, 'z');
	}

	#endregion

	public override void Update()
	{
		base.Update();

		if (current == null && queue.Count > 0 && delayTimer <= 0f)
			StartNext();

		// The delay counts only once the entry is done; an action or command with delay 0 starts
		// and ends in the same frame, so the queue moves on at most one entry per frame.
		if (current != null && IsCurrentDone()) {
			delayTimer -= Time.unscaledDeltaTime;
			if (delayTimer <= 0f)
				current = null;
		}

		Layout();
		UpdateInstructions();

		// With killOnEmptyQueue set and nothing queued yet, the console closes on its first
		// update.
		if (killOnEmptyQueue && isEmptyAndFinished && !fadingOut)
			Kill();
	}

	void StartNext()
	{
		current = queue[0];
		queue.RemoveAt(0);
		delayTimer = current.delay;

		if (current.view != null)
			Show(current);
		if (current.action != null)
			current.action();
		if (current.command != null)
			RunCommand(current.command);
	}

	void Show(ConsoleEntry entry)
	{
		// The replaced view is killed at once, and the new one takes its slot at the end of shown.
		if (entry.replacePrevious && shown.Count > 0) {
			ConsoleEntry last = shown[shown.Count - 1];
			last.view.KillInstant();
			shown.RemoveAt(shown.Count - 1);
		}
		shown.Add(entry);
		AddSubView(entry.view);
		if (entry.mine)
			lastMyChat = entry.view as SHGUIguruchatwindow;
		if (entry.waitForKey)
			entry.view.hidden = true;
	}

	void RunCommand(string command)
	{
		// A defaultConsoleCallback, when set, runs instead of the camera effect; otherwise the
		// rest of the command names the effect, so "inter:X" plays effect X.
		if (command.StartsWith("inter:")) {
			if (defaultConsoleCallback != null)
				defaultConsoleCallback();
			else
				CameraEffectsManager.Instance[command.Substring("inter:".Length)].Play();
		} else if (command == "kill") {
			Kill();
		} else if (command == "nolabels") {
			chatLabels = false;
		} else if (command == "onlylast") {
			// Every shown view but the newest is killed; with none or one shown, nothing changes.
			for (int i = 0; i < shown.Count - 1; i++) {
				shown[i].view.KillInstant();
			}
			shown.RemoveRange(0, Mathf.Max(0, shown.Count - 1));
		}
	}

	bool IsCurrentDone()
	{
		// Entries that wait for a key or for enter stay current until ReactToInputKeyboard clears
		// those flags.
		if (current.waitForKey || current.waitForEnter)
			return false;
		SHGUIview v = current.view;
		if (v is SHGUIprompter)
			return (v as SHGUIprompter).IsFinished();
		if (v is SHGUIguruchatwindow)
			return (v as SHGUIguruchatwindow).finished;
		return true;
	}

	int HeightOf(ConsoleEntry entry)
	{
		if (entry.height >= 0)
			return entry.height;
		if (entry.view is SHGUIguruchatwindow)
			return (entry.view as SHGUIguruchatwindow).height;
		if (entry.view is SHGUItext)
			return (entry.view as SHGUItext).CountLines();
		// Other views without a set height, prompters among them, count as one line.
		return 1;
	}

	//puts the shown views one below the other and scrolls the oldest off the top
	void Layout()
	{
		shown.RemoveAll(e => e.view.remove);
		lines = 0;
		for (int i = 0; i < shown.Count; i++) {
			lines += HeightOf(shown[i]);
		}
		int top = -Mathf.Max(0, lines - maxlines);
		for (int i = 0; i < shown.Count; i++) {
			ConsoleEntry entry = shown[i];
			entry.view.y = top;
			if (entry.view is SHGUIguruchatwindow) {
				SHGUIguruchatwindow chat = entry.view as SHGUIguruchatwindow;
				chat.x = entry.mine ? SHGUI.current.resolutionX - chat.width - 1 : 1;
			}
			top += HeightOf(entry);
		}
		for (int i = shown.Count - 1; i >= 0; i--) {
			// With killBelowThisY at 0, that first view is killed here unless it is current, and
			// the other views move up in the next Layout.
			if (shown[i].view.y < killBelowThisY && shown[i] != current) {
				shown[i].view.KillInstant();
				shown.RemoveAt(i);
			}
		}
		lines = Mathf.Min(lines, maxlines);
	}

	void UpdateInstructions()
	{
		string text = string.Empty;
		if (isEmptyAndFinished) {
			// Once everything has run, the leave-chat text shows whether or not the console is
			// skippable; while entries remain, text shows only for a skippable console.
			text = (leaveChatOverrideString != null) ? leaveChatOverrideString : LocalizationManager.Instance.GetLocalized(leaveChatLocalizedString);
		} else if (skippable && !onlyQuitInstructions) {
			text = (customSkipMessage != null) ? customSkipMessage : LocalizationManager.Instance.GetLocalized(leaveChatLocalizedString);
		}
		instructions.text = text;
		// The instructions are moved to the end of children each frame, so they stay after every
		// entry view added since.
		children.Remove(instructions);
		children.Add(instructions);
	}

	//types the current entry at once and ends its wait
	public void FastForward()
	{
		if (current == null)
			return;
		SHGUIview v = current.view;
		if (v is SHGUIprompter)
			FinishTyping(v as SHGUIprompter);
		if (v is SHGUIguruchatwindow)
			(v as SHGUIguruchatwindow).ShowInstantPunchIn();
		delayTimer = 0f;
	}

	static void FinishTyping(SHGUIprompter prompter)
	{
		while (!prompter.IsAlmostFinished()) {
			prompter.UpdateConsole(true);
		}
		prompter.ResetCurrentCharDelay();
	}

	public override void ReactToInputKeyboard(SHGUIinput key)
	{
		if (fadingOut)
			return;

		// Input.ResetInputAxes resets Unity's axes and buttons for one frame, so the key used here
		// is not read again elsewhere that frame.
		if (resetInputAxes && key != SHGUIinput.none)
			Input.ResetInputAxes();

		if (key == SHGUIinput.esc) {
			// Esc on a console that is not skippable does nothing until every entry has run.
			if (skippable || isEmptyAndFinished)
				Kill();
			return;
		}

		// Any other input reveals an entry that waits for a key and is used up doing so; the entry
		// then still waits for enter.
		if (current != null && current.waitForKey) {
			current.waitForKey = false;
			current.view.hidden = false;
			return;
		}
		if (key != SHGUIinput.enter)
			return;

		// Enter closes a finished console, releases a waiting prompter once it is fully typed, and
		// otherwise fast-forwards the current entry.
		if (isEmptyAndFinished) {
			Kill();
		} else if (current != null && current.waitForEnter && current.view is SHGUIprompter && (current.view as SHGUIprompter).IsFinished()) {
			current.waitForEnter = false;
		} else {
			FastForward();
		}
		base.ReactToInputKeyboard(key);
	}
}
