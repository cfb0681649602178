/*
 * Scripts a lesson in dying on purpose, and Start queues the steps in the order they play. Enemies
 * spawn, the player is moved to face the dog, and after a chat intro the player's attack is
 * blocked while enemy controllers are frozen and then released one after another. After the player
 * dies, closing text shows and the enemies vanish. Gun pickups are then hidden, emissive materials
 * are swapped for Concrete, audio and static effects fade, and the next level loads. One
 * controller, picked out by its object name, is left alone each time controllers are frozen or
 * released.
 */
using System;
using System.Linq;
using UnityEngine;
using NodeCanvas.Framework;
using Assets.Scripts.Utilities;
using Utilities.CameraEffects;

public class TheyAreYourTools_C_2FlowControlVariantDog2 : LevelTimeline
{
    public GameObject DanceDogEnemies;
    public GameObject DogLookAtEnemies;
    public GameObject TeleportToDog;
    public GameObject RestartBlocker;
    public GameObject TeleportPower;

    public Material Concrete;

    void Start()
    {
        Init();
        WaitForLevelLoad();
        Deactivate(TeleportPower);

        ExecuteFunction(() =>
        {
            flow.SetWinOnDeath();
        });

        SpawnEnemy(DanceDogEnemies);
        TeleportPlayer(TeleportToDog);
        MakePlayerLookAt(DogLookAtEnemies);

        // This phase ends only when the AI manager reports that every enemy has spawned, so the
        // freezing step below finds all the controllers.
        NewPhase().EndCondition(() =>
        {
            return BriraroAiManager.CURRENT.AreAllSpawned();
        });

        ExecuteFunction(() =>
        {
            DisableAllEnemyControllersButNotAndrzej();
        });

        ChatIntro(LocalizationAccessHelperExtensions.T("TheyAreYourTools_C_2FlowControlVariantDog2.01.ANOTHER_LESSON"), false, 22, false, false, false);

        ExecuteFunction(() =>
        {
            flow.AudioFadeInSubmasterChannel(0.5f);
        });

        DisplayText(LocalizationAccessHelperExtensions.T("TheyAreYourTools_C_2FlowControlVariantDog2.02.DANCE_DOG"), 0.4f);

        ExecuteFunction(() =>
        {
            PlayerActions.CURRENT.ForceDeathInterpolator = 0;
            flow.BlockPlayerAttack();
        });

        // If the player dies inside this 3-second window, the level restarts; RestartBlocker is
        // activated only in the step after the window.
        WaitXSecondsOrPerformActionOnPlayerDeath(3f, () =>
        {
            LevelSetup.RestartLevel();
        });
        Activate(RestartBlocker);

        DisplayText(LocalizationAccessHelperExtensions.T("TheyAreYourTools_C_2FlowControlVariantDog2.03.DIE_DOG"), 0.4f);
        // This first death wait gets a 1-second duration through SetDuration; the enemies are
        // re-enabled only after it, and the second wait follows that.
        WaitUntilPlayerReallyDies().SetDuration(1f);

        ExecuteFunction(() =>
        {
            EnableAllEnemyControllers();
        });

        WaitUntilPlayerReallyDies();

        ExecuteFunction(() =>
        {
            TextManager.SetSubtitle(string.Empty, true, true);
        });

        WaitRealtime(1f);

        ExecuteFunction(() =>
        {
            flow.DisplayOverlayTextIgnorePlayersDeath(LocalizationAccessHelperExtensions.T("TheyAreYourTools_C_2FlowControlVariantDog2.04.GOOD_DOG"), 1f);
        });

        WaitRealtime(2f);

        ImplementedAction(() =>
        {
            return flow.EnemiesDisappearEffect();
        });

        ExecuteFunction(() =>
        {
            flow.EndWithReplay = false;
        });

        Interpolator("StaticPunch");

        // Wrapped in ExecuteFunction, so this clip plays when the timeline reaches this point.
        ExecuteFunction(() =>
        {
            AudioManager.Instance.PlayClip(AudioManager.AudioClips[@"Sounds/Source/R_Glitch_0"], null, 1f, AudioManager.Instance.mixerInterfaceSFX, 128, true, false, false);
        });

        ExecuteFunction(() =>
        {
            foreach (var gunPickup in FindObjectsOfType<GunPickup>())
            {
                gunPickup.gameObject.SetActive(false);
            }
        });

        ExecuteFunction(() =>
        {
            foreach (var renderer in FindObjectsOfType<Renderer>())
            {
                // StartsWith is used because Unity names instanced materials with an added "
                // (Instance)" suffix; when any slot matches, every slot on that renderer is
                // replaced, not only the matching one.
                if (renderer.materials.Any(m => m.name.StartsWith("numat white emission power")))
                {
                    // Renderer.materials returns a copy of the array, so the slots are edited
                    // locally and then assigned back; without that assignment the renderer keeps
                    // its old materials.
                    var materials = renderer.materials;
                    for (int i = 0; i < materials.Length; i++)
                    {
                        materials[i] = Concrete;
                    }
                    renderer.materials = materials;
                }
            }
        });

        ExecuteFunction(() =>
        {
            flow.AudioFadeOutSubmasterChannel(0.5f);
            flow.PlayDisconnectingSound(2).gameObject.AddComponent<AudioFadeOut>().fadeoutTime = 1.5f;
        });

        ExecuteFunction(() =>
        {
            // The time scale of the fade-to-black effect is set here, and the effect is stopped in
            // the next step; Reset comes only after the text has cleared and 0.7 s of real time
            // has passed.
            CameraEffectsManager.Instance["DisconnectStaticFadeToBlack"].TimeScale = 6.5f;
        });

        ExecuteFunction(() =>
        {
            CameraEffectsManager.Instance["DisconnectStaticFadeToBlack"].Stop();
        });

        Interpolator("StaticPunch");

        WaitUntilNoTextOnScreen();
        WaitRealtime(0.7f);

        ExecuteFunction(() =>
        {
            CameraEffectsManager.Instance["DisconnectStaticFadeToBlack"].Reset();
        });

        ImplementedAction(() =>
        {
            return flow.LoadNextLevel();
        });

        Interpolator("StaticPunch");
    }

    /// <summary>
    /// Freezes every AI controller except the one with the excluded name. The first character of
    /// each enemy's name is parsed as a number of seconds, so that character must be a digit;
    /// otherwise int.Parse throws and the loop stops partway through.
    /// </summary>
    private void DisableAllEnemyControllersButNotAndrzej()
    {
        foreach (BriraroAiController enemy in FindObjectsOfType<BriraroAiController>())
        {
            if (enemy.name != "Andrzej")
            {
                enemy.enabled = false;
                float seconds = int.Parse(enemy.name[0].ToString());
                DelayedInvokeMarshal.Instance.Enqueue(() => { }, seconds, false);
            }
        }
    }

    /// <summary>
    /// Releases the enemies in a stagger. Each controller except the excluded one is disabled now
    /// and re-enabled later by DelayedInvokeMarshal, after a delay taken from the first digit of
    /// its name: for example, "4Rex" comes back after 4 s, and all enemies whose names start with 4
    /// return together.
    /// </summary>
    private void EnableAllEnemyControllers()
    {
        var enemies = FindObjectsOfType<BriraroAiController>();
        var enemyList = enemies.ToList();
        enemyList.RemoveAll(e => e.name == "Andrzej");

        //For each enemy controller, we need a copy to be in a closure for the closures to work.
        for (int i = 0; i < enemyList.Count; i++)
        {
            var enemy = enemyList[i];
            if (enemy.name != "Andrzej")
            {
                enemy.enabled = false;
                float seconds = int.Parse(enemy.name[0].ToString());
                DelayedInvokeMarshal.Instance.Enqueue(() => { enemy.enabled = true; }, seconds, false);
            }
        }
    }
}
