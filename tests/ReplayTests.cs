using System.Collections.Generic;
using SHReplays;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ReplayTests
{
    // A light moved along a curve while LanridorThis records it, with kills marked for slow motion;
    // played back through SHReplaysManager its copy is where the light was at each recorded time.
    [Fact]
    public void RecordedObjectIsPlayedBackAtItsRecordedPlacesAndSlowerWhereSlowed()
    {
        EngineLoop.Reset();
        EngineLoop.RethrowExceptions = true;
        new GameObject("Replays").AddComponent<SHReplays.SHReplays>();
        new GameObject("Recorder").AddComponent<BralarixRecorder>();
        SHReplaysManager.Instance.StartRecording();

        GameObject lamp = new GameObject("Lamp");
        lamp.SetActive(false);
        lamp.AddComponent<Light>();
        LanridorThis lanridor = lamp.AddComponent<LanridorThis>();
        lanridor.mode = LanridorThis.PiotringMode.Light;
        lamp.SetActive(true);

        List<KeyValuePair<float, Vector3>> recorded = new List<KeyValuePair<float, Vector3>>();
        recorded.Add(new KeyValuePair<float, Vector3>(0f, lamp.transform.position));
        float levelStart = Time.timeSinceLevelLoad;
        for (int frame = 1; frame <= 120; frame++)
        {
            float s = frame * 0.02f;
            lamp.transform.position = new Vector3(s * s, 2f * s, -s * s * s);
            if (frame % 20 == 0)
            {
                BralarixRecorder.Current.MarkCurrentFrameForSlowdownEvent(LanridorSlowdownEvent.MeleeKill);
            }
            EngineLoop.Step(0.02f);
            if (lanridor.MimicObject.Timelines[0].Timeline.Last.Value.Time == SHReplaysManager.Instance.CurrentTime)
            {
                recorded.Add(new KeyValuePair<float, Vector3>(SHReplaysManager.Instance.CurrentTime, lamp.transform.position));
            }
        }
        float levelTime = Time.timeSinceLevelLoad - levelStart;
        SHMimicObject mimic = lanridor.MimicObject;
        SHReplaysManager.Instance.StopRecording();

        Assert.True(recorded.Count > 10);
        // Each slowed moment takes more replay time than level time.
        Assert.True(SHReplaysManager.Instance.ReplayTotalTime > levelTime + 0.3f);

        SHReplaysManager.Instance.StartPlayback();
        foreach (KeyValuePair<float, Vector3> point in recorded)
        {
            SHReplaysManager.Instance.SetPlaybackTime(point.Key);
            Assert.True(mimic.MimicObject.activeSelf);
            Assert.InRange((mimic.MimicObject.transform.position - point.Value).magnitude, 0f, 0.01f);
        }
        SHReplaysManager.Instance.StopPlayback();
    }

    // J17 in a level as the host builds it: its SHReplays records from the start, the replay plays after it through
    // BralarixPlayer, and leaving the level for the menu ends the replay with the level.
    [Fact]
    public void ALevelIsRecordedPlaysBackAfterwardsAndLeavingItEndsTheReplay()
    {
        TestSetup.FreshScene();
        SceneManager.SceneBuilder = Scenes.Build;
        SceneManager.LoadScene("LevelTest#59 LabEndless2");
        TestSetup.Run(2f);
        Assert.True(SHReplaysManager.Instance.IsRecording);

        Assets.Scripts.Levels.LevelFlowControl.Instance.PlaybackMostRecentReplayForCurrentLevel();
        Assert.True(BralarixPlayer.Current.playback);
        Assert.True(SHReplaysManager.Instance.ReplayTotalTime > 0f);
        TestSetup.Run(0.5f);
        Assert.True(BralarixPlayer.Current.currentTime > 0f);

        Pause.Instance.ExitToMenu();
        for (int i = 0; i < 600 && SceneManager.GetActiveScene().name != "SHMenu"; i++)
            EngineLoop.Step(1f / 60f);
        Assert.Equal("SHMenu", SceneManager.GetActiveScene().name);
        Assert.False(SHReplaysManager.Instance.Playback);
    }

    // A kill's slow motion that has already ended before the next kill's: between the two the replay runs at normal speed.
    [Fact]
    public void SlowMotionThatHasEndedLeavesTheReplayAtNormalSpeedUntilTheNext()
    {
        SHReplaySlowmo slowmo = new SHReplaySlowmo();
        slowmo.Record(0.5f, 0f, 0.2f);
        slowmo.Record(0.5f, 1f, 0.2f);
        Assert.Equal(1f, slowmo.GetSlowmo(0.5f));
    }

    // A particle emitter recorded in an endless level: starting the replay sets its copy to its first recorded state.
    [Fact]
    public void AParticleEmitterRecordedInAnEndlessLevelIsPlayedBack()
    {
        TestSetup.FreshScene();
        SceneManager.SceneBuilder = Scenes.Build;
        SceneManager.LoadScene("LevelTest#59 LabEndless2");
        TestSetup.Run(1f);
        Assert.True(LevelSetup.IsEndless);
        GameObject smoke = new GameObject("Smoke");
        smoke.SetActive(false);
        smoke.AddComponent<ParticleSystem>();
        LanridorThis lanridor = smoke.AddComponent<LanridorThis>();
        lanridor.mode = LanridorThis.PiotringMode.Particle;
        lanridor.StartRecordingMode = LanridorThis.EStartRecordingMode.Custom;
        smoke.SetActive(true);
        lanridor.StartRecording();
        TestSetup.Run(0.5f);
        SHReplaysManager.Instance.StopRecording();

        SHReplaysManager.Instance.StartPlayback();
        SHReplaysManager.Instance.SetPlaybackTime(SHReplaysManager.Instance.ReplayTotalTime);
        Assert.True(lanridor.MimicObject.MimicObject.activeSelf);
    }
}
