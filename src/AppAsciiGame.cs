/*
 * Renders the game's monitor image as coloured text cells and overlays short messages on it. Each
 * Redraw copies GlobalMonitorTexture into a render texture, reads it back into a CPU texture and
 * turns each 2×2 pixel block into one character with a colour code and a tint. The brightness of
 * those cells depends on state the other methods set. darknessFade dims them, and overrideTextFade
 * with overrideText can swap random cells for letters of a message. DisplayText, DisplayPrompter
 * and DisplyFiglet each call CleanupTexts first, so only one overlay view is alive at a time.
 */
using System;
using Assets.Scripts.Utilities;
using System.Linq;
using UnityEngine;

public class AppAsciiGame : SHGUIview
{
	private SHGUItext text;

	private AudioSource audio = new AudioSource();

	private string asciiChars = "▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓";

	private string asciiColors = "FEDCBA9876543210";

	public string overrideText = string.Empty;

	private RenderTexture asciiGameRT;

	private float overrideTextOffset;

	private float overrideTextFade;

	public bool overrrideTextFadingIn;

	private int width = 80;

	private int height = 24;

	public float Contrast;

	private GameObject audioGameObject;

	private float progressBarFade = 1f;

	public float darknessFade = 1f;

	private float currentDarknessFade = 1f;

	public static AppAsciiGame Instance;

	private Texture2D tex;

	/// <summary>
	/// Pixels sampled per text cell on each axis, so tex is 160×48 for the 80×24 grid.
	/// </summary>
	private int AA = 2;

	private int lastCursorX;

	private int lastCursorY;

	private SHGUIview tutorialText;

	private SHGUIview overlayText;

    private Guid? restoreDarknessHandle;

	public AppAsciiGame()
	{
		// Sets the static handle so other code can reach the most recently built instance.
		Instance = this;
		tex = new Texture2D(80 * AA, 24 * AA);
		text = (base.AddSubView(new SHGUItext(string.Empty, 1, 1, 'w')) as SHGUItext);
		asciiGameRT = (RenderTexture)Resources.Load("AsciiGameRT", typeof(RenderTexture));
		allowCursorDraw = false;
		Init();
	}

	public override void OnEnter()
	{
	}

	public override void Kill()
	{
		// Does nothing while the view is already fading out, so base.Kill is not repeated.
		if (fadingOut)
		{
			return;
		}
		base.Kill();
	}

	public override void ReactToInputKeyboard(SHGUIinput key)
	{
		if (fadingOut)
		{
			return;
		}
	}

	private void ShowProgressBar()
	{
		progressBarFade = 6f;
	}

	public override void ReactToInputMouse(int x, int y, bool clicked, SHGUIinput scroll)
	{
		if (fadingOut)
		{
			return;
		}
	}

	public override void Redraw(int offx, int offy)
	{
		// Eases toward darknessFade at a rate of 4 per second: going from 1 to 6 with a 0.05 s
		// frame gives 1 + 5 × 0.2 = 2.
		currentDarknessFade += (darknessFade - currentDarknessFade) * Time.unscaledDeltaTime * 4f;
		overrideTextOffset += Time.unscaledDeltaTime * 15f;
		// Moves 4 units per second toward 1 or 0 and is then clamped, so a full fade in or out
		// takes a quarter second.
		overrideTextFade += Time.unscaledDeltaTime * 4f * (overrrideTextFadingIn ? 1f : (-1f));
		overrideTextFade = Mathf.Clamp01(overrideTextFade);
		Graphics.Blit(GlobalShaderValueControl.Instance.GlobalMonitorTexture, asciiGameRT);
		// ReadPixels reads from the active render texture, so this must come before it. It is
		// reset to null after the loop.
		RenderTexture.active = asciiGameRT;
		tex.ReadPixels(new Rect(0f, 0f, 80 * AA, 24 * AA), 0, 0);
		tex.Apply();
		int overrideIndex = 0;
		for (int row = height; row > 0; row--)
		{
			// Resetting the message index to the row number moves the message one letter per row,
			// which gives a diagonal pattern.
			overrideIndex = row;
			for (int i = 0; i < width; i++)
			{
				Color pixel = tex.GetPixel(i * AA, row * AA);
				Color pixelRight = tex.GetPixel(i * AA + 1, row * AA);
				Color pixelAbove = tex.GetPixel(i * AA, row * AA + 1);
				Color pixelDiagonal = tex.GetPixel(i * AA + 1, row * AA + 1);
				Color color = pixel;
				// After this call the alpha channel holds the contrasted luminance used as
				// brightness, and isRed below tests the contrasted colour.
				pixel = AverageAndContrast(pixel);
				pixelRight = AverageAndContrast(pixelRight);
				pixelAbove = AverageAndContrast(pixelAbove);
				pixelDiagonal = AverageAndContrast(pixelDiagonal);
				float diffHorizontal = Math.Abs(pixel.a - pixelRight.a);
				float diffVertical = Math.Abs(pixel.a - pixelAbove.a);
				float diffRight = Math.Abs(pixelRight.a - pixelDiagonal.a);
				float diffTop = Math.Abs(pixelAbove.a - pixelDiagonal.a);
				diffHorizontal = Math.Max(diffHorizontal, diffTop);
				diffRight = Mathf.Max(diffRight, diffVertical);
				// A cell is coloured 'r' when its red channel is above 0.1 and more than 2.5 times
				// both green and blue.
				bool isRed = pixel.r > pixel.g * 2.5f && pixel.r > pixel.b * 2.5f && pixel.r > 0.1f;
				float brightness = (pixel.a + pixelRight.a + pixelAbove.a + pixelDiagonal.a) / 4f;
				// Bright cells map to low indices. With 16 characters, brightness 0.5 gives 8,
				// brightness 1 gives 0 and brightness 0 gives 16, which is clamped to 15.
				int charIndex = (int)((float)asciiChars.Length - brightness * ((float)asciiChars.Length));
				charIndex = Mathf.Clamp(charIndex, 0, asciiChars.Length - 1);
				char character = asciiChars[charIndex];
				if (charIndex > 0 && charIndex < 14 && Mathf.Abs(Mathf.Max(diffHorizontal, diffRight, diffVertical) - Mathf.Min(diffHorizontal, diffRight, diffVertical)) > 0.5f)
				{
				}
				charIndex = Mathf.Clamp(charIndex, 0, asciiColors.Length - 1);
				char colorChar = asciiColors[charIndex];
				colorChar = ((!isRed) ? colorChar : 'r');
				// This guard also keeps ProperMod from getting a zero length.
				if (overrideText != string.Empty)
				{
					overrideIndex++;
					overrideIndex = SHGUI.ProperMod(overrideIndex, overrideText.Length);
					// Each frame a cell is replaced with probability overrideTextFade, so the
					// message flickers in. Spaces in the message leave the image showing through.
					if (UnityEngine.Random.value < overrideTextFade && overrideText[overrideIndex] != ' ')
					{
						character = overrideText[overrideIndex];
						// Message letters are boosted 2.5 times so they stand out before dimming
						// and clamping.
						pixel.a *= 2.5f;
					}
				}
				// With darknessFade at 6 the image drops to one sixth of its brightness.
				pixel.a /= currentDarknessFade;
				pixel.a = Mathf.Clamp01(pixel.a);
				// Column i is drawn at i − 7, so source columns 0 to 7 land at x of 0 or less.
				SHGUI.current.SetPixelFront(character, i + 1 - 8, (height - row + height - 1) % height, colorChar);
				SHGUI.current.SetHiFiColorFront(new Color(pixel.r, pixel.g, pixel.b, pixel.a), i + 1 - 8, (height - row + height - 1) % height);
				charIndex -= 3;
				charIndex = Mathf.Clamp(charIndex, 0, asciiChars.Length - 1);
			}
		}
		RenderTexture.active = null;
		base.Redraw(offx, offy);
    }

	public void SpamWithText(string textPool)
	{
		// An empty pool splits into one empty string, so the loop still runs.
		string[] texts = textPool.Split('|');
		for (int i = 0; i < 200; i++)
		{
			SHGUIview view = new SHGUItempview(UnityEngine.Random.Range(1f, 2f));
			view.overrideFadeInSpeed = UnityEngine.Random.value * 5f;
			AddSubView(view);
			string text = texts[UnityEngine.Random.Range(0, texts.Length)];
			// The upper bound for x is resolutionX minus the text length, so every label fits on
			// its line.
			SHGUItext label = new SHGUItext(text, UnityEngine.Random.Range(0, SHGUI.current.resolutionX - text.Length), UnityEngine.Random.Range(0, SHGUI.current.resolutionY), 'w');
			view.AddSubView(label);
		}
	}

	public SHGUIview DisplayText(string text)
	{
		CleanupTexts();
		overrideFadeInSpeed = 1f;
		SHGUIview view = new SHGUItempview(3f);
		view.overrideFadeInSpeed = 0.5f;
		view.overrideFadeOutSpeed = 0.5f;
		AddSubView(view);
		// Centres the box: with resolutionX 80 and a 10-character text, x = 40 − 5 + 1 = 36.
		view.x = SHGUI.current.resolutionX / 2 - text.Length / 2 + 1;
		view.y = 11;
		// A rect filled with '0' sits behind the text so the image doesn't show through, and the
		// frame is drawn one column to the left.
		view.AddSubView(new SHGUIrect(0, 0, text.Length, 2, '0'));
		view.AddSubView(new SHGUIframe(-1, 0, text.Length, 2, 'w'));
		SHGUItext label = new SHGUItext(text, 0, 1, 'w');
		view.AddSubView(label);
		// Storing the view lets the next CleanupTexts fade it out.
		overlayText = view;
		return view;
	}

	public APPingamepopup DisplayPrompter(string text)
	{
		CleanupTexts();
		APPingamepopup popup = new APPingamepopup(text, SHAlign.Center, false).SetShowInstructions(false);
		popup.x++;
        AddSubView(popup);
        overlayText = popup;
        return popup;
	}

	public void DisplyFiglet(string text, float delay)
	{
		CleanupTexts();
		overrideFadeInSpeed = 1f;
		SHGUIview view = new SHGUItempview(delay);
		view.overrideFadeInSpeed = 0.5f;
		view.overrideFadeOutSpeed = 0.5f;
		AddSubView(view);
		// Banner3 letters are taken as about five columns wide, so "GO" starts at 40 − 5 − 1 = 34
		// on an 80-column screen.
		view.x = SHGUI.current.resolutionX / 2 - (int)((float)text.Length * 2.5f) - 1;
		view.y = 8;
		SHGUItext label = new SHGUItext(SHGUI.current.GetASCIIartFromFont(text, FigletFontType.Banner3), 0, 1, 'w');
		view.AddSubView(label);
		// Dims the image to one sixth behind the banner. Redraw eases toward this value, and the
		// queued delegate restores it to 1 after delay.
		darknessFade = 6f;
		if(restoreDarknessHandle != null)
		{
			// Cancels any earlier restore so an older one can't brighten the screen while this
			// banner is showing.
			DelayedInvokeMarshal.Instance.Cancel(restoreDarknessHandle.Value);
		}
		restoreDarknessHandle = DelayedInvokeMarshal.Instance.Enqueue(delegate
		{
			darknessFade = 1f;
		}, delay);
        overlayText = view;
    }

	private void CleanupTexts()
	{
		if (tutorialText != null)
		{
			// Fade-out speed is raised to 2 before Kill so the old overlay clears fast.
			tutorialText.overrideFadeOutSpeed = 2f;
			tutorialText.Kill();
			tutorialText = null;
		}
		if (overlayText != null)
		{
			overlayText.overrideFadeOutSpeed = 2f;
			overlayText.Kill();
			overlayText = null;
		}
	}

	/// <summary>
	/// Writes the mean of r, g and b into alpha, then stretches all four channels around 0.5 by
	/// Contrast + 1. With Contrast 1, 0.7 becomes 0.9 and 0.3 becomes 0.1. With Contrast 0 nothing
	/// changes. Results may leave the range 0 to 1.
	/// </summary>
	private Color AverageAndContrast(Color c)
	{
		Color result = c;
		result.a = (c.r + c.g + c.b) / 3f;
		result.r = c.r;
		result.g = c.g;
		result.b = c.b;
		result.r = (result.r - 0.5f) * (Contrast + 1f) + 0.5f;
		result.g = (result.g - 0.5f) * (Contrast + 1f) + 0.5f;
		result.b = (result.b - 0.5f) * (Contrast + 1f) + 0.5f;
		result.a = (result.a - 0.5f) * (Contrast + 1f) + 0.5f;
		return result;
	}
}
