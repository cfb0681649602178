using NodeCanvas;
using SUPERHOT;
using UnityEngine;

/// <summary>
/// Dog tutorial ending sequence. The player is teleported to face the dog with teleport power off,
/// and a chat intro runs while the submaster audio fades in and player actions are blocked. Walk
/// and stand-still prompts are each gated on movement reactions and on the screen text clearing. A
/// looping disconnect sound then fades in, a final text shows, and the sound fades out before the
/// next level loads. Replay is switched off before the ending call.
/// </summary>
public class TheyAreYourTools_C_2FlowControlVariantDog1 : LevelTimeline
{
    public GameObject StandStillThrowables;

    public GameObject DogLookAt;

    public GameObject TeleportToDog;

    public GameObject TeleportPower;

    /// <summary>
    /// Assigned inside the PlayClip step and later read by the fade-out step, so that step must run
    /// first.
    /// </summary>
    private AudioSource disconnectLoop;

    private AudioFadeIn fadeofdisconnectLoop;

    private void Start()
    {
        Init();
        WaitForLevelLoad();
        Deactivate(TeleportPower);
        TeleportPlayer(TeleportToDog);
        MakePlayerLookAt(DogLookAt);
        ChatIntro("TheyAreYourTools_C_2FlowControlVariantDog1.01.THE_TUTORIAL".T(), false, 32, false, true, false);
        ExecuteFunction(delegate
        {
            this.flow.AudioFadeInSubmasterChannel(0.5f);
        });
        // Actions stay blocked through the intro until its text clears and 1.5 more seconds pass.
        BlockPlayerActions(true);
        ReactToPlayerMovement(6f);
        WaitUntilNoTextOnScreen();
        WaitRealtime(1.5f);
        BlockPlayerActions(false);
        DisplayText("TheyAreYourTools_C_2FlowControlVariantDog1.02.WALK".T(), 1f);
        ReactToPlayerNotMovement(6f);
        WaitUntilNoTextOnScreen();
        WaitRealtime(0.5f);
        DisplayText("TheyAreYourTools_C_2FlowControlVariantDog1.03.GOOD".T(), 0.4f);
        Interpolator("StaticPunch");
        WaitRealtime(0.5f);
        WaitUntilNoTextOnScreen();
        StayAWhileAndListen(8f, true);
        WaitRealtime(1f);
        DisplayText("TheyAreYourTools_C_2FlowControlVariantDog1.04.GOOD_DOG".T(), 1.5f);
        WaitRealtime(2f);
        ImplementedAction(() => flow.SuperHotSuperHotEndingClickThrough(3));
        ExecuteFunction(delegate
        {
            // The loop clip is played, then an AudioFadeIn on its object is set to reach 0.5
            // volume over a fadeinTime of 5.
            disconnectLoop = AudioManager.Instance.PlayClip(AudioManager.AudioClips["DisconnectLooping"], null, 0f, AudioManager.Instance.mixerInterfaceSFX, 128, true, true, false);
            disconnectLoop.gameObject.AddComponent<AudioFadeIn>();
            fadeofdisconnectLoop = disconnectLoop.gameObject.GetComponent<AudioFadeIn>();
            fadeofdisconnectLoop.desiredVolume = 0.5f;
            fadeofdisconnectLoop.fadeinTime = 5f;
        });
        WaitRealtime(3.5f);
        DisplayText("TheyAreYourTools_C_2FlowControlVariantDog1.05.YOU_ARE_NOT_IN_DDDDD_CONTROL".T(), 0.4f);
        WaitUntilNoTextOnScreen();
        ExecuteFunction(delegate
        {
            // Adds AudioFadeOutAndDestroy with a fadeoutTime of 1 to the loop's object, ending it
            // after the final text clears.
            disconnectLoop.gameObject.AddComponent<AudioFadeOutAndDestroy>().fadeoutTime = 1f;
        });
        WaitRealtime(0.5f);
        ImplementedAction(() => flow.LoadNextLevel());
        ExecuteFunction(delegate
        {
            // Set after the LoadNextLevel step and before SuperHotSuperHotEnding, so that ending
            // runs with EndWithReplay off.
            this.flow.EndWithReplay = false;
        });
        ImplementedAction(() => flow.SuperHotSuperHotEnding());
    }
}
