/*
 * When the player enters the trigger, a countdown starts. When it ends, text is shown through the
 * ASCII game app in one of three forms: plain text (optionally red), a timed sequence of figlets
 * split on '|', or a prompter. A sound can follow, and then the object destroys itself. The
 * countdown uses unscaled time by default, so it keeps running when the timescale is zero.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Utilities;
public class CyberTextTrigger : MonoBehaviour {
    public string text;
    public bool UseLocalizedText;
    public float delay;
    private bool activated;
    public bool isPrompter;
    public bool isFiglet;
    public bool isRed;
    private List<string> figletList = new List<string>();
    public bool WithSound;
    public bool useUnscaledTime = true;
    public float destroyFigletAfter = 1;
    // Update is called once per frame
    void Update () {
		if(activated)
        {
            // The countdown eats into the delay field itself, so it carries over from frame to
            // frame.
            delay -= useUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            if (delay < 0)
            {
                // The method returns here without destroying the object, so the display is retried
                // every frame until the app instance exists.
                if (AppAsciiGame.Instance == null)
                    return;

                if (!isPrompter)
                {
                    if (!isFiglet)
                    {
                        // The text is padded with one space on each side.
                        var robX = AppAsciiGame.Instance.DisplayText(" " + (UseLocalizedText ? text.T() : text) + " ");
                        if (isRed)
                        {
                            robX.SetColorRecursive('r');
                        }
                    }
                    else
                    {
                        string tx = UseLocalizedText ? text.T() : text;
                        // Each '|'-separated piece becomes its own figlet, queued at
                        // destroyFigletAfter * i seconds. With the default of 1, "A|B|C" shows A
                        // at 0 s, B at 1 s and C at 2 s, each for 1 second.
                        var robArr = tx.Split('|');
                        for (int i = 0; i < robArr.Length; i++)
                        {
                            // Copying the piece into a loop-local variable gives each queued
                            // lambda its own word instead of a shared loop value.
                            var w = robArr[i];
                            DelayedInvokeMarshal.Instance.Enqueue(() => { SHGUI.current.DisplayFiglet(w, destroyFigletAfter, FigletFontType.Alphabet); }, destroyFigletAfter * i);
                        }
                    }
                }
                else
                {
                    var prompter = AppAsciiGame.Instance.DisplayPrompter((UseLocalizedText ? text.T() : text));
                }
                if (WithSound)
                    AudioManager.Instance.PlayClip(AudioManager.AudioClips["CyberPrompter"], null, 1, AudioManager.Instance.mixerInterfaceSFX, 128, true, false, false);
                // Destroying the object right after display means the text fires only once.
                Destroy(gameObject);
            }
        }
	}
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player") 
        {
            activated = true;
        }
    }
}
