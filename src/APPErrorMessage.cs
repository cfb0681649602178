/*
 * Shows a red, centered, framed error box with a blinking message and plays an incoming-message
 * sound, then waits for a key or click to close it. Init builds the view tree once, from either
 * constructor. The fluent setters (SetTimeOut, SetDelay, SetQueueSkips, AddRestrictInstruction)
 * are chained after construction. Update handles the start delay, reveals the "press any key" line
 * after five blinks and counts down an optional timeout. Key and mouse input both go to Dismiss,
 * which either closes the box or flashes a random refusal line.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts;
using UnityEngine;

public class APPErrorMessage : SHGUIview
{
	private float timeOut;

	private bool doTimeOut;

	private SHGUIview instructions1;

	private SHGUIview instructions2;

	private SHGUIview frame;

	private SHGUIview text;

	private SHGUIview back;

	private float delay;

	/// <summary>
	/// Number of views that a normal Dismiss pops from the SHGUI queue and kills instantly;
	/// defaults to one.
	/// </summary>
	private int queueSkips = 1;

	private string messageContent = string.Empty;

	/// <summary>
	/// Dismiss picks one of these at random on each press while restrictDismissing is set;
	/// AddRestrictInstruction turns that flag on as it adds an entry.
	/// </summary>
	public List<string> restrictedInstructions;

	public bool restrictDismissing;

	private float blinkTime = 0.6f;

	private SHGUIview restrictInstruction;

	private int instructionX;

	private int instructionY;

	private SHGUIblinkview blink;

	private SHGUIblinkview blink2;

	public Action OnDismiss;

	public APPErrorMessage()
	{
		Init("ERROR");
	}

	public APPErrorMessage(string message)
	{
		Init(message);
	}

	private void Init(string aMessage)
	{
		string text = aMessage;
		messageContent = text;
		char c = 'z';
		char c2 = 'w';
		string localized = LocalizationManager.Instance.GetLocalized("press any key");
		// Box width is the longer of the message and the localized prompt. For example, a
		// 5-character message and a 13-character prompt give num 13, so the view starts at
		// resolutionX/2 - 6.
		int num = ((localized.Length > messageContent.Length) ? localized.Length : messageContent.Length);
		x = SHGUI.current.resolutionX / 2 - num / 2;
		y = 9;
		allowCursorDraw = false;
		blink = new SHGUIblinkview(blinkTime).SetFlipped();
		back = AddSubView(new SHGUIrect(-3, -1, num + 4, 3, '0', '▒', 2));
		frame = AddSubView(new SHGUIframe(-2, -1, num + 3, 3, c));
		AddSubView(blink);
		// The message is centered within num and parented to blink, so it flashes with the blink
		// cycle.
		this.text = blink.AddSubView(new SHGUItext(text, num / 2 - text.Length / 2, 1, c2, false));
		instructions2 = AddSubView(new SHGUItext(localized, 1, 3, 'z', false));
		// The prompt stays hidden until Update sees the blink counter reach five.
		instructions2.hidden = true;
		// Refusal lines later appear at this column (the message length) on the prompt's row.
		instructionX = text.Length;
		instructionY = instructions2.y;
		dontDrawViewsBelow = false;
		restrictedInstructions = new List<string>();
		AddSubView(new SHGUIplaysound(SHGUIsound.incomingmessage));
		SetRed();
	}

	public APPErrorMessage SetTimeOut(float time)
	{
		timeOut = time;
		doTimeOut = true;
		// Timed messages blink twice as fast as the default 0.6.
		blink.blinkTime = 0.3f;
		return this;
	}

	public APPErrorMessage SetRed()
	{
		frame.SetColorRecursive('r');
		text.SetColorRecursive('r');
		if (instructions1 != null)
		{
			instructions1.SetColorRecursive('r');
		}
		if (instructions2 != null)
		{
			instructions2.SetColorRecursive('r');
		}
		color = 'r';
		return this;
	}

	public APPErrorMessage SetDelay(float delay)
	{
		this.delay = delay;
		return this;
	}

	public APPErrorMessage SetQueueSkips(int skips)
	{
		queueSkips = skips;
		return this;
	}

	public APPErrorMessage AddRestrictInstruction(string i)
	{
		restrictedInstructions.Add(i);
		restrictDismissing = true;
		return this;
	}

	public override void Update()
	{
		base.Update();
		delay -= Time.unscaledDeltaTime;
		if (delay > 0f)
		{
			// While the delay is still positive, the fade of the whole subtree is forced down
			// every frame, which holds back the box's appearance.
			ForceFadeRecursive(-5f);
		}
		if (restrictInstruction != null)
		{
			instructions2.hidden = true;
		}
		// Timed messages hide the prompt and the backing rectangle every frame.
		if (doTimeOut)
		{
			if (instructions1 != null)
			{
				instructions1.hidden = true;
			}
			instructions2.hidden = true;
			back.hidden = true;
		}
		if (blink.BlinkCounter == 5 && instructions2.hidden)
		{
			instructions2.hidden = false;
			instructions2.PunchIn(0f);
		}
		// The timeout counts down only after the fade reaches 0.99, so the delay and the fade-in
		// do not use up its time.
		if (!(fade < 0.99f))
		{
			if (doTimeOut)
			{
				timeOut -= Time.unscaledDeltaTime;
				if (timeOut < 0f)
				{
					Kill();
					// Clearing the flag stops Kill from being called again on later frames.
					doTimeOut = false;
				}
			}
		}
	}

	public void Dismiss()
	{
		if (!restrictDismissing)
		{
			Kill();
			if (OnDismiss != null)
			{
				OnDismiss();
			}
			// A null result from the queue is skipped, so a queue shorter than queueSkips is
			// handled.
			for (int i = 0; i < queueSkips; i++)
			{
				SHGUIview sHGUIview = SHGUI.current.PopViewFromQueue();
				if (sHGUIview != null)
				{
					sHGUIview.KillInstant();
				}
			}
		}
		else
		{
			char c = 'w';
			if (restrictInstruction != null)
			{
				restrictInstruction.KillInstant();
				c = 'w';
			}
			// Refusal text takes the box colour, which is red after the SetRed call in Init.
			if (color == 'r')
			{
				c = 'r';
			}
			restrictInstruction = null;
			// The int overload of Random.Range excludes the upper bound, so the index stays within
			// the list.
			string text = restrictedInstructions[UnityEngine.Random.Range(0, restrictedInstructions.Count)];
			// Each new refusal replaces the previous one, which was killed above, so only one
			// refusal line shows at a time.
			restrictInstruction = new SHGUItempview(1f);
			restrictInstruction.AddSubView(new SHGUItext(text, instructionX, instructionY, c, false).GoFromRight());
			AddSubView(restrictInstruction);
			PunchIn(0.8f);
			restrictInstruction.PunchIn(0f);
			SHGUI.current.PlaySound(SHGUIsound.noescape);
		}
	}

	public void Read()
	{
		SHGUI.current.AddViewOnTop(new APPkill());
	}

	public override void ReactToInputKeyboard(SHGUIinput key)
	{
		base.ReactToInputKeyboard(key);
		if (key == SHGUIinput.any || key == SHGUIinput.enter || key == SHGUIinput.esc)
		{
			// Input is ignored until the first blink finishes, so a key already held when the box
			// opens does not close it at once.
			if (blink.BlinkCounter >= 1)
			{
				Dismiss();
			}
		}
		// Runs on every key so that the same press does not also register through Unity's input
		// axes this frame.
		Input.ResetInputAxes();
	}

	public override void ReactToInputMouse(int x, int y, bool clicked, SHGUIinput scroll)
	{
		base.ReactToInputMouse(x, y, clicked, scroll);
		if (clicked && blink.BlinkCounter >= 1)
		{
			Dismiss();
		}
	}
}
