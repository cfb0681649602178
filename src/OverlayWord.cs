using System;
using UnityEngine;

/// <summary>
/// One word (or line) that TextManager shows in the middle of the screen, with fluent setters.
/// It stays for animationTime times durationScale seconds of real time; with blackFading its
/// colour fades to black over that time.
/// </summary>
[Serializable]
public class OverlayWord
{
    public string text;
    public TextOverlayAnimationTypes animationType = TextOverlayAnimationTypes.NoEffect;
    public float animationTime = 0.4f;
    public float durationScale = 1f;
    public TextOverlayFonts font = TextOverlayFonts.RobotoBold;
    public float sizeScale = 1f;
    public Color color = Color.white;
    public AudioClip audio;
    public bool blackFading = true;

    public OverlayWord(string text)
    {
        this.text = text;
    }

    public float Duration
    {
        get { return animationTime * durationScale; }
    }

    public OverlayWord SetAnimationType(TextOverlayAnimationTypes type, float time)
    {
        animationType = type;
        animationTime = time;
        return this;
    }

    public OverlayWord SetDurationScale(float scale)
    {
        durationScale = scale;
        return this;
    }

    public OverlayWord SetFont(TextOverlayFonts font)
    {
        this.font = font;
        return this;
    }

    public OverlayWord SetSizeScale(float scale)
    {
        sizeScale = scale;
        return this;
    }

    public OverlayWord SetColor(Color color)
    {
        this.color = color;
        return this;
    }

    public OverlayWord SetAudio(AudioClip audio)
    {
        this.audio = audio;
        return this;
    }

    public OverlayWord SetBlackFading(bool blackFading)
    {
        this.blackFading = blackFading;
        return this;
    }
}
