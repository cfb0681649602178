/*
 * Runs a click-through sequence in which each press shows one large overlay word. The words
 * alternate between "SUPER" and "HOT", each with its own font and sound, and a queued message
 * sometimes replaces the default word. The constructor builds the message queue, switches on the
 * text manager (remembering its earlier state) and disables the crosshair. Update polls controller
 * presses and, after a second with no new word, loops localized instruction subtitles. Escape
 * kills the view and restores the text manager state and the crosshair.
 */
using System;
using System.Collections.Generic;
using InControl;
using UnityEngine;

public class APPshclicker : SHGUIview
{
    public APPshclicker()
    {
        // The earlier Active state is kept so that Escape can restore it.
        this.wasTextManagerActive = TextManager.THIS.Active;
        TextManager.THIS.Active = true;
        this.textQueue = new List<string>();
        this.textQueue.Add("hope;your're");
        this.textQueue.Add("having");
        this.textQueue.Add("fun");
        this.textQueue.Add("fun");
        this.textQueue.Add("fun");
        this.textQueue.Add("clicking;through;this");
        this.textQueue.Add(":)");
        this.textQueue.Add("thanks for your;support!");
        this.textQueue.Add("alex - 29/07/2015");
        // This loop adds 3998 nulls, which put the closing messages at indices 4007 to 4011.
        // Because counter starts at -200, those messages appear on presses 4208 to 4212.
        for (int i = 0; i < 1999; i++)
        {
            this.textQueue.Add(null);
            this.textQueue.Add(null);
        }
        this.textQueue.Add("if you;reached;this far");
        this.textQueue.Add("you must be;one hell of a clicker");
        this.textQueue.Add("drop me a line");
        this.textQueue.Add("we'll figure;something out");
        this.textQueue.Add("alex@mail.example");
        this.allowCursorDraw = false;
        TextManager.THIS.CreateSHGUITextView();
        Crosshair2D.Instance.DisableHard();
        Crosshair2D.Instance.SetEnabled(false);
    }

    public override void Update()
    {
        // While fading out, subtitles and text are wiped every frame, and presses are ignored.
        if (this.fadingOut)
        {
            TextManager.ClearSubtitleQueue();
            TextManager.SetSubtitle(string.Empty, true, true);
            TextManager.THIS.Clear();
            return;
        }
        // The unclicked latch makes a held trigger or button count as one press. It reopens only
        // on a frame where none of the three inputs is active.
        if (InputManager.ActiveDevice.RightBumper.WasPressed || InputManager.ActiveDevice.RightTrigger > 0.5f || InputManager.ActiveDevice.Action1.WasPressed)
        {
            if (this.unclicked)
            {
                this.DisplayNext();
                this.unclicked = false;
            }
        }
        else
        {
            this.unclicked = true;
        }
        this.noInteractionTimer -= Time.unscaledDeltaTime;
        // DisplayNext resets the timer to one second. When the timer runs out, the instructions
        // loop once, with blank entries between the two localized lines, until the next display
        // clears them.
        if (this.noInteractionTimer < 0f && !this.displayedInstructions)
        {
            TextManager.ClearSubtitleQueue();
            TextManager.THIS.LoopSubtitles = true;
            TextManager.AddSubtitleToQueue(string.Empty);
            TextManager.AddSubtitleToQueue(LocalizationManager.Instance.GetLocalized("CLICKER_NEXT_INPUT"));
            TextManager.AddSubtitleToQueue(string.Empty);
            TextManager.AddSubtitleToQueue(LocalizationManager.Instance.GetLocalized("CLICKER_QUIT_INPUT"));
            this.displayedInstructions = true;
        }
    }

    private string GetTextFromQueue(int i)
    {
        // Negative counters and indices past the end both return null. The display methods then
        // fall back to their default word.
        if (i < 0 || i >= this.textQueue.Count)
        {
            return null;
        }
        return this.textQueue[i];
    }

    public void DisplayNext()
    {
        if (this.clicker)
        {
            this.fullSUPER(this.GetTextFromQueue(this.counter));
        }
        else
        {
            this.fullHOT(this.GetTextFromQueue(this.counter));
        }
        this.noInteractionTimer = 1f;
        this.displayedInstructions = false;
        TextManager.ClearSubtitleQueue();
        TextManager.SetSubtitle(string.Empty, true, true);
        this.counter++;
        // Flipping this flag makes the words alternate, and the first press shows "SUPER".
        this.clicker = !this.clicker;
    }

    public void fullSUPER(string overrideText)
    {
        List<OverlayWord> list = new List<OverlayWord>();
        AudioClip clip = AudioManager.AudioClips["Sounds/Source/super2"];
        bool flag = false;
        string text = "SUPER";
        // Null or empty text keeps "SUPER" in the thin font. Queued text replaces the word and
        // switches to the regular font, but it keeps the super2 clip.
        if (!string.IsNullOrEmpty(overrideText))
        {
            text = overrideText;
            flag = true;
        }
        list.Add(new OverlayWord(text).SetAnimationType(TextOverlayAnimationTypes.NoEffect, 2f).SetFont(TextOverlayFonts.RobotoThin).SetAudio(clip).SetSizeScale(0.8f).SetColor(Color.white).SetBlackFading(false));
        if (flag)
        {
            list[0].SetFont(TextOverlayFonts.RobotoRegular);
        }
        TextManager.Display(list.ToArray(), null);
    }

    public void fullHOT(string overrideText)
    {
        List<OverlayWord> list = new List<OverlayWord>();
        AudioClip clip = AudioManager.AudioClips["Sounds/Source/hot2"];
        bool flag = false;
        string text = "HOT";
        if (!string.IsNullOrEmpty(overrideText))
        {
            text = overrideText;
            flag = true;
        }
        list.Add(new OverlayWord(text).SetAnimationType(TextOverlayAnimationTypes.NoEffect, 2f).SetFont(TextOverlayFonts.RobotoBold).SetAudio(clip).SetSizeScale(0.8f).SetColor(Color.white).SetBlackFading(false));
        if (flag)
        {
            list[0].SetFont(TextOverlayFonts.RobotoRegular);
        }
        TextManager.Display(list.ToArray(), null);
    }

    public override void ReactToInputKeyboard(SHGUIinput key)
    {
        if (key == SHGUIinput.enter)
        {
            // Enter advances only when the active device is named "Keyboard/Mouse". Other devices
            // advance through the polling in Update.
            if (InputManager.ActiveDevice.Name == "Keyboard/Mouse")
            {
                this.DisplayNext();
            }
        }
        else if (key == SHGUIinput.esc)
        {
            this.Kill();
            // This restores the text manager state and the crosshair that the constructor changed.
            TextManager.THIS.Active = this.wasTextManagerActive;
            Crosshair2D.Instance.CancelDisableHard();
        }
        if (this.fadingOut)
        {
            return;
        }
    }

    public override void ReactToInputMouse(int x, int y, bool clicked, SHGUIinput scroll)
    {
        if (this.fadingOut)
        {
            return;
        }
    }

    private List<string> textQueue;
    /// <summary>
    /// Starting at -200 means the first 200 presses show only the default words before queue index
    /// 0 is reached.
    /// </summary>
    private int counter = -200;
    private bool wasTextManagerActive;
    private float noInteractionTimer = 1f;
    private bool unclicked = true;
    private bool displayedInstructions;
    private bool clicker = true;
}
