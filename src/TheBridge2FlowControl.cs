/*
 * On Start: Init, wait for level load, standard fade-in, then endless mode.
 */
using SUPERHOT;

public class TheBridge2FlowControl : LevelTimeline
{
    private void Start()
    {
        Init();
        WaitForLevelLoad();
        StandardFadeIn();
        InitEndless();
    }
}
