/*
 * Shows occasional one-line comments for gameplay actions. Each action maps to a ChancePhrase that
 * holds a probability and a phrase list. RegisterAction forwards to the live instance, which rolls
 * against the chance and, if the text queue is empty, shows one random phrase for 0.2 seconds.
 * Actions reported before Start sets Instance are ignored.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class CommentaryManager : MonoBehaviour {
    public static CommentaryManager Instance;

    Dictionary<CommentedAction, ChancePhrase> oneLiners;

    void Start() {
        Instance = this;

        oneLiners = new Dictionary<CommentedAction, ChancePhrase>();
        AddPhrases(CommentedAction.headshot, 0.1f, "CommentaryManager.01.HEAD_SHOT__BOOM__MIND_BLOWN__HEADS".ListT().ToArray());
    }

    public void AddPhrases(CommentedAction action, float chance, string[] phrases) {
        // A second registration for the same action only logs a message; the first phrases and
        // chance stay in place.
        if (!oneLiners.ContainsKey(action)) {
            oneLiners.Add(action, new ChancePhrase(chance, phrases));
        } else {
            Debug.Log("adding same key for Commented Actions");
        }
    }

    public static void RegisterAction(CommentedAction action) {
        if (Instance == null || !Instance.enabled) {
            return;
        }
        Instance.DisplayTextForAction(action);
    }

    void DisplayTextForAction(CommentedAction action) {
        if (!oneLiners.ContainsKey(action)) {
            return;
        }

        ChancePhrase cphrase = oneLiners[action];
        // Goes on only when the roll is at least 1 - chance. With chance 0.1 that means a value of
        // 0.9 or more, about one time in ten.
        if (UnityEngine.Random.value < 1 - cphrase.chance) {
            return;
        }

        if (TextManager.THIS.IsQueueEmpty() && cphrase.phrases.Length > 0) {
            string textToDisplay = cphrase.phrases[UnityEngine.Random.Range(0, cphrase.phrases.Length)];
            TextManager.DisplayQuick(textToDisplay, 0.2f);
        }
    }

}

class ChancePhrase {
    public string[] phrases;
    public float chance;

    public ChancePhrase(float chance, string[] phrases) {
        this.phrases = phrases;
        this.chance = chance;
    }
}
