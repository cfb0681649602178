/*
 * Plays a movie from Resources and draws it each frame as two-character shaded text inside an app
 * frame. Its audio plays through a separate AudioSource that fades in when the view is entered.
 * The constructor points the MovieCameraASCII camera's blit at the movie. Redraw then reads the
 * shared render texture into one of two small textures, switching each frame, and samples the
 * other one. Keys or mouse movement briefly show a progress bar driven by elapsed unscaled time;
 * escape, enter or a click pops the view.
 */
using System;
using UnityEngine;


public class APPvideo : SHGUIappbase
{
    SHGUItext text;

    string asciiChars = "▒░";
    int width = 78;
    int height = 22;

    MovieTexture movie;
    RenderTexture movieRT;

    public float movieVolume = 1f;
    public float Contrast = 0.35f;

    AudioSource audio;
    GameObject audioGameObject;

    public SHGUIprogressbar progressBar;

    float progressBarFade = 1f;

    Camera movieCamera;

    Texture2D texReadEven;
    Texture2D texReadOdd;

    int frameCounter = 0;

    public bool drawVideo = true;

    public bool FinishedPlaying = false;

    public bool allowInteraction = true;

    public float volumeFadeinTime = 0f;

    public APPvideo(string videoname,bool loop=true,float volume=1f,float fadeinTime=0f)
        :base("video-player")
    {

        text = AddSubView(new SHGUItext(string.Empty, 1, 1)) as SHGUItext;

        movie = (MovieTexture)Resources.Load("Movies/"+videoname, typeof(MovieTexture));
        movieRT = (RenderTexture)Resources.Load("Movies/MovieRT", typeof(RenderTexture));
        movie.loop = loop;
        // Each read is 156x45 pixels, and Redraw samples every second pixel of it.
        texReadEven = new Texture2D(156, 45);
        texReadOdd = new Texture2D(156, 45);

        audio = SHGUI.current.gameObject.AddComponent<AudioSource>();


        GameObject camLock = GameObject.Find("MovieCameraASCII");
        camLock.GetComponent<BlitRenderTexture>().SrcTexture = movie;
        movieCamera = camLock.GetComponent<Camera>();

        audio.clip = movie.audioClip;
        movieVolume = volume;
        volumeFadeinTime = fadeinTime;

        // Starts silent; OnEnter fades it up to movieVolume over volumeFadeinTime.
        audio.volume = 0f;
        audio.outputAudioMixerGroup = AudioManager.Instance.mixerMaster;

        audio.Play();
        movie.Play();



        movieCamera.enabled = true;

        int padd = 10;
        // Leaves 10 columns of padding on each side, at row 17.
        progressBar = AddSubView(new SHGUIprogressbar(padd, 17, SHGUI.current.resolutionX - padd * 2, string.Empty, string.Empty)) as SHGUIprogressbar;
    }

    public override void OnEnter()
    {
        audio.Play();
        movie.Play();

        AudioManager.Instance.FadeInAudio(audio.gameObject,volumeFadeinTime,movieVolume);
    }

    /// <summary>
    /// Returns early while fadingOut is set; otherwise it stops the audio and the movie and
    /// destroys the AudioSource component before the base Kill.
    /// </summary>
    public override void Kill()
    {
        if (fadingOut)
            return;

        audio.Stop();
        movie.Stop();
        UnityEngine.Object.Destroy(audio);
        base.Kill();
    }


    public override void ReactToInputKeyboard(SHGUIinput key)
    {
        if (fadingOut)
            return;

        if (!allowInteraction)
            return;

        // Left and right only reveal the progress bar; no seeking happens here.
        if (key == SHGUIinput.left)
        {

            ShowProgressBar();
        }

        if (key == SHGUIinput.right)
        {
            ShowProgressBar();
        }

        if (key == SHGUIinput.esc)
        {
            SHGUI.current.PopView();
        }

        if (key == SHGUIinput.enter)
        {
            SHGUI.current.PopView();
        }
    }

    void ShowProgressBar()
    {
        progressBarFade = 0f;
    }

    int lastCursorX, lastCursorY;
    public override void ReactToInputMouse(int x, int y, bool clicked, SHGUIinput scroll)
    {
        if (fadingOut)
            return;

        if (!allowInteraction)
            return;

        // Any cursor move or click reveals the bar. The last position is stored so that a mouse
        // held still does not keep the bar showing.
        if (x != lastCursorX || y != lastCursorY || clicked)
        {
            ShowProgressBar();
        }
        lastCursorX = x;
        lastCursorY = y;
        if (clicked)
        {
            SHGUI.current.PopView();
        }
    }

    float videoTime = 0f;

    public override void Update()
    {
        // Counted in unscaled time, so progress does not depend on the time scale; 30 s into a 120
        // s movie gives 0.25.
        videoTime += Time.unscaledDeltaTime;
        progressBar.currentProgress = (videoTime) / movie.duration;
        base.Update();
    }

    public override void Redraw(int offx, int offy)
    {
        base.Redraw(offx, offy);

        if (drawVideo)
        {
            RenderTexture.active = movieRT;

            frameCounter++;

            // Even frames read into texReadEven but draw texReadOdd, and odd frames do the
            // reverse, so each frame draws the pixels read on the frame before.
            if (frameCounter % 2 == 0)
            {
                texReadEven.ReadPixels(new Rect(0, 0, 156, 45), 0, 0);
                texReadEven.Apply();
            }
            else
            {
                texReadOdd.ReadPixels(new Rect(0, 0, 156, 45), 0, 0);
                texReadOdd.Apply();
            }

            // y runs from 22 down to 1 and maps to screen row height - y + 1, so texture row 44
            // lands on screen row 1 and texture row 2 on row 22, which flips the bottom-up
            // texture. x samples texture columns 0 to 154 and is drawn shifted 7 columns left.
            for (int y = height; y > 0; y--)
            {
                for (int x = 0; x < width; x++)
                {
                    Texture2D readTexture=null;
                    if (frameCounter % 2 == 0)
                    {
                        readTexture = texReadOdd;
                    }
                    else
                    {
                        readTexture = texReadEven;
                    }
                    Color pixelRGB = readTexture.GetPixel(x * 2, y * 2);

                    pixelRGB = AverageAndContrast(pixelRGB);

                    // Strongly red pixels, with red above 2.5 times both green and blue and above
                    // 0.25, get colour r and a hi-fi red of three times their brightness.
                    bool isRed = pixelRGB.r > pixelRGB.g * 2.5f && pixelRGB.r > pixelRGB.b * 2.5f && pixelRGB.r > 0.25f;

                    // Here a is the contrast-stretched brightness. With Contrast 0.35, a grey of
                    // 0.8 becomes 0.905, giving (int)(14 - 12.67) = 1. Only values of a above
                    // 13/14 give index 0, and the clamp keeps the index within the two characters.
                    int realaschiindex = (int)(14 - (pixelRGB.a * 14));
                    realaschiindex = Mathf.Clamp(realaschiindex, 0, asciiChars.Length - 1);
                    char finalChar = asciiChars[realaschiindex];

                    char color = realaschiindex > 6 ? 'z' : 'w';
                    color = isRed ? 'r' : color;

                    SHGUI.current.SetPixelFront(finalChar, x + 1 - 8, height - y + 1, color);
                    if (isRed)
                    {
                        SHGUI.current.SetHiFiColorFront(new Color(3 * pixelRGB.a, 0, 0, 1), x + 1 - 8, height - y + 1);
                    }
                    else
                    {
                        SHGUI.current.SetHiFiColorFront(new Color(pixelRGB.a, pixelRGB.a, pixelRGB.a, 1), x + 1 - 8, height - y + 1);
                    }
                }
            }
            RenderTexture.active = null;
        }

        progressBar.Redraw(x+offx,y+offy);
        // ShowProgressBar resets this to 0, and each redraw lowers it by five times the unscaled
        // frame time before passing it to PunchIn.
        progressBarFade -= Time.unscaledDeltaTime*5f;
        progressBar.PunchIn(progressBarFade);

        // The frame is drawn last, over the video and the progress bar.
        APPFRAME.Redraw(offx, offy);
    }

    /// <summary>
    /// Stores the mean of r, g and b in alpha, then stretches all four channels around 0.5 by 1 +
    /// Contrast; results can fall outside the 0 to 1 range.
    /// </summary>
    private Color AverageAndContrast(Color c)
    {
        Color c2 = c;
        c2.a = (c.r + c.g + c.b) / 3f;
        c2.r = c.r;
        c2.g = c.g;
        c2.b = c.b;
        c2.r = (c2.r - 0.5f) * (Contrast + 1f) + 0.5f;
        c2.g = (c2.g - 0.5f) * (Contrast + 1f) + 0.5f;
        c2.b = (c2.b - 0.5f) * (Contrast + 1f) + 0.5f;
        c2.a = (c2.a - 0.5f) * (Contrast + 1f) + 0.5f;
        return c2;
    }



}
