/*
 * On Start: Init, load wait and fade-in, one intro text segway repeating a two-word sequence, then
 * Wait(1000f).
 */
using SUPERHOT;
using UnityEngine;

public class Trailer_scene_text_punchFlowControl : LevelTimeline
{
    private void Start()
    {
        Init();
        WaitForLevelLoad();
        StandardFadeIn();
        IntroTextSegway("DD>SUPER|DD>HOT|DD>SUPER|DD>HOT|DD>SUPER|DD>HOT|DD>SUPER|DD>HOT|DD>SUPER|DD>HOT|DD>SUPER|DD>HOT|DD>SUPER|DD>HOT|");
        Wait(1000f);
    }
}
