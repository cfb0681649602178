/*
 * Hooks for a scripted security-camera and disconnect sequence. The start and end handlers play
 * glitch and camera ambience clips and hide or show the weapon. LoopDisconnectMessages schedules
 * 500 randomized disconnect messages or cancels the marshal's queue. The self-hit handler plays an
 * explosion, starts the disconnecting sound and fades the submaster channel. UpdateSecurityCamera
 * returns Running once, recording the player's position, and Success on every later call. Start
 * must run before any message is shown, since it fills disconnectStrings.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class HackerFlowControl : MonoBehaviour
{
    /// <summary>
    /// Set on the first UpdateSecurityCamera call and never cleared, so only that first call
    /// returns Running.
    /// </summary>
    bool init = false;
    List<string> disconnectStrings;
    Vector3 startPlayerPosition;
    float maxDistance;

    void Start()
    {
        // Filled through the ListT extension and read later by the queued message callbacks.
        disconnectStrings = "HackerFlowControl.01.DO_IT__NO_OTHER_WAY__DISCONNECT".ListT();
    }

    void Update()
    {

    }

    public NodeCanvas.Status UpdateSecurityCamera(Transform camera, Transform target)
    {
        if (!init)
        {
            init = true;
            startPlayerPosition = PlayerActions.CURRENT.transform.position;
            return NodeCanvas.Status.Running;
        }
        else
        {
            return NodeCanvas.Status.Success;
        }
    }

    public void LoopDisconnectMessages(bool enabled)
    {
        if (enabled)
        {
            // Captured and shared by all 500 callbacks. Each callback updates it, so the next
            // message can avoid repeating the previous one.
            int previousIndex = 0;
            for (int i = 0; i < 500; i++)
            {
                // Delays run 5, 10, … up to 2500 seconds. On a repeat roll the index moves forward
                // one and wraps: with 3 strings, a roll of 2 after 2 becomes 0.
                Assets.Scripts.Utilities.DelayedInvokeMarshal.Instance.Enqueue(() =>
                {
                    int disconnectStringIndex = Random.Range(0, disconnectStrings.Count);
                    if (disconnectStringIndex == previousIndex)
                    {
                        disconnectStringIndex++;
                        disconnectStringIndex %= disconnectStrings.Count;
                    }
                    previousIndex = disconnectStringIndex;
                    TextManager.DisplayQuick(disconnectStrings[disconnectStringIndex], 1.1f);
                    return;
                }, i * 5f + 5f, true);
            }
        }
        else
        {
            // Calls CancelAll on the shared marshal rather than removing only the message
            // callbacks.
            Assets.Scripts.Utilities.DelayedInvokeMarshal.Instance.CancelAll();
        }
    }

    public void OnSecurityCameraStart()
    {
        AudioSource AS = AudioManager.Instance.PlayClip(AudioManager.AudioClips["Sounds/Source/R_Glitch_0"], null, 1f,
            AudioManager.Instance.mixerInterfaceSFX, 128, true, false, true);
        // OnSecurityCameraEnd later finds this ambience object by the name "audio:
        // R_Camera_Weird", so the two methods are meant to run as a start/end pair.
        AudioSource AS_tick = AudioManager.Instance.PlayClip(AudioManager.AudioClips["Sounds/Source/R_Camera_Weird"], null, 1f,
            AudioManager.Instance.mixerAmbience, 128, true, false, true);

        HandManager.THIS.TurnWeaponVisibility(false);
    }

    public void OnSecurityCameraEnd()
    {
        AudioSource AS = AudioManager.Instance.PlayClip(AudioManager.AudioClips["Sounds/Source/R_Glitch_0"], null, 1f,
            AudioManager.Instance.mixerInterfaceSFX, 128, true, false, true);
        AudioManager.Instance.FadeoutAndDestroy(GameObject.Find("audio: R_Camera_Weird"), 0.5f);

        HandManager.THIS.TurnWeaponVisibility(true);
    }

    public void OnDisconnectYourself()
    {
        AudioSource AS = AudioManager.Instance.PlayClip(AudioManager.AudioClips["Sounds/Source/R_Glitch_0"], null, 1f,
            AudioManager.Instance.mixerInterfaceSFX, 128, true, false, true);
    }

    public void OnHittingYourself()
    {
        AudioSource AS = AudioManager.Instance.PlayClip(AudioManager.AudioClips["Sounds/Source/explosion"], null, 0.6f,
            AudioManager.Instance.mixerInterfaceSFX, 128, true, false, true);
        // The explosion source is faded out and destroyed over 2 seconds instead of being left in
        // the scene.
        AudioManager.Instance.FadeoutAndDestroy(AS.gameObject, 2f);

        LevelFlowControl.Instance.PlayDisconnectingSound(5);

        AudioManager.Instance.AudioFadeOutSubmasterChannel();
    }
}
