using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A short text segue between levels. Init queues the words (through TextManager or AddPhrase);
/// once they are all shown, Next moves on: by default it records the level as finished and loads
/// the next one.
/// </summary>
public class SegwayBase : MonoBehaviour
{
    public float PhraseWordTime = 0.4f;

    protected bool nexted = false;

    private Queue<string> phrases = new Queue<string>();
    private bool endingMarked = false;

    void Start()
    {
        TextManager.THIS.Active = true;
        TextManager.THIS.AllowTextDisplay = true;
        Init();
    }

    void Update()
    {
        if (nexted || !TextManager.THIS.IsClean())
        {
            return;
        }
        if (phrases.Count > 0)
        {
            TextManager.DisplayQuick(phrases.Dequeue(), PhraseWordTime);
            // The last phrase ends the segue once it is shown.
            endingMarked = phrases.Count == 0;
            return;
        }
        if (endingMarked)
        {
            Next();
        }
    }

    protected virtual void Init()
    {
    }

    /// <summary>
    /// Phrases are shown one after another, each once the words before it are gone.
    /// </summary>
    protected void AddPhrase(string phrase)
    {
        phrases.Enqueue(phrase);
    }

    /// <summary>
    /// The segue ends once the words already queued are gone.
    /// </summary>
    protected void MarkEnding()
    {
        endingMarked = true;
    }

    protected virtual void Next()
    {
        if (nexted)
        {
            return;
        }
        nexted = true;
        LevelSetup.UnlockNextLevel();
        LevelSetup.LoadNextLevel();
    }
}
