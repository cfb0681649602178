/*
 * Plays a god-mode sequence when the component starts. It makes the player immortal, turns the
 * SHGUI background on, clears on-screen text and queues a scroll console showing the "godscramble"
 * art followed by blank lines. After a delay it replaces all of that with the overlay word GOD.
 * End undoes the immortality and removes the component.
 */
using System;
using Assets.Scripts.Utilities;
using UnityEngine;

public class GodModePower : MonoBehaviour
{

    #region Members

    float counter;

    
    #endregion Members

    #region API

    // Use this for initialization
    void Start()
    {
        PlayerActions.CURRENT.Immortality = true;

        SHGUI.current.TurnBackgroundOn(true);
        TextManager.THIS.Clear();
        TextManager.ClearSubtitleQueue();

        APPscrollconsole _Clearup = new APPscrollconsole();

        // With centered false, only the second loop in AsciiArtLineByLine runs, so every art line
        // is queued without an x position.
        AsciiArtLineByLine(_Clearup, "godscramble", 0.0001f, 'w', false);

        for (int i = 0; i < 25; i++)
            _Clearup.AddTextToQueue(string.Empty, 0.001f, 'z');

        SHGUI.current.AddViewToQueue(_Clearup);

        // DelayedGodText runs after a 2.3 delay. The art scrolls on the background first, then the
        // background is turned off and the word is shown.
        DelayedInvokeMarshal.Instance.Enqueue(DelayedGodText, 2.3f);
    }

    protected void AsciiArtLineByLine(APPscrollconsole console, string artname, float lineDelay, char color, bool centered)
    {
        var lines = SHGUI.current.GetASCIIartByName(artname).Split('\n');

        // x centers only the first line. With resolutionX 80 and a 30-character first line, x is
        // 40 - 15 = 25, and every centered line gets that same x.
        var x = (SHGUI.current.resolutionX / 2) - (lines[0].Length / 2);

        // centered decides which loop takes every line. True sends them all through this loop with
        // x; false leaves this loop empty and the next one takes them all.
        for (var i = 0; i < (centered ? lines.Length : 0); i++)
            console.AddTextToQueue(lines[i], lineDelay, color, x);
        for (var i = (centered ? lines.Length : 0); i < lines.Length; i++)
            console.AddTextToQueue(lines[i], lineDelay, color);
    }

    void DelayedGodText()
    {
        TextManager.THIS.Clear();
        SHGUI.current.TurnBackgroundOff();
        TextManager.Display(new OverlayWord[] { new OverlayWord("GOD").SetDurationScale(2.0f).SetFont(TextOverlayFonts.RobotoBold).SetSizeScale(1.0f) });
    }

    void End()
    {
        PlayerActions.CURRENT.Immortality = false ;

        Destroy(this);
    }

    // Update is called once per frame
    void Update()
    {
    }

    #endregion API
}
