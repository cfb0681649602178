/*
 * Temporary GUI view that plays a sound once it has faded in and draws a mirrored waveform from
 * the audio listener's recent loudness. Each frame, Update samples the listener output, reduces it
 * to an RMS value and appends it to history. Redraw turns the newest history entries into per-row
 * bar widths around column 32, and fills the rest of each row with a rotating scramble of block
 * characters. The AudioSource is added to the SHGUI host object at construction and destroyed in
 * OnExit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using UnityEngine.UI;

public class SHGUIspeakwave : SHGUItempview
{
    private AudioSource sound;
    public bool horizontal = true;
    /// <summary>
    /// Ring of bar characters: Redraw rotates it left by one step every moveDelaySpeed seconds, and
    /// DrawRow picks one character per row from it.
    /// </summary>
    private string currentScramble = "▀▄█";
    private string scrabmleSource = "▀▄█▌░▒▓■▪";
    private string text;
    public bool drawGlitch = false;
    private string display = string.Empty;
    private string color = string.Empty;
    private SHGUIview textView;
    private float destroyTextAfter;
    private List<float> history;
    public float moveDelaySpeed = 0.016f;
    public float moveDelay = 0;
    private bool started = false;
    private SHGUIview fillScreenText;
    private SHGUItext fillscreenTextView;

    public SHGUIspeakwave(string soundName, float destroyAfter) : base(destroyAfter)
    {
        Init();
        // The AudioSource lives on the shared SHGUI host GameObject, so OnExit has to destroy it;
        // with an empty soundName it gets no clip.
        sound = SHGUI.current.gameObject.AddComponent<AudioSource>();
        if (!string.IsNullOrEmpty(soundName))
        {
            sound.clip = AudioManager.AudioClips[soundName];
        }
        // Sized once to qSamples so that GetRMS can refill it every frame without allocating.
        samples = new float[qSamples];
        history = new List<float>();
        this.dontDrawViewsBelow = false;

        StringBuilder sb = new StringBuilder();
        int byteCount = 26;
        for (int i = 0; i < byteCount; i++)
        {
            // Integer Random.Range excludes its upper bound, so the picked indices run from 0 to
            // Length-2.
            sb.Append(this.scrabmleSource[UnityEngine.Random.Range(0, this.scrabmleSource.Length - 1)]);
        }
        currentScramble = sb.ToString();
        this.allowCursorDraw = false;
    }

    public void CaptureScreen()
    {
        display = new string(SHGUI.current.display);
        color = new string(SHGUI.current.color);
    }

    private void AddTextView(float destroyTextAfter)
    {
        SHGUItempview shTempView = new SHGUItempview(destroyTextAfter);

        if (textView != null)
        {
            textView.Kill();
        }
        textView = shTempView;
        textView.overrideFadeInSpeed = 2f;
        this.AddSubView(shTempView);
        // Draws four copies of the banner in '0', each shifted one cell in a different direction,
        // then an unshifted copy in 'w'.
        shTempView.AddSubView(this.GetFigletTextView(text, 1, 0, '0'));
        shTempView.AddSubView(this.GetFigletTextView(text, -1, 0, '0'));
        shTempView.AddSubView(this.GetFigletTextView(text, 0, 1, '0'));
        shTempView.AddSubView(this.GetFigletTextView(text, 0, -1, '0'));
        shTempView.AddSubView(this.GetFigletTextView(text, 0, 0, 'w'));
    }

    private SHGUIview GetFigletTextView(string text, int offx, int offy, char color)
    {
        SHGUIview tex = new SHGUItext(SHGUI.current.GetASCIIartFromFont(text, FigletFontType.Banner3).Replace('█', '█'), 0, 0, color, false);
        // Centres the banner on column 32 at about 6 columns per character; e.g. a 4-letter word
        // starts at x = 32 - 12 = 20, plus the offset.
        tex.x = 32 - text.Length * 6 / 2 + offx;
        tex.y = 9 + offy;
        return tex;
    }

    public override void Update()
    {
        base.Update();

        // Nothing is played or sampled until fade reaches 0.99, so the sound starts only once the
        // view has almost fully faded in.
        if (fade < 0.99f)
        {
            return;
        }

        if (!started)
        {
            started = true;

            sound.Play();
        }
        // One RMS value is appended every frame, and history is only ever added to, so it grows
        // for as long as the view lives.
        history.Add(GetRMS(0));
        if (!FixedUpdater(0.03f))
        {
            return;
        }
    }

    public override void Redraw(int offx, int offy)
    {
        base.Redraw(offx, offy);
        // Uses unscaled time, so the scramble keeps rotating even when game time is slowed.
        moveDelay -= Time.unscaledDeltaTime;
        if (moveDelay < 0)
        {
            char ch = currentScramble[0];
            currentScramble = currentScramble.Remove(0, 1);
            currentScramble += ch;
            moveDelay = moveDelaySpeed;
        }
        // Row py reads the sample from py frames back and divides it by a factor that grows by
        // 0.1505 per row, with a floor of 0.5. For example, at py=10 the factor is 1.505, so an
        // RMS of 0.1 (5 after the ×50) adds about 3 cells to the base 16 before both fades are
        // applied. Each width is drawn on rows 10+py and 12-py, which mirrors the wave about row
        // 11.
        for (int py = 0; py < SHGUI.current.resolutionY; py++)
        {
            float scaleFactor = 0;

            scaleFactor = py * 0.1505f;
            if (scaleFactor < 0.5f)
            {
                scaleFactor = 0.5f;
            }
            DrawRow(32, 10 + py, (int)((0f + GetHistoryVolume(history.Count - py) / scaleFactor + 16f) * base.fade * this.fade));
            DrawRow(32, 12-py, (int)((0f + GetHistoryVolume(history.Count - py) / scaleFactor + 16f) * base.fade * this.fade));
        }

        base.Redraw(offx, offy);
    }

    /// <summary>
    /// Index 0 and any out-of-range index both return 0; py=0 asks for index Count, so rows 10 and
    /// 12 always get only the base width.
    /// </summary>
    private float GetHistoryVolume(int index)
    {
        if (history.Count == 0)
        {
            return 0;
        }
        else
        {
            if (index < history.Count && index > 0)
            {
                return history[index] * 50f;
            }
            else
            {
                return 0;
            }
        }
    }

    private void DrawColumn(int x, int y, int height)
    {
        char color = 'w';
        if (textView == null || textView.fadingOut)
        {
            color = 'w';
        }
        for (int h = 0; h < height; h++)
        {
            SHGUI.current.SetPixelFront('█', x, y + h, color);
            SHGUI.current.SetPixelFront('█', x, y - h, color);
        }
    }

    private void AddFillScreenText(string text)
    {
        for (int repeat = 0; repeat < 7; repeat++)
        {
            text += text;
        }
        ClearFillScreenText();
        SHGUItempview shTempView = new SHGUItempview(10000f);        
        fillscreenTextView = new SHGUItext(text, 0, 0, 'z', false);
        fillscreenTextView = fillscreenTextView.BreakTextForLineLength(SHGUI.current.resolutionX);
        shTempView.AddSubView(fillscreenTextView);
        shTempView.hidden = true;
        this.AddSubView(shTempView);
        fillScreenText = shTempView;
    }

    private void ClearFillScreenText()
    {
        if (fillScreenText != null)
        {
            fillScreenText.Kill();
            fillScreenText = null;
        }
    }

    private void DrawRow(int x, int y, int height)
    {
        // For py above 12, the row 12-py is negative, which is why the index goes through
        // SHGUI.ProperMod.
        char barChar = currentScramble[SHGUI.ProperMod(y, currentScramble.Length)];
        // Only the last three cells of the bar (h from height-3 to height-1) are painted solid on
        // each side of x; the cells nearer the centre are left untouched.
        for (int h = 0; h < height; h++)
        {
            if (h > height - 4)
            {
                SHGUI.current.SetPixelFront('█', x + h, y, 'w');
                SHGUI.current.SetPixelFront('█', x - h, y, 'w');
            }
        }
        // Fills from height out to resolutionX on both sides with this row's scramble character.
        for (int x2 = height; x2 < SHGUI.current.resolutionX; x2++)
        {
            SHGUI.current.SetPixelFront(barChar, x + x2, y, 'w');
            SHGUI.current.SetPixelFront(barChar, x - x2, y, 'w');
        }
    }

    private float[] samples;
    private int qSamples = 4096;

    /// <summary>
    /// Copies the latest qSamples output samples of the channel from the listener into the shared
    /// buffer and returns their RMS; e.g. a signal that is always ±0.5 gives 0.5.
    /// </summary>
    private float GetRMS(int channel)
    {
        AudioListener.GetOutputData(samples, channel);

        float sum = 0;
        for (int i = 0; i < qSamples; i++)
        {
            sum += samples[i] * samples[i]; // sum squared samples
        }
        return Mathf.Sqrt(sum / qSamples); // rms = square root of average
    }

    public override void OnExit()
    {
        if (sound != null)
        {
            UnityEngine.Object.Destroy(sound);
        }
    }

}
