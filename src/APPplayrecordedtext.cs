/*
 * Plays back a recorded sequence of full-screen text frames as a greyscale overlay, choosing the
 * frame from a progress value that advances with unscaled time over Duration seconds. Frames come
 * either from lists held by TunnelsManager or from a resource holding a binary-serialized JSON
 * string. They live in a static list shared by every instance, so building one player replaces the
 * frames another plays. Redraw advances progress, lets CheckEndingAndLooping handle the end and
 * paint the screen, then computes the next frame index; Update only decays the white flash.
 * SetDirection reads the frame count, so frames must be loaded before it is called.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;


public class APPplayrecordedtext : SHGUIview
{
    public int currentFrame;

    private int updateFrameCounter;

    public bool finished;

    public bool loop;

    public bool StayOnLastFrame;

    public float CurrentProgress;

    public float Duration = 3f;

    //0-1
    public float InitialProgress;

    public float FinalProgress = 1f;
    private int direction = 1;//1-> up, -1 -> down

    public bool IgnoreWhite;

    /// <summary>
    /// Static, so it is shared by all instances; every constructor overwrites it.
    /// </summary>
    static List<TextFrame> recordedTexts = null;

    public AnimationCurve PositionCurve = null; 
    
    public float darknessFade = 1f;
    /// <summary>
    /// Eased toward darknessFade in Redraw. Brightness is divided by it, so a settled 0.5 doubles a
    /// cell's grey level before clamping.
    /// </summary>
    private float currentDarknessFade = 1f;

    /// <summary>
    /// Added as its clamped square to every cell's brightness and lowered by 0.5 per second in
    /// Update, so a value of 1 fades out over two seconds.
    /// </summary>
    public float whitenessFade = 0f;

    public APPplayrecordedtext(string savedText)
    {
        Setup(savedText);
        this.allowCursorDraw = false;
    }

    public APPplayrecordedtext(List<TextFrame> recordedFrames)
    {

        recordedTexts = recordedFrames;
        this.allowCursorDraw = false;
    }

    public APPplayrecordedtext()
    {
        Setup("savedTunnel");
        Init();
    }

    public List<TextFrame> GetRecordedFrames()
    {
        return recordedTexts;
    }

    /// <summary>
    /// Returns this for chaining. Reverse playback starts on the last frame, so recordedTexts must
    /// already be set or this throws.
    /// </summary>
    public APPplayrecordedtext SetDirection(bool directionIn)
    {
        if (directionIn)
        {
            this.direction = 1;
            InitialProgress = 0;
            FinalProgress = 1;
        }
        else
        {
            this.direction = -1;
            InitialProgress = 1;
            FinalProgress = 0;
        }

        if (!directionIn)
        {
            this.currentFrame = recordedTexts.Count-1;
        }
        return this;
    }

    /// <summary>
    /// The two tunnel names take lists already held by TunnelsManager. Any other name is loaded as
    /// a TextAsset whose bytes hold a BinaryFormatter object whose string form is a JSON list of
    /// TextFrame. A missing asset or bad data is logged with the name and the exception is
    /// rethrown.
    /// </summary>
    void Setup(string savedText)
    {

        this.overrideFadeOutSpeed = 0.1f;
        if (savedText == "TunnelsSlow")
        {
            recordedTexts = TunnelsManager.RecordedTunnelsSlow;
        }
        else if (savedText == "TunnelsServerV5")
        {
            recordedTexts = TunnelsManager.RecordedTunnelsPyramid;
        }
        else
        {
            try
            {
                TextAsset textAsset = Resources.Load(savedText) as TextAsset;
                Stream stream = new MemoryStream(textAsset.bytes);
                BinaryFormatter bFormatter = new BinaryFormatter();
                string savedRecording = bFormatter.Deserialize(stream).ToString();
                recordedTexts = Newtonsoft.Json.JsonConvert.DeserializeObject<List<TextFrame>>(savedRecording);
            }
            catch (System.Exception)
            {
                Debug.LogError("Failed to load RecordedText : " + savedText);
                throw;
            }
        }
    }

    void Init()
    {
    }

    public override void Redraw(int offx, int offy)
    {
        currentDarknessFade += (darknessFade - currentDarknessFade) * Time.unscaledDeltaTime *4f;
        // While fading out or being removed, progress and frame stay frozen and this class paints
        // nothing.
        if (!this.fadingOut && !this.remove)
        {
            CurrentProgress += Time.unscaledDeltaTime / Duration;
            if (TunnelsManager.Instance.OverrideProgress)
            {
                CurrentProgress = TunnelsManager.Instance.OverrideProgressVelue;
            }

            var modifierProgress = CurrentProgress;
            // An external progress override bypasses the curve, so the override value maps to
            // frames linearly.
            if (this.PositionCurve != null && !TunnelsManager.Instance.OverrideProgress)
            {
                modifierProgress = this.PositionCurve.Evaluate(CurrentProgress);
            }

            // Runs before the new index is computed, so the frame it paints is the one chosen on
            // the previous call or reset inside it.
            CheckEndingAndLooping();

            if (direction > 0)
            {
                // With 100 frames going forward from 0 to 1, progress 0.5 gives frame 50 and
                // progress 1 gives 100, which the clamp below turns into 99.
                this.currentFrame =(int) ((recordedTexts.Count*InitialProgress) + ( recordedTexts.Count * (FinalProgress - InitialProgress) * modifierProgress ));
            }
            else
            {
                // Going back from 1 to 0 with 100 frames, progress 0.25 gives 99 - 25 = 74.
                this.currentFrame = (int)(((recordedTexts.Count-1) * InitialProgress) - (recordedTexts.Count * Mathf.Abs(FinalProgress - InitialProgress) * modifierProgress));
            }

            this.currentFrame = Mathf.Clamp(currentFrame, 0, recordedTexts.Count - 1);
        }
       
        base.Redraw(offx, offy);
    }

    public override void Update()
    {
        base.Update();

        this.whitenessFade -= Time.unscaledDeltaTime * 0.5f;
    }

    /// <summary>
    /// Without an override, reaching progress 1 marks a non-looping player finished, while a
    /// looping one restarts at progress 0 on its first frame in playback order. StayOnLastFrame
    /// then overrides both and pins the end frame. Painting continues while unfinished or pinned.
    /// </summary>
    void CheckEndingAndLooping()
    {
        if (CurrentProgress >= 1f && !TunnelsManager.Instance.OverrideProgress)
        {
            if (!loop)
                finished = true;
            else
            {
                if (direction > 0)
                {
                    CurrentProgress = 0;
                    currentFrame = 0;
                }
                else
                {
                    currentFrame = recordedTexts.Count - 1;
                    CurrentProgress = 0;
                }
                
            }
            
            if (!StayOnLastFrame)
                return;

            if (direction > 0)
            {
                CurrentProgress = 1;
                currentFrame = recordedTexts.Count - 1;
            } else
            {
                CurrentProgress = 1;
                currentFrame = 0;
            }

        }

            if (!finished || StayOnLastFrame)
        {

            for (int i = 0; i < SHGUI.current.resolutionX; i++)
            {
                for (int j = 0; j < SHGUI.current.resolutionY; j++)
                {
                    {
                        // Colors are a row-major string with one char per cell, so each frame
                        // needs at least resolutionX times resolutionY entries. With IgnoreWhite,
                        // cells coded 'F' leave the front layer untouched.
                        if(!IgnoreWhite || recordedTexts[this.currentFrame].color[j * SHGUI.current.resolutionX + i] != 'F')
                        {
                            Color c = SHGUI.current.ColorStringToColor(recordedTexts[this.currentFrame].color[j * SHGUI.current.resolutionX + i]);

                            if (c.r > 0.05f)
                                SHGUI.current.SetPixelFront('▓', i, j, recordedTexts[this.currentFrame].color[j * SHGUI.current.resolutionX + i]);
                            else
                                SHGUI.current.SetPixelFront('▓', i, j, recordedTexts[this.currentFrame].color[j * SHGUI.current.resolutionX + i]);

                            // Only the red channel is kept and shown as grey. For example, red 0.4
                            // with darkness 0.5 and whiteness 0.5 gives 0.8 + 0.25, clamped to 1.
                            c.r *= 1 / this.currentDarknessFade;

                            float whitenessFadeModifier = Mathf.Clamp01(this.whitenessFade);

                            c.r += Mathf.Pow(whitenessFadeModifier, 2);
                            c.r = Mathf.Clamp01(c.r);

                            SHGUI.current.SetHiFiColorFront(new Color(c.r, c.r, c.r, 1), i, j);
                        }        
                    }
                    // The back layer is blanked for every cell, including those skipped by
                    // IgnoreWhite.
                    SHGUI.current.SetPixelBack(' ', i, j, '0');
                }
            }
        }
    }

}
