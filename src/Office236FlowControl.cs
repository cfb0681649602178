/*
 * On Start: Init, wait for level load, standard fade-in, then endless mode.
 */
using SUPERHOT;

public class Office236FlowControl : LevelTimeline
{
    private void Start()
    {
        Init();
        WaitForLevelLoad();
        StandardFadeIn();
        InitEndless();
    }
}
