/*
 * This serializable record describes one overlay of a given type (text, image or movie). It holds
 * the overlay's fitting modes, duration and time delta, material, color, audio settings, fade pair
 * and callback drawer. Every Set method assigns one field and returns the same instance, so
 * settings can be chained in a single expression, e.g. new
 * OverlayObject().SetType(OverlayType.Text).SetText(s).SetDuration(2f). No method here checks
 * values; the volume range attribute only affects editing.
 */
using System;
using UnityEngine;

[Serializable]
public class OverlayObject
{

	public OverlayType type;

	public bool active;
	public string text;
	public int size;
	public TextOverlayFonts font;
	public TextScreenMode textScreenMode;
	public Texture2D texture;
	public ImageScreenMode imageScreenMode;
	public TextAsset movie;
	public MoviePlayerBase.ScreenMode movieScreenMode;
	public Rect customRect;
	/// <summary>
	/// The constructor body runs after this initializer and sets duration to 0.5, so constructed
	/// instances start at 0.5.
	/// </summary>
	public float duration = 1f;
	public OverlayDelta delta;
	/// <summary>
	/// There are two material fields: a predefined choice and a concrete Material. Each SetMaterial
	/// overload sets only its own field and leaves the other untouched.
	/// </summary>
	public OverlayMaterial materialDropdown;
	public Material material;
	public Color color;
	public AudioClip audio;
	[Range(0f, 1f)]
	public float volume;
	public bool mute;
	/// <summary>
	/// x holds the fade-in value and y the fade-out value, matching the two-float SetFade overload.
	/// The default is (0, 1).
	/// </summary>
	public Vector2 fade;

	public OverlayCallbackDrawer overlayCallback;

	/// <summary>
	/// Defaults are an active text overlay with unscaled delta, white color and full volume. Text
	/// is stretched, while image and movie use Fill. Text, size, font and all references keep their
	/// field defaults.
	/// </summary>
	public OverlayObject()
	{
		active = true;
		type = OverlayType.Text;

		duration = 0.5f;

		delta = OverlayDelta.Unscaled;

		color = Color.white;
		volume = 1f;
		fade = new Vector2(0f, 1f);
		textScreenMode = TextScreenMode.Stretch;
		imageScreenMode = ImageScreenMode.Fill;
		movieScreenMode = MoviePlayerBase.ScreenMode.Fill;
	}

	public OverlayObject SetType(OverlayType type)
	{
		this.type = type;

		return this;
	}

	public OverlayObject SetText(string text)
	{
		this.text = text;

		return this;
	}

	public OverlayObject SetTextSize(int size)
	{
		this.size = size;

		return this;
	}

	public OverlayObject SetFont(TextOverlayFonts font)
	{
		this.font = font;

		return this;
	}

	public OverlayObject SetTextScreenMode(TextScreenMode mode)
	{
		textScreenMode = mode;

		return this;
	}

	public OverlayObject SetTexture(Texture2D texture)
	{
		this.texture = texture;

		return this;
	}

	public OverlayObject SetImageScreenMode(ImageScreenMode mode)
	{
		imageScreenMode = mode;

		return this;
	}

	public OverlayObject SetMovie(TextAsset movie)
	{
		this.movie = movie;

		return this;
	}

	public OverlayObject SetMovieScreenMode(MoviePlayerBase.ScreenMode mode)
	{
		movieScreenMode = mode;

		return this;
	}

	public OverlayObject SetCustomRect(Rect rect)
	{
		customRect = rect;

		return this;
	}

	public OverlayObject SetDuration(float duration)
	{
		this.duration = duration;

		return this;
	}

	public OverlayObject SetDelta(OverlayDelta delta)
	{
		this.delta = delta;

		return this;
	}

	public OverlayObject SetMaterial(OverlayMaterial material)
	{
		this.materialDropdown = material;

		return this;
	}

	public OverlayObject SetMaterial(Material material)
	{
		this.material = material;

		return this;
	}

	public OverlayObject SetColor(Color color)
	{
		this.color = color;

		return this;
	}

	public OverlayObject SetAudio(AudioClip audio)
	{
		this.audio = audio;

		return this;
	}

	public OverlayObject SetVolume(float volume)
	{
		this.volume = volume;

		return this;
	}

	public OverlayObject SetMute(bool mute)
	{
		this.mute = mute;

		return this;
	}

	public OverlayObject SetFade(Vector2 fade)
	{
		this.fade = fade;

		return this;
	}

	/// <summary>
	/// This is equivalent to SetFade(new Vector2(fadeIn, fadeOut)).
	/// </summary>
	public OverlayObject SetFade(float fadeIn, float fadeOut)
	{
		fade = new Vector2(fadeIn, fadeOut);

		return this;
	}

	public OverlayObject SetCallback(OverlayCallbackDrawer callback)
	{
		overlayCallback = callback;

		return this;
	}

}
