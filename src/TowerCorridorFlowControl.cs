/*
 * After load and fade-in, waits for the player to enter EndTrigger, runs a fade to black, fades
 * the "R_Mus" audio object over 2 seconds, then loads the next level after 2 realtime seconds.
 */
using SUPERHOT;
using UnityEngine;

public class TowerCorridorFlowControl : LevelTimeline
{
    public GameObject EndTrigger;

    private void Start()
    {
        Init();
        WaitForLevelLoad();
        StandardFadeIn();
        WaitUntilPlayerEntersTrigger(EndTrigger);
        Interpolator("FadeToBlack");
        ExecuteFunction(delegate
        {
            AudioManager.Instance.FindObjectAndFade("R_Mus", 2f, 0f, true, true);
        });
        WaitRealtime(2f);
        ImplementedAction(() => flow.LoadNextLevel());
    }
}
