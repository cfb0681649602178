using UnityEngine;

using InControl;
using System.Collections.Generic;

using Holoville.HOTween.Core;

using HOTween = Holoville.HOTween.HOTween;

/// <summary>
/// Runs the title screen. It freezes the player, loops the two-word title display, shows a prompt
/// after a delay and loads the next scene when a button is held.
/// </summary>
public class TitleScreen : MonoBehaviour {
    void Start() {
        // The delay is independent of time scale, so the subtitle appears after four real seconds
        // even if time is slowed.
        DelayedCall.InvokeTimeScaleIndependent(new TweenDelegate.TweenCallback(ActivateSubtitle), 4.0f);
        GameObject player = GameObject.FindWithTag("Player").gameObject;
        player.GetComponent<PlayerController>().Stop();
        // Stops the player first and then disables the controller, so the player does not move on
        // the title screen.
        player.GetComponent<PlayerController>().enabled = false;
      
        DisplaySUPERHOTBatch();
    }

    public void ActivateSubtitle() {
        TextManager.SetSubtitle("click to start", true, true);
    }

    void DisplaySUPERHOTBatch() {
        var batch = new List<OverlayWord>();
        var superAudio = AudioManager.AudioClips["Sounds/Source/super2"];
        var hotAudio = AudioManager.AudioClips["Sounds/Source/hot2"];

        // The loop body runs once.
        for (int i = 0; i < 1; i++) {
            batch.Add(new OverlayWord("SUPER")
                .SetAnimationType(TextOverlayAnimationTypes.NoEffect, 2.25f)
                .SetFont(TextOverlayFonts.RobotoThin)
                .SetAudio(superAudio));

            batch.Add(new OverlayWord("HOT")
                .SetAnimationType(TextOverlayAnimationTypes.NoEffect, 2.25f)
                .SetFont(TextOverlayFonts.RobotoBold)
                .SetAudio(hotAudio));
        }

        // Passes itself as the completion callback, so the two words repeat for as long as the
        // scene stays open.
        TextManager.Display(batch.ToArray(), new TextManager.OnCompleteFunction(DisplaySUPERHOTBatch));
    }

	void Update ()
	{
        if (InputManager.ActiveDevice.RightBumper.IsPressed || InputManager.ActiveDevice.Action1.IsPressed) {
            // Loads the scene at the next build index after the current one.
            Application.LoadLevel(Application.loadedLevel + 1);
        }
    }
}
