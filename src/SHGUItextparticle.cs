/*
 * Draws a string once, as columns of fading copies stacked above and below each character. A delay
 * runs first, then a timer grows to duration, after which the view kills itself. Progress
 * (timer/duration) shrinks the columns and fades the copies. DrawText scrambles and randomly drops
 * characters by fade, and it can limit drawing to cells whose front colour counts as black.
 */
using System;
using UnityEngine;

/// <summary>
/// floating characters
/// </summary>
public class SHGUItextparticle : SHGUIview
{
    /// <summary>
    /// These four fields set the column heights and the first row offset of the upward and downward
    /// copies.
    /// </summary>
    public int effectSizeUp = 12;

    public int effectSizeDown = 12;

    public int effectStartUp = 1;

    public int effectStartDown = 1;

    private string baseString = string.Empty;

    private float duration = 0f;

    private float timer = 0f;

    private float delay;

    /// <summary>
    /// This multiplies the row index to set each copy's opacity, so copies farther away are more
    /// opaque.
    /// </summary>
    public float intensity = 0.1f;

    private bool drawOnlyOnBlack = false;

    public SHGUItextparticle(string baseString, int X, int Y, char Col, float duration, float delay)
    {
        Init();
        this.baseString = baseString;
        this.x = X;
        this.y = Y;
        SetColor(Col);

        this.duration = duration;
        this.delay = delay;
    }

    public override void Update()
    {
        // Nothing advances or draws until the delay has run out.
        if (this.delay > 0)
        {
            this.delay -= Time.unscaledDeltaTime;
        }
        else
        {
            timer += Time.unscaledDeltaTime;

            if (timer > duration)
                Kill();
        }

        base.Update();
    }

    public SHGUItextparticle SetEffectSizeUp(int size)
    {
        effectSizeUp = size;
        return this;
    }

    public SHGUItextparticle SetEffectSizeDown(int size)
    {
        effectSizeDown = size;
        return this;
    }

    public SHGUItextparticle SetEffectStartUp(int size)
    {
        effectStartUp = size;
        return this;
    }

    public SHGUItextparticle SetEffectStartDown(int size)
    {
        effectStartDown = size;
        return this;
    }

    public SHGUItextparticle SetDrawOnlyOnBlack(bool v)
    {
        drawOnlyOnBlack = v;
        return this;
    }

    public override void Redraw(int offx, int offy)
    {
        if (hidden)
            return;

        if (this.delay > 0)
            return;

        // Overwrites any colour set in the constructor, so every particle draws in 'z'.
        color = 'z';

        for (int d = 0; d < baseString.Length; d++)
        {
            // s follows a sine arch across the string. Sine over 0..π gives 0..1, so s runs from
            // 1.5 at the ends to 3 in the middle, making middle columns taller.
            float s = (Mathf.Sin(0 + (d) * Mathf.PI / (float)this.baseString.Length) + 1) / 2 * 1;
            s *= 3;

            // The top row is (effectSizeUp*(1-progress)+s+1)*fade, truncated. At the start, with
            // size 12, s 1.5 and fade 1, that is 14.5, so 14 rows.
            for (int i = this.effectStartUp; i <= (int)((effectSizeUp * GetInvProgress() + s + 1) * fade); i++)
            {
                // Opacity is (1-progress)*i*intensity, capped at 0.8. With intensity 0.1 at the
                // start, row 3 gets 0.3 and rows 8 and beyond get 0.8.
                float tempFade = Mathf.Clamp((1 - GetProgress()) * i * this.intensity, 0, 0.8f) * fade;
                DrawText(this.baseString[d].ToString(), x + offx + d, y + offy - i, color, tempFade);
            }

            for (int i = this.effectStartDown; i <= (int)((effectSizeDown * GetInvProgress() + s + 1) * fade); i++)
            {
                float tempFade = Mathf.Clamp((1 - GetProgress()) * i * this.intensity, 0, 0.8f) * fade;
                DrawText(this.baseString[d].ToString(), x + offx + d, y + offy + i, color, tempFade);
            }
        }

        base.Redraw(offx, offy);
    }

    public SHGUItextparticle SetIntensity(float i)
    {
        this.intensity = i;
        return this;
    } 

    public void DrawText(string text, int x, int y, char col, float fade = 1, char backColor = ' ')
    {
        int xOffset = x;
        int yOffset = 0;

        // Lower fade replaces more characters with block glyphs.
        text = StringScrambler.GetScrambledString(text, 1f - fade, "▀ ▄ █ ▌ ▐░ ▒ ▓ ■▪");

        for (int i = 0; i < text.Length; i++)
        {
            if (text[i] == '\n' || text[i] == '\n')
            {
                // A newline returns to the starting column on the next row without drawing.
                xOffset = x;
                yOffset++; 
                continue;
            }

            if (UnityEngine.Random.value < fade)
            {
                char c = SHGUI.current.GetColorFront(xOffset, y + yOffset);
                // When restricted, a character is drawn only where the current front colour is
                // '0', 'x' or '1'.
                if (!this.drawOnlyOnBlack || (this.drawOnlyOnBlack && (c == '0' || c == 'x' || c == '1')))
                {
                    // Spaces and carriage returns leave the cell untouched, but the column still
                    // advances.
                    if (text[i] != ' ' && text[i] != '\r')
                    {
                        SHGUI.current.SetPixelFront(text[i], xOffset, y + yOffset, col);
                        // The background is painted only when a backColor other than space is
                        // given.
                        if (backColor != ' ')
                            SHGUI.current.SetPixelBack('█', xOffset, y + yOffset, backColor);
                    }
                }
            }
            xOffset++;
        }
    }

    private float GetProgress()
    {
        return timer / duration;
    }

    private float GetInvProgress()
    {
        return 1 - GetProgress();
    }

    private float GetSinProgress()
    {
        return Mathf.Sin(GetProgress() * Mathf.PI);
    }
}
