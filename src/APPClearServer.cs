using System;
using UnityEngine;

public class APPClearServer : SHGUIanimationtimeline
{
    private SHGUItext cypherBrainView;
    private SHGUIview memoryFrame;
    private SHGUIframe memoryFrameItself;
    private SHGUIrect memoryFrameGlow;

    private int cypherBrainViewSideX = 27;
    private int cypherBrainViewSideY = 9;

    private float pauseAfterPhaseLength = 0.2f;

    /// <summary>
    /// Builds the phase timeline for one step of a multi-step clear. Step phase of phaseCount
    /// covers the slice of the block text from phase/phaseCount to (phase+1)/phaseCount.
    /// </summary>
    public APPClearServer(int phase, int phaseCount)
    {
        dontDrawViewsBelow = false;
        cypherBrainView = SHGUI.current.GetCenteredAsciiArt("CypherBrain01", 32, 12);
        cypherBrainView.x = cypherBrainViewSideX;
        cypherBrainView.y = cypherBrainViewSideY;

        memoryFrame = new SHGUIview();
        memoryFrameGlow = new SHGUIrect(-2, -2, 13, 6, 'z', ' ', 0);
        memoryFrameGlow.hidden = true;
        memoryFrame.AddSubView(memoryFrameGlow);
        memoryFrameItself = new SHGUIframe(-1, -1, 12, 5, 'z');
        memoryFrame.AddSubView(memoryFrameItself);


        // The first phase reveals this step's slice of the block text over 0.5 seconds. Its
        // progress is clamped to 0..1, so the reveal never runs past the end of the slice.
        NewPhase()
            .OnStart(() =>
            {
                AddSubView(memoryFrame);
                AddSubView(cypherBrainView);
                // The memory frame takes the brain view's position, so its glow and frame, offset
                // by -2 and -1, wrap that corner.
                memoryFrame.x = cypherBrainView.x;
                memoryFrame.y = cypherBrainView.y;
            })
            .OnUpdate(() =>
            {
            })
            .OnRedraw(() =>
            {
                HideServerContent(Mathf.Clamp01(GetProgress() * 1f), phase, phaseCount);
            })
            .EndAfter(0.5f);

        // Holds the slice fully drawn for pauseAfterPhaseLength before the next phase starts.
        NewPhase()
            .OnRedraw(() =>
            {
                HideServerContent(1f, phase, phaseCount);
            })
            .EndAfter(pauseAfterPhaseLength);

        // Only the final step (phase at or beyond phaseCount-1) removes the brain art and lingers
        // for 2.5 seconds.
        if (phase >= phaseCount - 1)
        {
            NewPhase()
                .OnStart(() =>
                {
                    RemoveView(cypherBrainView);
                })
                .OnUpdate(() =>
                {
                })
                .OnRedraw(() =>
                {
                    HideServerContent(1f, phase, phaseCount);
                })
                .EndAfter(2.5f);
        }
        // The last phase calls Kill at its start but keeps redrawing the full slice. With
        // float.MaxValue it never ends on its own.
        NewPhase()
            .OnStart(() =>
            {
                Kill();
            })
            .OnRedraw(() =>
            {
                HideServerContent(1f, phase, phaseCount);
            })
            .EndAfter(float.MaxValue); ;
    }

    public static float ClearServerPhaseFadeInSpeed = 1.3f;
    public static float ClearServerPhaseFadeOutSpeed = 0.75f;


    static Action onPhaseFinished = null;
    static Action onLoadingFinished = null;
    /// <summary>
    /// Reveals content character by character, up to progress times its length. Characters within
    /// progressEdgeLength of the reveal edge are swapped half the time for a white glitch
    /// character. Spaces are never drawn, so whatever lies underneath shows through.
    /// </summary>
    void DrawTextProgress(string content, int X, int Y, char color, float progress, int progressEdgeLength = 6)
    {
        int progressLengthTotal = (int)(Mathf.Clamp01(progress) * content.Length);
        bool doNotDisplayAfterProgress = true;
        // When progress is past 1, the edge glitch is turned off, so finished text draws steady.
        if (progress > 1f)
        {
            doNotDisplayAfterProgress = false;
        }
        int curDispX = 0;
        int curDispY = 0;
        for (int i = 0; i < progressLengthTotal; i++)
        {
            // A newline resets the column and moves down a row without drawing, but it still
            // counts toward the reveal index.
            if (content[i] == '\n')
            {
                curDispX = 0;
                curDispY++;
                continue;
            }
            char curChar = content[i];
            char curColor = color;
            if (Mathf.Abs(i - progressLengthTotal) < progressEdgeLength
                && doNotDisplayAfterProgress
                && curChar != ' '
                )
            {
                if (UnityEngine.Random.value < 0.50f)
                {
                    curChar = StringScrambler.GetGlitchChar();
                    curColor = 'w';
                }
            }
            if (curChar != ' ')
            {
                SHGUI.current.SetPixelFront
                    (
                    curChar
                    , X + curDispX
                    , Y + curDispY
                    , curColor
                    );
            }
            curDispX++;
        }
    }
    void HideServerContent(float prog, int subPhase, int subPhasesCount)
    {
        // The drawn fraction is (subPhase + prog) / subPhasesCount. For example, subPhase 1 of 4
        // at prog 0.5 gives 0.25 + 0.25 × 0.5 = 0.375 of the text.
        float appProgress = (1f * subPhase / (float)subPhasesCount);
        float appProgressDelta = 1f / subPhasesCount;
        DrawTextProgress("███████████" + "\r\n"
            + "███████████" + "\r\n"
            + "███████████" + "\r\n"
            + "███████████" + "\r\n"
            + "████████████"
            , cypherBrainView.x
            , cypherBrainView.y
            , '0'
            , appProgress + appProgressDelta * prog
            , 2
            );
    }

    public override void Redraw(int offx, int offy)
    {
        // The base redraw runs first, so RedrawPhaseTimeline's drawing comes after the subviews
        // are drawn.
        base.Redraw(offx, offy);
        RedrawPhaseTimeline();
        if (fade < 0.99f)
            return;
    }
}
