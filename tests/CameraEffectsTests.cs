using Assets.Scripts.Levels;
using System.Collections.Generic;
using UnityEngine;
using Utilities.CameraEffects;
using Xunit;

// A level script that plays the black menu fade through LevelTimeline's own step, then resets it.
public class EffectsTestLevelFlowControl : LevelTimeline
{
    public static bool Released;

    public override void Start()
    {
        Init();
        WaitForLevelLoad();
        Interpolator("BlackMenuIn");
        ImplementedAction(() => Released ? NodeCanvas.Status.Success : NodeCanvas.Status.Running);
        StopAndResetInterpolator("BlackMenuIn");
    }
}

public class CameraEffectsTests
{
    static void Start()
    {
        EffectsTestLevelFlowControl.Released = false;
        LevelFlowTests.Load(typeof(EffectsTestLevelFlowControl), new List<string>(), () =>
        {
            new GameObject("TextCamera").AddComponent<Camera>();
            // Its audio source, movie player and text come with it.
            new GameObject("OverlayQueue").AddComponent<OverlayQueue>();
        });
    }

    [Fact]
    public void BlackMenuInMovesOverRealTimeToItsEndAndResetsToItsStart()
    {
        Start();
        // Game time crawls; the fade runs in real time all the same.
        Time.timeScale = 0.1f;
        CameraEffectsInterpolator fade = CameraEffectsManager.Instance["BlackMenuIn"];
        int frame = 0;
        while (fade.State != InterpolatorState.Playing && frame++ < 600)
        {
            EngineLoop.Step(1f / 60f);
        }
        Assert.Equal(InterpolatorState.Playing, fade.State);
        float start = fade.Time;
        for (int i = 0; i < 15; i++)
        {
            EngineLoop.Step(1f / 60f);
        }
        // A quarter of a second further along the half-second rise from 0 to 1.
        Assert.InRange(fade.Time - start, 0.24f, 0.26f);
        Assert.InRange(fade.Value, 2f * fade.Time - 0.01f, 2f * fade.Time + 0.01f);
        Assert.Equal(fade.Value, Shader.GetGlobalFloat("_BlackMenuIn"));

        for (int i = 0; i < 60; i++)
        {
            EngineLoop.Step(1f / 60f);
        }
        Assert.Equal(InterpolatorState.Stopped, fade.State);
        Assert.Equal(1f, fade.Value);
        Assert.Equal(fade.Duration, fade.Time);

        EffectsTestLevelFlowControl.Released = true;
        for (int i = 0; i < 10; i++)
        {
            EngineLoop.Step(1f / 60f);
        }
        Assert.Equal(0f, fade.Value);
        Assert.Equal(0f, Shader.GetGlobalFloat("_BlackMenuIn"));
    }

    [Fact]
    public void OverlayQueueShowsItsWordsUntilTheirTimeIsUp()
    {
        Start();
        OverlayQueue.ShowText("ONE;TWO", 0.5f);
        EngineLoop.Step(1f / 60f);
        List<string> lines = new List<string>();
        foreach (GUIText text in OverlayQueue.THIS.GetComponentsInChildren<GUIText>())
        {
            if (text.gameObject != OverlayQueue.THIS.gameObject)
            {
                lines.Add(text.text);
            }
        }
        Assert.Equal(new[] { "ONE", "TWO" }, lines);
        for (int i = 0; i < 60; i++)
        {
            EngineLoop.Step(1f / 60f);
        }
        Assert.Single(OverlayQueue.THIS.GetComponentsInChildren<GUIText>());
    }

    // An object with nothing to show is skipped: the next one's shutter sound plays once, not twice.
    [Fact]
    public void AnEmptyOverlayIsSkippedAndTheNextPlaysItsSoundOnce()
    {
        Start();
        OverlayQueue.Load(new[] { new OverlayObject(), new OverlayObject().SetText("ONE") });
        AudioClip shutter = AudioManager.AudioClips["Sounds/Source/R_Migawka"];
        Assert.Single(Object.FindObjectsOfType<AudioSource>(), s => s.clip == shutter);
    }
}
