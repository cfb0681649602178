/*
 * Scrolls a string sideways like a marquee in a fixed-width window. Update advances the start
 * offset by one character every stepTime seconds, and Redraw draws maxChars characters from that
 * offset. Drawing flickers in according to fade, and scrolling waits until the view is almost
 * fully faded in.
 */
using System;
using UnityEngine;

public class SHGUIscrolltext : SHGUIview
{
    public string text;

    /// <summary>
    /// Index into text where the visible window starts. It wraps back to 0 after the last
    /// character.
    /// </summary>
    public int currentTextOffset;

    public float stepTime = 0.2f;

    /// <summary>
    /// Countdown to the next scroll step, reloaded from stepTime.
    /// </summary>
    public float stepWaiter = 0.2f;

    public int maxChars = 8;

    public bool scroll = true;

    public SHGUIscrolltext(string Text, int X, int Y, char Col, int maxChars = 8)
    {
        Init();

        this.text = Text;
        this.x = X;
        this.y = Y;

        this.maxChars = maxChars;

        SetColor(Col);
    }

    public SHGUIscrolltext RandomizeStartOffset()
    {
        currentTextOffset = UnityEngine.Random.Range(0, text.Length);
        return this;
    }

    public SHGUIscrolltext SetToNoScroll()
    {
        scroll = false;
        return this;
    }

    public override void Update()
    {
        // Scrolling pauses until the fade-in is nearly complete.
        if (fade < 0.99f)
            return;

        base.Update();

        // Unscaled time keeps the scroll speed independent of Time.timeScale.
        stepWaiter -= Time.unscaledDeltaTime;
        if (stepWaiter < 0 && scroll)
        {
            stepWaiter = stepTime;
            currentTextOffset++;

            if (currentTextOffset >= text.Length)
                currentTextOffset = 0;
        }
    }

    public override void Redraw(int offx, int offy)
    {
        if (hidden)
            return;

        for (int i = 0; i < maxChars; i++)
        {
            int a = (i + currentTextOffset);
            // Wraps the index so a window wider than the text repeats it. For example, "ABC" with
            // offset 2 and maxChars 4 draws indices 2,0,1,2, which is "CABC".
            while (a >= text.Length)
                a -= text.Length;

            char c = text[a];

            // Each character is drawn with probability fade, so partly faded text flickers.
            if (UnityEngine.Random.value < fade)
            {
                SHGUI.current.SetPixelFront(c, x + offx + i, y + offy, color);
            }
        }

        base.Redraw(offx, offy);
    }
}
