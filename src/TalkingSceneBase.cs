using UnityEngine;

/// <summary>
/// A chat scene: the subclass hands the dialogue to the Prompter after Init. Once the prompter has
/// typed it all (at once when the player skips with Escape, where that is allowed) and a moment has
/// passed, the level counts as finished and the next one loads.
/// </summary>
public class TalkingSceneBase : MonoBehaviour
{
    /// <summary>
    /// Real-time seconds the typed dialogue stays before the next level loads.
    /// </summary>
    public float HoldSeconds = 2f;

    protected bool isSkippable = true;

    private bool ended = false;
    private float finishedFor = 0f;

    protected void Init()
    {
        Prompter.CURRENT.ClearInstant();
        Prompter.CURRENT.thisExecuteCallback = null;
    }

    void Update()
    {
        if (ended)
        {
            return;
        }
        if (isSkippable && Input.GetKeyDown(KeyCode.Escape))
        {
            Prompter.CURRENT.ShowInstant();
        }
        finishedFor = Prompter.CURRENT.IsFinished() ? finishedFor + Time.unscaledDeltaTime : 0f;
        if (finishedFor >= HoldSeconds)
        {
            ended = true;
            LevelSetup.UnlockNextLevel();
            LevelSetup.LoadNextLevel();
        }
    }
}
