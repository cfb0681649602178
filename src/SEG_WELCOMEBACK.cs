/*
 * Segway that adds one phrase in Init, and whose Next override, guarded by the nexted flag, clears
 * the subtitle, unlocks the next level and loads the menu scene once.
 */
using NodeCanvas;
using SUPERHOT;

public class SEG_WELCOMEBACK : SegwayBase
{
    protected override void Init()
    {
        AddPhrase("WE ASKED YOU|TO LEAVE");
    }

    protected override void Next()
    {
        if (nexted)
        {
            return;
        }
        nexted = true;
        TextManager.THIS.ShowSubtitle(string.Empty);
        LevelSetup.UnlockNextLevel();
        LevelSetup.LoadLevel("MenuNC");
    }
}
