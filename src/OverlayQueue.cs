/*
 * Shows full-screen overlays one after another. Each overlay is text, an image or a movie, with
 * its own duration, fade-in and fade-out, material, audio and optional callback. Every static
 * Show* helper builds one OverlayObject and passes it to Load, which replaces everything pending
 * or on screen with a new stack. DisplayNext clears the screen, pops the next active object and
 * hands it to the text, image or movie setup. Each frame, Update advances the timer (or reads the
 * movie position), moves on when the object ends, and recomputes alpha and AudioSource volume from
 * the fade settings. When the stack is empty, a placeholder keeps currentObject non-null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unity adds these three components along with this one, and Awake fetches them with GetComponent.
/// </summary>
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(MoviePlayer))]
[RequireComponent(typeof(GUIText))]
[AddComponentMenu("SUPERHOT/Omni/Overlay Queue")]
public class OverlayQueue : MonoBehaviour
{
    /// <summary>
    /// Singleton assigned in Awake. Every static Show* and Load call dereferences it, so none of
    /// them may run before an OverlayQueue has awoken.
    /// </summary>
    public static OverlayQueue THIS;
    /// <summary>
    /// Filled by LoadFonts and indexed by the integer value of TextOverlayFonts.
    /// </summary>
    public static Font[] fonts;

    /// <summary>
    /// Objects waiting to be shown, with the top shown next. LoadInternal pushes in reverse so the
    /// caller's array order is kept.
    /// </summary>
    private Stack<OverlayObject> objectStack = new Stack<OverlayObject>();
    /// <summary>
    /// The object on screen. It is never null after Awake, because an empty stack installs a
    /// placeholder from CreateDummyObject.
    /// </summary>
    private OverlayObject currentObject;
    /// <summary>
    /// Seconds since currentObject was shown, reset in DisplayNext. Only non-movie objects use it
    /// to decide when to end and how far the fade has gone.
    /// </summary>
    private float timer;

    private GUIText textDisplay;
    private MoviePlayer movieDisplay;
    private AudioSource audioSource;
    private Camera textCamera;

    /// <summary>
    /// Materials indexed by the integer value of OverlayMaterial. They are built in the order
    /// transparent, transparent, additive, multiply, blur, bloom.
    /// </summary>
    private List<Material> defaultMaterials;
    /// <summary>
    /// Colour pushed to the current overlay. RGB is copied from the object's colour when it is
    /// shown, and UpdateFade rewrites alpha every frame.
    /// </summary>
    private Color fadeColor;

    /// <summary>
    /// One GUIText child per line, created by StretchText and destroyed by ClearText.
    /// </summary>
    private List<GUIText> childTextGameObjects;

    void Awake()
    {
        // Order matters here: CreateDummyObject reads defaultMaterials, so the materials must
        // exist first, and the placeholder must exist before the first Update reads currentObject.
        THIS = this;
        LoadFonts();
        CreateDefaultMaterials();

        textDisplay = GetComponent<GUIText>();
        movieDisplay = GetComponent<MoviePlayer>();
        audioSource = GetComponent<AudioSource>();
        // Needs an active GameObject named TextCamera with a Camera. If none is found, Find
        // returns null and Awake throws.
        textCamera = GameObject.Find("TextCamera").GetComponent<Camera>();
        childTextGameObjects = new List<GUIText>();

        CreateDummyObject();
        movieDisplay.drawToScreen = true;
        // Until a movie is loaded, the movie player uses the third material, the additive one.
        movieDisplay.material = defaultMaterials[2];
    }

    void Update()
    {
        // The timer update runs first, so an object that replaces the old one this frame is faded
        // from its own fresh timer.
        UpdateTimer();
        UpdateFade();
    }

    /**
     *  Static methods
     */

    public static void Load(OverlayObject[] objects)
    {
        // Discards anything queued or showing; see LoadInternal.
        THIS.LoadInternal(objects);
    }

    /// <summary>
    /// The switch in DisplayObject has no TextMeshPro case, so an object of this type gets no text,
    /// image or movie setup there. Its audio and callback still run.
    /// </summary>
    public static void ShowTextTMP(string text, float duration)
    {
        OverlayObject obj = new OverlayObject()
                            .SetType(OverlayType.TextMeshPro)
                            .SetText(text)
                            .SetDuration(duration);
        Load(new OverlayObject[] { obj });
    }

    public static void ShowText(string text, float duration)
    {
        // Every helper below follows this pattern: it chains setters on a fresh OverlayObject and
        // loads it alone, so it cancels whatever was queued. Properties left unset keep the
        // OverlayObject defaults.
        OverlayObject obj = new OverlayObject()
                            .SetType(OverlayType.Text)
                            .SetText(text)
                            .SetDuration(duration);
        Load(new OverlayObject[] { obj });
    }

    public static void ShowText(string text, float duration, Color color)
    {
        var obj = new OverlayObject()
                  .SetType(OverlayType.Text)
                  .SetText(text)
                  .SetDuration(duration)
                  .SetColor(color);
        Load(new OverlayObject[] { obj });
    }

    public static void ShowText(string text, float duration, AudioClip audio, float volume)
    {
        // PlayAudio plays the clip once, at the given volume, when the object is shown.
        var obj = new OverlayObject()
                  .SetType(OverlayType.Text)
                  .SetText(text)
                  .SetDuration(duration)
                  .SetAudio(audio)
                  .SetVolume(volume)
                  .SetMute(false);
        Load(new OverlayObject[] { obj });
    }

    /// <summary>
    /// fade holds two fractions of the object's lifetime: x is where fade-in ends and y is where
    /// fade-out starts. For example, (0.1, 0.8) ramps up over the first 10% and down over the last
    /// 20%.
    /// </summary>
    public static void ShowText(string text, float duration, Color color, Vector2 fade, float volume = 1, bool mute = false)
    {
        var obj = new OverlayObject()
                  .SetType(OverlayType.Text)
                  .SetText(text)
                  .SetDuration(duration)
                  .SetColor(color)
                  .SetFade(fade)
                  .SetVolume(volume)
                  .SetMute(mute);
        Load(new OverlayObject[] { obj });
    }

    public static void ShowText(string text, float duration, TextScreenMode mode, int size, Color color, Vector2 fade, float volume = 1, bool mute = false, OverlayCallbackDrawer callback = OverlayCallbackDrawer.None)
    {
        var obj = new OverlayObject()
                  .SetType(OverlayType.Text)
                  .SetText(text)
                  .SetTextScreenMode(mode)
                  .SetTextSize(size)
                  .SetDuration(duration)
                  .SetColor(color)
                  .SetFade(fade)
                  .SetVolume(volume)
                  .SetMute(mute)
                  .SetCallback(callback);
        Load(new OverlayObject[] { obj });
    }

    public static void ShowText(string text, float duration, int size, TextScreenMode mode, Color color, Vector2 fade, AudioClip audio, float volume = 1, OverlayCallbackDrawer callback = OverlayCallbackDrawer.None)
    {
        var obj = new OverlayObject()
                  .SetType(OverlayType.Text)
                  .SetText(text)
                  .SetTextScreenMode(mode)
                  .SetTextSize(size)
                  .SetDuration(duration)
                  .SetColor(color)
                  .SetFade(fade)
                  .SetAudio(audio)
                  .SetVolume(volume)
                  .SetMute(false)
                  .SetCallback(callback);
        Load(new OverlayObject[] { obj });
    }

    public static void ShowTextQuick(string text)
    {
        // Shows one second in RobotoThin, with 0.05 s of fade-in and 0.05 s of fade-out. With no
        // clip and no mute, PlayAudio plays its fixed default clip.
        var obj = new OverlayObject()
                  .SetType(OverlayType.Text)
                  .SetText(text)
                  .SetFont(TextOverlayFonts.RobotoThin)
                  .SetDuration(1)
                  .SetFade(new Vector2(0.05f, 0.95f));
        Load(new OverlayObject[] { obj });
    }

    public static void ShowTextQuickSilent(string text)
    {
        // Like ShowTextQuick but muted, so PlayAudio plays nothing.
        var obj = new OverlayObject()
                  .SetType(OverlayType.Text)
                  .SetText(text)
                  .SetFont(TextOverlayFonts.RobotoThin)
                  .SetDuration(1)
                  .SetFade(new Vector2(0.05f, 0.95f))
                  .SetMute(true);
        Load(new OverlayObject[] { obj });
    }

    public static void ShowTextBlurred(string text)
    {
        // A non-Default material makes DisplayText render the text to a texture and take its
        // material from defaultMaterials.
        OverlayObject obj = new OverlayObject()
                            .SetType(OverlayType.Text)
                            .SetText(text)
                            .SetMaterial(OverlayMaterial.Blur)
                            .SetDuration(1)
                            .SetFade(new Vector2(0.05f, 0.95f));
        Load(new OverlayObject[] { obj });
    }

    public static void ShowTextBloomed(string text)
    {
        OverlayObject obj = new OverlayObject()
                            .SetType(OverlayType.Text)
                            .SetText(text)
                            .SetMaterial(OverlayMaterial.Bloom)
                            .SetDuration(1)
                            .SetFade(new Vector2(0.05f, 0.95f));
        Load(new OverlayObject[] { obj });
    }

    public static void ShowImage(Texture2D texture, float duration)
    {
        OverlayObject obj = new OverlayObject()
                            .SetType(OverlayType.Image)
                            .SetTexture(texture)
                            .SetDuration(duration);
        Load(new OverlayObject[] { obj });
    }

    public static void ShowImage(Texture2D texture, float duration, Color color)
    {
		OverlayObject obj = new OverlayObject()
		                   .SetType(OverlayType.Image)
		                   .SetTexture(texture)
                           .SetDuration(duration)
                           .SetColor(color);
        Load(new OverlayObject[] { obj });
    }

    public static void ShowImage(Texture2D texture, float duration, Color color, OverlayMaterial material)
    {
        OverlayObject obj = new OverlayObject()
                            .SetType(OverlayType.Image)
                            .SetTexture(texture)
                            .SetDuration(duration)
                            .SetColor(color)
                            .SetMaterial(material);
        Load(new OverlayObject[] { obj });
    }

    public static void ShowImage(Texture2D texture, float duration, Color color, Material material)
    {
        // The second SetMaterial switches the dropdown to Custom. That is what lets DisplayImage
        // keep the supplied Material instead of overwriting it from defaultMaterials.
        OverlayObject obj = new OverlayObject()
                            .SetType(OverlayType.Image)
                            .SetTexture(texture)
                            .SetDuration(duration)
                            .SetColor(color)
                            .SetMaterial(material)
                            .SetMaterial(OverlayMaterial.Custom);
        Load(new OverlayObject[] { obj });
    }

    public static void ShowImage(Texture2D texture, float duration, ImageScreenMode mode, Rect rect = default(Rect))
    {
        // DrawImage reads the rect only when the mode is ImageScreenMode.CustomRect, where it is
        // used as a pixel rectangle.
        OverlayObject obj = new OverlayObject()
                            .SetType(OverlayType.Image)
                            .SetTexture(texture)
                            .SetDuration(duration)
                            .SetImageScreenMode(mode)
                            .SetCustomRect(rect);
        Load(new OverlayObject[] { obj });
    }

    public static void ShowImage(Texture2D texture, float duration, Color color, OverlayMaterial material, ImageScreenMode mode, Rect rect = default(Rect))
    {
        OverlayObject obj = new OverlayObject()
                            .SetType(OverlayType.Image)
                            .SetTexture(texture)
                            .SetDuration(duration)
                            .SetColor(color)
                            .SetMaterial(material)
                            .SetImageScreenMode(mode)
                            .SetCustomRect(rect);
        Load(new OverlayObject[] { obj });
    }

    public static void ShowImage(Texture2D texture, float duration, Color color, Vector2 fade, OverlayMaterial material = OverlayMaterial.Default, ImageScreenMode mode = ImageScreenMode.Stretch, float volume = 1, bool mute = false, OverlayCallbackDrawer callback = OverlayCallbackDrawer.None)
    {
        // Here volume scales the AudioSource envelope in UpdateFade and the volume passed by
        // PlayAudio.
        OverlayObject obj = new OverlayObject()
                            .SetType(OverlayType.Image)
                            .SetTexture(texture)
                            .SetDuration(duration)
                            .SetColor(color)
                            .SetMaterial(material)
                            .SetImageScreenMode(mode)
                            .SetFade(fade)
                            .SetVolume(volume)
                            .SetMute(mute)
                            .SetCallback(callback);
        Load(new OverlayObject[] { obj });
    }

    public static void ShowImage(Texture2D texture, float duration, Color color, Vector2 fade, AudioClip audio, OverlayMaterial material = OverlayMaterial.Default, ImageScreenMode mode = ImageScreenMode.Stretch, float volume = 1, OverlayCallbackDrawer callback = OverlayCallbackDrawer.None)
    {
        OverlayObject obj = new OverlayObject()
                            .SetType(OverlayType.Image)
                            .SetTexture(texture)
                            .SetDuration(duration)
                            .SetColor(color)
                            .SetMaterial(material)
                            .SetImageScreenMode(mode)
                            .SetFade(fade)
                            .SetAudio(audio)
                            .SetVolume(volume)
                            .SetMute(false)
                            .SetCallback(callback);
        Load(new OverlayObject[] { obj });
    }

    public static void ShowImageQuick(Texture2D texture, Color color, float duration = 1)
    {
        OverlayObject obj = new OverlayObject()
                            .SetType(OverlayType.Image)
                            .SetTexture(texture)
                            .SetDuration(duration)
                            .SetColor(color)
                            .SetFade(new Vector2(0.05f, 0.95f));
        Load(new OverlayObject[] { obj });
    }

    public static void ShowImageQuickSilent(Texture2D texture, Color color, float duration = 1)
    {
        OverlayObject obj = new OverlayObject()
                            .SetType(OverlayType.Image)
                            .SetTexture(texture)
                            .SetDuration(duration)
                            .SetColor(color)
                            .SetFade(new Vector2(0.05f, 0.95f))
                            .SetMute(true);
        Load(new OverlayObject[] { obj });
    }

    public static void ShowImageAdditive(Texture2D texture, Color color, float duration = 1)
    {
        // Add, Multiply and Blur reach defaultMaterials through the enum-to-index cast in
        // DisplayImage.
        OverlayObject obj = new OverlayObject()
                            .SetType(OverlayType.Image)
                            .SetTexture(texture)
                            .SetDuration(duration)
                            .SetColor(color)
                            .SetMaterial(OverlayMaterial.Add)
                            .SetFade(new Vector2(0.05f, 0.95f));
        Load(new OverlayObject[] { obj });
    }

    public static void ShowImageMultiply(Texture2D texture, Color color, float duration = 1)
    {
        OverlayObject obj = new OverlayObject()
                            .SetType(OverlayType.Image)
                            .SetTexture(texture)
                            .SetDuration(duration)
                            .SetColor(color)
                            .SetMaterial(OverlayMaterial.Multiply)
                            .SetFade(new Vector2(0.05f, 0.95f));
        Load(new OverlayObject[] { obj });
    }

    public static void ShowImageBlurred(Texture2D texture, Color color, float duration = 1)
    {
        OverlayObject obj = new OverlayObject()
                            .SetType(OverlayType.Image)
                            .SetTexture(texture)
                            .SetDuration(duration)
                            .SetColor(color)
                            .SetMaterial(OverlayMaterial.Blur)
                            .SetFade(new Vector2(0.05f, 0.95f));
        Load(new OverlayObject[] { obj });
    }

    public static void ShowMovie(TextAsset movie)
    {
        // Movies have no duration of their own. UpdateTimer ends them when videoTime reaches
        // lengthSeconds, and UpdateFade measures the fade as a fraction of that length.
        OverlayObject obj = new OverlayObject()
                            .SetType(OverlayType.Movie)
                            .SetMovie(movie);
        Load(new OverlayObject[] { obj });
    }

    public static void ShowMovie(TextAsset movie, Color color)
    {
        OverlayObject obj = new OverlayObject()
                            .SetType(OverlayType.Movie)
                            .SetMovie(movie)
                            .SetColor(color);
        Load(new OverlayObject[] { obj });
    }

    public static void ShowMovie(TextAsset movie, Color color, OverlayMaterial material = OverlayMaterial.Default)
    {
        OverlayObject obj = new OverlayObject()
                            .SetType(OverlayType.Movie)
                            .SetMovie(movie)
                            .SetColor(color)
                            .SetMaterial(material);
        Load(new OverlayObject[] { obj });
    }

    public static void ShowMovie(TextAsset movie, Color color, Material material)
    {
        // Switching the dropdown to Custom makes DisplayMovie use the supplied Material.
        OverlayObject obj = new OverlayObject()
                            .SetType(OverlayType.Movie)
                            .SetMovie(movie)
                            .SetColor(color)
                            .SetMaterial(material)
                            .SetMaterial(OverlayMaterial.Custom);
        Load(new OverlayObject[] { obj });
    }

    public static void ShowMovie(TextAsset movie, Color color, Vector2 fade, AudioClip audio, OverlayMaterial material = OverlayMaterial.Default, MoviePlayerBase.ScreenMode mode = MoviePlayerBase.ScreenMode.Stretch)
    {
        // This overload defaults to Stretch, while the two below default to Crop.
        var obj = new OverlayObject()
                  .SetType(OverlayType.Movie)
                  .SetMovie(movie)
                  .SetColor(color)
                  .SetMaterial(material)
                  .SetMovieScreenMode(mode)
                  .SetFade(fade)
                  .SetAudio(audio)
                  .SetMute(false);
        Load(new OverlayObject[] { obj });
    }
    
    public static void ShowMovie(TextAsset movie, Color color, Vector2 fade, OverlayMaterial material = OverlayMaterial.Default, MoviePlayerBase.ScreenMode mode = MoviePlayerBase.ScreenMode.Crop, float volume = 1, bool mute = false, OverlayCallbackDrawer callback = OverlayCallbackDrawer.None)
    {
        var obj = new OverlayObject()
                  .SetType(OverlayType.Movie)
                  .SetMovie(movie)
                  .SetColor(color)
                  .SetMaterial(material)
                  .SetMovieScreenMode(mode)
                  .SetFade(fade)
                  .SetVolume(volume)
                  .SetMute(mute)
                  .SetCallback(callback);
        Load(new OverlayObject[] { obj });
    }

    public static void ShowMovie(TextAsset movie, Color color, Vector2 fade, AudioClip audio, OverlayMaterial material = OverlayMaterial.Default, MoviePlayerBase.ScreenMode mode = MoviePlayerBase.ScreenMode.Crop, float volume = 1, OverlayCallbackDrawer callback = OverlayCallbackDrawer.None)
    {
        var obj = new OverlayObject()
                  .SetType(OverlayType.Movie)
                  .SetMovie(movie)
                  .SetColor(color)
                  .SetMaterial(material)
                  .SetMovieScreenMode(mode)
                  .SetFade(fade)
                  .SetAudio(audio)
                  .SetVolume(volume)
                  .SetMute(false)
                  .SetCallback(callback);
        Load(new OverlayObject[] { obj });
    }

    public static void ShowMovieQuick(TextAsset movie, OverlayMaterial material = OverlayMaterial.Default)
    {
        var obj = new OverlayObject()
                  .SetType(OverlayType.Movie)
                  .SetMovie(movie)
                  .SetMaterial(material)
                  .SetFade(new Vector2(0.05f, 0.95f));
        Load(new OverlayObject[] { obj });
    }

    public static void ShowMovieAdditive(TextAsset movie, Color color)
    {
        var obj = new OverlayObject()
                  .SetType(OverlayType.Movie)
                  .SetMovie(movie)
                  .SetColor(color)
                  .SetMaterial(OverlayMaterial.Add)
                  .SetFade(new Vector2(0.05f, 0.95f));
        Load(new OverlayObject[] { obj });
    }

    public static void ShowMovieMultiply(TextAsset movie, Color color)
    {
        var obj = new OverlayObject()
                  .SetType(OverlayType.Movie)
                  .SetMovie(movie)
                  .SetColor(color)
                  .SetMaterial(OverlayMaterial.Multiply)
                  .SetFade(new Vector2(0.05f, 0.95f));
        Load(new OverlayObject[] { obj });
    }

    public static void ShowMovieBlurred(TextAsset movie, Color color)
    {
        var obj = new OverlayObject()
                  .SetType(OverlayType.Movie)
                  .SetMovie(movie)
                  .SetColor(color)
                  .SetMaterial(OverlayMaterial.Blur)
                  .SetFade(new Vector2(0.05f, 0.95f));
        Load(new OverlayObject[] { obj });
    }

    private void UpdateTimer()
    {
        // && binds tighter than ||. A movie ends when its playback ratio reaches 1; any other type
        // ends when the timer exceeds its duration. This frame's delta is still added after a
        // switch, so a new object starts at one frame's time.
        if (currentObject.type == OverlayType.Movie && ((movieDisplay.videoTime / movieDisplay.lengthSeconds) >= 1f) || currentObject.type != OverlayType.Movie && timer > currentObject.duration)
            DisplayNext();
        // Time.deltaTime is zero while timeScale is zero. An Unscaled object therefore keeps
        // running during a pause, while other objects freeze.
        var t = currentObject.delta == OverlayDelta.Unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
        timer += t;
    }
    
    private void LoadInternal(OverlayObject[] objects)
    {
        // Pending objects are dropped here; the object on screen is cleared inside DisplayNext. An
        // empty array goes straight to the placeholder.
        objectStack.Clear();
        for (int i = (objects.Length - 1); i >= 0; i--) {
            objectStack.Push(objects[i]);
        }
        DisplayNext();
    }
    
    private void DisplayNext()
    {
        // ClearDisplay acts on the outgoing object before currentObject is replaced.
        ClearDisplay();
        if (objectStack.Count > 0) {
            currentObject = objectStack.Pop();
            // Inactive objects are skipped by recursing, once for each consecutive skipped object.
            if (!currentObject.active) {
                DisplayNext();
                return;
            }
            timer = 0f;
            DisplayObject();
        } else {
            // With nothing left, a placeholder takes over so Update never reads a null object.
            CreateDummyObject();
        }
    }
    
    private void DisplayObject()
    {
        // Each Display* method calls DisplayNext when its text, texture or movie is missing. That
        // nested call has already shown the following object and started its audio and callback,
        // so the outer call stops here to avoid repeating them.
        var shown = currentObject;
        switch (currentObject.type) {
            case OverlayType.Text:  DisplayText();  break;
            case OverlayType.Image: DisplayImage(); break;
            case OverlayType.Movie: DisplayMovie(); break;
        }
        if (currentObject != shown)
            return;
        // Only RGB matters from here on, because UpdateFade sets alpha every frame.
        fadeColor = currentObject.color;

        PlayAudio();
        SpawnCallback();
    }
    
    private void DisplayText()
    {
        if (currentObject.text == null) {
            DisplayNext();
            return;
        }
        // Stretch mode builds one child GUIText per line. Otherwise the main GUIText takes the
        // text and size directly.
        if (currentObject.textScreenMode == TextScreenMode.Stretch) {
            StretchText();
        } else {
			textDisplay.text = currentObject.text;
			textDisplay.fontSize = currentObject.size;
        }

        // Any non-Default material renders the GUIText to a texture tinted with the object's
        // colour, then removes the child text objects. A Custom dropdown with no Material falls
        // back to the second material.
        if (currentObject.materialDropdown != OverlayMaterial.Default) {
            currentObject.texture = GUITextToTexture.Render(currentObject.color);
            ClearText();
            if (currentObject.materialDropdown != OverlayMaterial.Custom) {
                currentObject.material = defaultMaterials[(int) currentObject.materialDropdown];
            } else if (currentObject.material == null) {
                currentObject.material = defaultMaterials[1];
            }
        }
    }
    
    private void DisplayImage()
    {
        if (currentObject.texture == null) {
            DisplayNext();
            return;
        }
        // A non-Custom dropdown overwrites any Material already set on the object. A Custom
        // dropdown keeps its Material, or falls back to the second material when it is null.
        if (currentObject.materialDropdown != OverlayMaterial.Custom) {
            currentObject.material = defaultMaterials[(int) currentObject.materialDropdown];
        } else if (currentObject.material == null || currentObject.materialDropdown == OverlayMaterial.Default) {
            currentObject.material = defaultMaterials[1];
        }
    }
    
    private void DisplayMovie()
    {
        if (currentObject.movie == null) {
            DisplayNext();
            return;
        }
        // The movie is rewound and started for every display, so showing the same movie twice
        // plays it from the start.
        movieDisplay.Load(currentObject.movie);
        movieDisplay.videoTime = 0;
        movieDisplay.play = true;
        movieDisplay.screenMode = currentObject.movieScreenMode;
        movieDisplay.customScreenRect = currentObject.customRect;

        // The Material rules are the same as for images, but the result goes to the movie player,
        // which UpdateFade tints.
        if (currentObject.materialDropdown != OverlayMaterial.Custom)
        {
            movieDisplay.material = defaultMaterials[(int) currentObject.materialDropdown];
        } else if (currentObject.material == null || currentObject.materialDropdown == OverlayMaterial.Default) {
            movieDisplay.material = defaultMaterials[1];
        }
        else
        {
            movieDisplay.material = currentObject.material;
        }
    }
    
    private void UpdateFade()
    {
        float time;
        // time is the fraction of the lifetime elapsed. Example with fade (0.05, 0.95), duration
        // 1, alpha 0.8, volume 1: at 0.025 s, alpha = 0.8*0.025/0.05 = 0.4 and volume is 0.5; at
        // 0.5 s both are full; at 0.975 s, alpha is 0.4 again.
        if (currentObject.type == OverlayType.Movie)
            time = movieDisplay.videoTime / movieDisplay.lengthSeconds;
        else    
            time = timer / currentObject.duration;
        
        if(time < currentObject.fade.x) {
            fadeColor.a = currentObject.color.a * time / currentObject.fade.x;
            // The envelope is applied to this component's AudioSource volume.
            audioSource.volume = currentObject.volume * (time / currentObject.fade.x);
        } else if(time > currentObject.fade.y) {
            fadeColor.a = currentObject.color.a * (1 - time) / (1 - currentObject.fade.y);
            audioSource.volume = currentObject.volume * ((1 - time) / (1 - currentObject.fade.y));
        } else {
            fadeColor.a = currentObject.color.a;
            audioSource.volume = currentObject.volume;
        }
        
        // Nothing is written outside 0..1, so the last colour stays until the object changes.
        if (time >= 0f && time <= 1f) {
            switch (currentObject.type) {
                case OverlayType.Text:
                    // Default-material text is tinted through its GUIText components. Any other
                    // material takes _MainColor, as chosen in DisplayText.
                    if (currentObject.materialDropdown == OverlayMaterial.Default) {
	                    if (currentObject.textScreenMode == TextScreenMode.Stretch)
	                    {
	                        SetColorInChildTextGameObjects(fadeColor);
	    					
	                    } else {
	    					textDisplay.color = fadeColor;
	                    }
                    } else {
                        currentObject.material.SetColor("_MainColor", fadeColor);
                    }
                    break;
                case OverlayType.Image: currentObject.material.SetColor("_MainColor", fadeColor);                break;
                case OverlayType.Movie: movieDisplay.material.SetColor("_MainColor", fadeColor);  break;
            }
        }
    }

    /// <summary>
    /// Builds a pixel rect from texture aspect tR and screen aspect sR. Only Image objects use
    /// imageScreenMode; everything else fills the screen. Needs a non-null texture.
    /// </summary>
    private void DrawImage()
    {
        Rect r = new Rect(0f, 0f, Screen.width, Screen.height);
        float tR = ((float) currentObject.texture.width) / currentObject.texture.height;
        float sR = ((float) Screen.width) / Screen.height;

        if (currentObject.type == OverlayType.Image) {
            switch (currentObject.imageScreenMode) {
                // Fits the whole texture inside the screen, with bars. Example: a 1920x1080 screen
                // (sR about 1.78) with a 2:1 texture gives width 1920, height 960 and y 60.
                case ImageScreenMode.Crop:
                    if (sR < tR) {
                        r.height = Mathf.Round(r.width / tR);
                        r.y = (Screen.height - r.height) / 2f;
                    } else {
                        r.width = Mathf.Round(r.height * tR);
                        r.x = (Screen.width - r.width) / 2f;

                    }                    break;
                // Covers the screen and lets the texture overflow. With the same numbers, height
                // is 1080, width 2160 and x -120.
                case ImageScreenMode.Fill:
                    if (sR < tR) {
                        r.width = Mathf.Round(Screen.height * tR);
                        r.x = -(r.width - Screen.width) / 2f;
                    } else {
                        r.height = Mathf.Round(Screen.width / tR);
                        r.y = -(r.height - Screen.height) / 2f;
                    }
                    break;
                case ImageScreenMode.Stretch:
                    // r already spans the screen, so x and y stay 0 and the texture is stretched
                    // to the screen size.
                    r.x = Mathf.Round((Screen.width - r.width) / 2f);
                    r.y = Mathf.Round((Screen.height - r.height) / 2f);
                    break;
                case ImageScreenMode.CustomRect:
                    r = currentObject.customRect;
                    break;
                default:
                    break;
            }
        }

        Event e = Event.current;
        // Draws only during a Repaint event, or when no GUI event is being processed and
        // Event.current is null.
        if (e == null || e.type == EventType.Repaint)
            Graphics.DrawTexture(r, currentObject.texture, currentObject.material);
    }
    
    private void PlayAudio()
    {
        // Muted movies mute the AudioSource, and muted non-movies play nothing. Unmuted objects
        // without a clip work by type: non-movies play a fixed clip from AudioManager.AudioClips,
        // and movies unmute the AudioSource. With a clip, AudioManager plays it, and movies also
        // mute the AudioSource.
        if (!currentObject.mute) {
            if (currentObject.audio == null) {
                if (currentObject.type != OverlayType.Movie) {
                    var PlayClip = AudioManager.AudioClips["Sounds/Source/R_Migawka"];
                    var asd = AudioManager.Instance.PlayClip(PlayClip, null, currentObject.volume, AudioManager.Instance.mixerInterfaceSFX, 5, true, false, true);
                } else {
                    audioSource.mute = false;
                }
            } else {
                var asd = AudioManager.Instance.PlayClip(currentObject.audio, null, currentObject.volume, AudioManager.Instance.mixerInterfaceSFX, 5, true, false, true);
                if (currentObject.type == OverlayType.Movie) {
                    audioSource.mute = true;
                }
            }
        } else if (currentObject.type == OverlayType.Movie) {
            audioSource.mute = true;
        }
    }
    
    private void SpawnCallback()
    {
        // Adds a new OverlayCallback component for each object shown with a callback, calling
        // Setup before OnStart. Movies pass their duration field, not the movie's length.
        if (currentObject.overlayCallback != OverlayCallbackDrawer.None) {
            OverlayCallback oc = gameObject.AddComponent<OverlayCallback>();
            oc.Setup(currentObject.duration);
            oc.OnStart();
        }
    }
    
    private void CreateDummyObject()
    {
        currentObject = new OverlayObject();
        // The long duration keeps UpdateTimer from advancing for that many seconds. The 1x1
        // texture and the first material keep texture and material reads non-null, and that
        // material starts at alpha 0.
        currentObject.duration = 9999f;
        currentObject.texture = new Texture2D(1, 1);
        currentObject.material = defaultMaterials[0];
    }
    
    private void ClearDisplay()
    {
        // Runs before every object. Setting alpha 0 on the movie material hides the movie at once.
        // The outgoing texture is nulled, so if the same image OverlayObject is passed to Load
        // again after being shown, DisplayImage skips it.
        ClearText();
        textDisplay.text = "";
        currentObject.texture = null;
        movieDisplay.play = false;
        fadeColor.a = 0f;
        movieDisplay.material.SetColor("_MainColor", fadeColor);
        GetComponent<AudioSource>().Stop();
    }

    private void ClearText()
    {
        for (int i = 0; i < childTextGameObjects.Count; i++)
        {
            GUIText go = childTextGameObjects[i];
            Destroy(go.gameObject);
        }

        childTextGameObjects.Clear();

        // Resets the parent to the viewport centre, because StretchText shifts it vertically for
        // centring.
        transform.localPosition = new Vector3(0.5f,0.5f);
    }

    private void LoadFonts()
    {
		// The array is sized from the number of enum names. A font that fails to load, or is not a
		// Font, leaves a null entry.
		fonts = new Font[Enum.GetNames(typeof(TextOverlayFonts)).Length];
		fonts[(int)TextOverlayFonts.RobotoBlack] = Resources.Load("Fonts/Roboto-Black") as Font;
		fonts[(int)TextOverlayFonts.RobotoBold] = Resources.Load("Fonts/Roboto-Bold") as Font;
		fonts[(int)TextOverlayFonts.RobotoLight] = Resources.Load("Fonts/Roboto-Light") as Font;
		fonts[(int)TextOverlayFonts.RobotoMedium] = Resources.Load("Fonts/Roboto-Medium") as Font;
		fonts[(int)TextOverlayFonts.RobotoRegular] = Resources.Load("Fonts/Roboto-Regular") as Font;
		fonts[(int)TextOverlayFonts.RobotoThin] = Resources.Load("Fonts/Roboto-Thin") as Font;
    }
    
    private void CreateDefaultMaterials()
    {
        defaultMaterials = new List<Material>();
        defaultMaterials.Add(new Material(Shader.Find("SUPERHOT/Overlay/Transparent")));
        defaultMaterials.Add(new Material(Shader.Find("SUPERHOT/Overlay/Transparent")));
        defaultMaterials.Add(new Material(Shader.Find("SUPERHOT/Overlay/Additive")));
        defaultMaterials.Add(new Material(Shader.Find("SUPERHOT/Overlay/Multiply")));
        defaultMaterials.Add(new Material(Shader.Find("SUPERHOT/Overlay/Blur")));
        defaultMaterials.Add(new Material(Shader.Find("SUPERHOT/Overlay/Bloom")));
        for (int i = 0; i < defaultMaterials.Count; i++) {
            Material m = defaultMaterials[i];
            // Every material starts white with alpha 0, so nothing shows until UpdateFade raises
            // the alpha.
            m.SetColor("_MainColor", new Color(1f, 1f, 1f, 0f));
        }
    }

	public void StretchText()
    {
		// Each ';' starts a new line. Each line is first sized to fill the whole box alone; then
		// the lines are stacked, shrunk together to fit, and the group is centred.
		var splitText = currentObject.text.Split(';');
		float textWidthRatio = 0.9f;

		float textHeightRatio = 0;
		// A single line may use 0.9*1.5 = 1.35 of the screen height; several lines share 0.9*1.4 =
		// 1.26.
		if (splitText.Length == 1)
			textHeightRatio = textWidthRatio * 1.5f;
		else
			textHeightRatio = textWidthRatio * 1.4f;

		for (int i = 0; i < splitText.Length; i++)
        {
			var textLine = splitText[i];

			var fontIndex = -1;
			// This overwrites currentObject.text, so after the loop it holds only the last line,
			// without its prefix.
			currentObject.text = textLine;

			float scale = 1f;

			if (textLine.Length > 0)
			{
				// A leading backslash forces RobotoThin, '/' forces RobotoBold and '#' doubles the
				// box. Each prefix character is stripped from the displayed text.
				if (textLine[0] == '\\')
				{
					currentObject.text = textLine.Substring(1);
					fontIndex = (int)TextOverlayFonts.RobotoThin;
				}
				else if (textLine[0] == '/')
				{
					currentObject.text = textLine.Substring(1);
					fontIndex = (int)TextOverlayFonts.RobotoBold;
				}
				else if (textLine[0] == '#')
				{
					currentObject.text = textLine.Substring(1);
					scale = 2f;
				}
			}



			childTextGameObjects.Add(AddTextObject(currentObject, (int)(Screen.width * textWidthRatio * scale), (int)(Screen.height * textHeightRatio * scale), fontIndex));
        }

		// Each line drops by 0.35 of the previous and current line heights, in screen fractions.
		// Example: two 200 px lines on a 1000 px screen put the second line at -0.35*(0.2+0.2) =
		// -0.14.
		float lineEnterScreenRatio = 0.35f;
		float totalOffset = 0;
		float totalHeight = 0;
		float maxTextWidth = 0;
		for (int i = 0; i < childTextGameObjects.Count; i++)
        {
			var rect = childTextGameObjects[i].GetScreenRect();
			totalHeight += rect.height;
			if (rect.width > maxTextWidth)
				maxTextWidth = rect.width;

			if (i != 0)
            {
				totalOffset -= (childTextGameObjects[i - 1].GetScreenRect().height/Screen.height)*lineEnterScreenRatio;
				totalOffset -= (rect.height / Screen.height) * lineEnterScreenRatio;
            }

			childTextGameObjects[i].transform.localPosition = new Vector3( childTextGameObjects[i].transform.localPosition.x, totalOffset, childTextGameObjects[i].transform.localPosition.z);
        }

		float horizontalCorrection = ((float)Screen.width * textWidthRatio) / maxTextWidth;
		float verticalCorretion = ((float)Screen.height * textHeightRatio) / totalHeight;

		var scale2 = Mathf.Min(verticalCorretion, horizontalCorrection);

		// A zero width or height, for example from empty lines, makes the ratio infinite or NaN,
		// so scaling is skipped.
		if (!float.IsNaN(scale2) && !float.IsInfinity(scale2))
		{
			ScaleTextGameObjects(childTextGameObjects, scale2);

			totalHeight *= scale2;
		}

		float centeringOffset = 0f;
		// Element 0 always exists, because Split returns at least one string. The offset is added
		// to the parent position that ClearText reset to 0.5.
		centeringOffset = (-childTextGameObjects[0].GetComponent<GUIText>().GetScreenRect().height / Screen.height)*lineEnterScreenRatio;
		centeringOffset += (totalHeight/Screen.height)*lineEnterScreenRatio;


        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + centeringOffset + 0.02f, transform.localPosition.z);
    }

	/// <summary>
	/// Positions and font sizes are scaled together, so the spacing keeps its proportion. Font
	/// sizes are truncated to int.
	/// </summary>
	protected void ScaleTextGameObjects(List<GUIText> g, float scale)
    {
		for (int i = 0; i < g.Count; i++)
        {
			g[i].transform.localPosition = new Vector3(g[i].transform.localPosition.x, g[i].transform.localPosition.y * scale, g[i].transform.localPosition.z);
			g[i].fontSize = (int)(g[i].GetComponent<GUIText>().fontSize * scale);
        }
    }

	/// <summary>
	/// Creates a centred GUIText child on the Text layer, using TextManager.fonts and upper-cased
	/// text. An estimated size is then corrected from the measured screen rect.
	/// </summary>
	protected GUIText AddTextObject(OverlayObject obj, int availableWidth, int availableHeight, int forceFont = -1)
    {
        GameObject go = new GameObject();
        go.transform.parent = transform;
        go.name = "Text";
        go.AddComponent<GUIText>().alignment = TextAlignment.Center;
		go.GetComponent<GUIText>().anchor = TextAnchor.MiddleCenter;
		go.layer = LayerMask.NameToLayer("Text");
		go.AddComponent<MeshRenderer>().material = TextManager.fonts[(int)obj.font].material;
		go.transform.localPosition = new Vector3(0,0,0);

		var ngui = go.GetComponent<GUIText>();
        ngui.color = obj.color;
		ngui.text = obj.text;
		
		var font = TextManager.fonts[(int)obj.font];
		if(forceFont != -1)
        {
			font = TextManager.fonts[forceFont];
        }

		ngui.text = obj.text.ToUpper();
		ngui.font = font;
		ngui.GetComponent<Renderer>().material = font.material;
		// The estimate uses obj.font even when forceFont picks another font.
		ngui.fontSize = GetFittingFontSize(ngui.text, obj.font, availableWidth, availableHeight);

		if (!string.IsNullOrEmpty(ngui.text))
        {
			// The axis that overflows more sets the size. Example: with the rect at 2000/1728 in
			// width and 300/1360 in height, width wins and the font scales by 1728/2000.
			if(ngui.GetScreenRect().width/ availableWidth > ngui.GetScreenRect().height/ availableHeight)
            {
				ngui.fontSize = (int)( ngui.fontSize * availableWidth / ngui.GetScreenRect().width);
            }
            else
            {
				ngui.fontSize = (int)(ngui.fontSize * availableHeight / ngui.GetScreenRect().height);
            }
        }

		return ngui;
    }

	/// <summary>
	/// Both branches return availableWidth*1.3 divided by the character count. Example: 1728 and
	/// "HELLO" give (int)(2246.4/5) = 449.
	/// </summary>
	protected int GetFittingFontSize(string text, TextOverlayFonts font, int availableWidth, int availableHeight)
    {
		if (font == TextOverlayFonts.RobotoBold)
			return (int)(availableWidth * 1.3f / text.Length  );
		else
			return (int)(availableWidth * 1.3f / text.Length);
    }

    private void SetColorInChildTextGameObjects(Color color)
    {
		// Stretch-mode text is faded by tinting each line's GUIText.
		for (int i = 0; i < childTextGameObjects.Count; i++)
        {
			GUIText go = childTextGameObjects[i];
			go.color = color;
        }
    }
}
