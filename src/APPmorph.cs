/*
 * Plays a transition in which every visible character on the screen flies to a new spot and
 * settles into a block-shaded picture. The picture comes from the colour string of one recorded
 * tunnel. The constructor reads the current screen into particles first, because SetupMorph then
 * gives each of those particles a goal. Update advances the particles until every one reports
 * finished. It then redraws once, fires OnMorphFinished, fades out the looping sound and plays the
 * closing clip.
 */
using UnityEngine;
using Utilities.CameraEffects;
using System.Linq;
using System;
using System.Collections.Generic;

public class APPmorph : SHGUIview
{
    public char[] display;
    public char[] color;

    public List<SHGUImorphparticle> particles;
    private bool[] usedInitialValues;
    private string colorInitialValues = string.Empty;
    private List<GoalPosition> goalPositions = new List<GoalPosition>();

    private AudioSource morphSound;
    public System.Action OnMorphFinished;
    private bool cleanedUpAfterFinish;

    public APPmorph()
    {
        particles = new List<SHGUImorphparticle>();
        // The full-screen rect is added before any particle is drawn, so Redraw paints it
        // underneath them and covers the old screen.
        SHGUIrect background = new SHGUIrect(0, 0, SHGUI.current.resolutionX, SHGUI.current.resolutionY);
        background.PunchIn();
        this.AddSubView(background);
        // The index is the tunnel list length times TunnelsLongStart, truncated by the cast. For
        // example, 40 recordings and 0.5 select recording 20.
        colorInitialValues = TunnelsManager.RecordedTunnelsSlow[(int)(TunnelsManager.RecordedTunnelsSlow.Count * TunnelsManager.Instance.TunnelsLongStart)].color;
        usedInitialValues = new bool[colorInitialValues.Length];
        CreateParticlesFromCurrentView();
        allowCursorDraw = false;
        // This must follow CreateParticlesFromCurrentView, because it only assigns goals to
        // particles that already exist.
        SetupMorph();
        CameraEffectsManager.Instance["RedTextPunch"].Play();
        AudioManager.Instance.PlayClip(AudioManager.AudioClips["MorphStart"], volume: 1f, channel: AudioManager.Instance.mixerInterfaceSFX);
        // The handle is kept so Update can attach a fade-out to this clip's GameObject when the
        // morph ends.
        morphSound = AudioManager.Instance.PlayClip(AudioManager.AudioClips["Morph"], volume: 0.5f, channel: AudioManager.Instance.mixerInterfaceSFX);
    }

    public void CreateParticlesFromCurrentView()
    {
        // The screen is scanned column by column, and only non-space characters become particles,
        // so blank cells take no part.
        for (int i = 0; i < SHGUI.current.resolutionX; i++)
        {
            for (int j = 0; j < SHGUI.current.resolutionY; j++)
            {
                char pixelFront = SHGUI.current.GetPixelFront(i, j);
                char colorFront = SHGUI.current.GetColorFront(i, j);

                if (pixelFront != ' ')
                {
                    SHGUImorphparticle p = new SHGUImorphparticle(pixelFront, i, j, colorFront);
                    p.elapsedTime = UnityEngine.Random.value * -2.0f;
                    particles.Add(p);
                }
            }
        }
        // Sorting by a fresh Guid per element shuffles the particles into a random order.
        particles = particles.OrderBy(a => { return System.Guid.NewGuid(); }).ToList();
        for (int i = 0; i < particles.Count; i++)
        {
            // The negative start times grow with the square root of the shuffled index: index 0
            // gets 0, index 4 gets -0.3, index 100 gets -1.5. Early entries therefore thin out
            // quickly while later ones bunch together.
            particles[i].elapsedTime = - Mathf.Sqrt(i) * 0.15f;
        }
    }

    public void SetupMorph()
    {
        int x = 0;
        int y = 0;
        // The colour string is read row-major with rows resolutionX wide. With a width of 80,
        // index 85 maps to (5, 1).
        for (int i = 0; i < colorInitialValues.Length; i++)
        {
            // Cells marked '0' or '1' produce no goal. Every other character becomes a '▓' target
            // in that colour.
            if (colorInitialValues[i] != '0' && colorInitialValues[i] != '1')
            {
                GoalPosition p = new GoalPosition();
                p.postion = new Vector2(x, y);
                p.alreadyUsed = false;
                p.targetChar = '▓';
                p.targetColor = colorInitialValues[i];
                goalPositions.Add(p);
            }

            x++;
            if (x >= SHGUI.current.resolutionX)
            {
                y++;
                x = 0;
            }
        }
        for (int i = 0; i < particles.Count; i++)
        {
            var p = particles[i];
            // The nearest goal's character and colour are written straight into the particle
            // through the out parameters. Its position is passed to SetGoal.
            var goalpos = FindClosestStartingPosition(p.x, p.y, colorInitialValues, out p.targetChar, out p.finalColor);
            p.SetGoal((int)goalpos.x, (int)goalpos.y);
        }
    }

    private Vector2 FindClosestStartingPosition(int aX, int aY, string positionsString, out char targetChar, out char targetColor)
    {
        Vector2 ret = Vector2.zero;
        targetChar = ' ';
        targetColor = 'w';
        float distance = float.MaxValue;
        int closestIndex = -1;
        // Once every goal is taken, the filter below lets all goals count again, so extra
        // particles share the nearest used cells. If there are no goals at all, the result is
        // (0,0) with ' ' and 'w'.
        bool hasAvailable = goalPositions.Any(p => !p.alreadyUsed);
        for (int i = 0; i < goalPositions.Count; i++)
        {
            if (!goalPositions[i].alreadyUsed || !hasAvailable)
            {
                float currDistance = Vector2.Distance(new Vector2(aX, aY), goalPositions[i].postion);
                // The strict comparison sends ties to the goal with the lower index.
                if (currDistance < distance)
                {
                    distance = currDistance;
                    ret = goalPositions[i].postion;
                    targetChar = goalPositions[i].targetChar;
                    targetColor = goalPositions[i].targetColor;
                    closestIndex = i;
                }
            }
        }
        if (closestIndex != -1)
        {
            // Setting the flag through the list indexer changes the stored entry, which only
            // compiles if GoalPosition is a reference type.
            goalPositions[closestIndex].alreadyUsed = true;
        }
        return ret;
    }

    private SHGUImorphparticle FindClosestUnusedParticle(int x, int y)
    {
        float minDist = Mathf.Infinity;
        SHGUImorphparticle ret = null;
        foreach (var p in particles)
        {
            if (p.IsAlreadyAssigned) continue;
            float dist = Vector2.Distance(new Vector2(p.x, p.y), new Vector2(x, y));
            if (dist < minDist)
            {
                ret = p;
                minDist = dist;
            }
        }
        
        if (ret == null)
        {
            ret = new SHGUImorphparticle(StringScrambler.GetGlitchChar(), 0, 0, 'w');
        }
        return ret;
    }

    public override void Update()
    {
        base.Update();

        bool allFinished = true;
        for (int i = 0; i < particles.Count; i++)
        {
            particles[i].Update();
            if (!particles[i].finished)
                allFinished = false;
        }

        // The flag makes the finish block run only once. An empty particle list counts as finished
        // on the first Update.
        if (allFinished && !cleanedUpAfterFinish)
        {
            Redraw(0, 0);
            SHGUI.current.DontDrawCounter = 11;
            cleanedUpAfterFinish = true;
            CameraEffectsManager.Instance["RedTextPunch"].Play();

            if (OnMorphFinished != null)
            {
                OnMorphFinished();
            }
            // The sound is checked for null before AudioFadeOutAndDestroy is attached to its
            // GameObject.
            if (morphSound != null && morphSound.gameObject != null)
            {
                morphSound.gameObject.AddComponent<AudioFadeOutAndDestroy>();
            }
            AudioManager.Instance.PlayClip(AudioManager.AudioClips["MorphEnd"], volume: 1f, channel: AudioManager.Instance.mixerInterfaceSFX);
        }
    }

    public override void Redraw(int offx, int offy)
    {
        base.Redraw(offx, offy);
        for (int i = 0; i < particles.Count; i++)
        {
            particles[i].Redraw(offx, offy);
        }
    }
}
