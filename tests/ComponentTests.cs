using UnityEngine;
using Xunit;

public class ComponentTests
{
    [Fact]
    public void RotateTransformBehaviourSpinsWithGameTime()
    {
        TestSetup.Init();
        EngineLoop.Reset();
        EngineLoop.RethrowExceptions = true;
        RotateTransformBehaviour spin = new GameObject("Spinner").AddComponent<RotateTransformBehaviour>();
        spin.Amount = new Vector3(0f, 90f, 0f);
        for (int i = 0; i < 30; i++)
            EngineLoop.Step(1f / 60f);
        float full = spin.transform.eulerAngles.y;
        Assert.InRange(full, 40f, 50f);

        // Slow motion slows the spin with it (once the smoothed frame time has settled).
        Time.timeScale = 0.1f;
        for (int i = 0; i < 60; i++)
            EngineLoop.Step(1f / 60f);
        float settled = spin.transform.eulerAngles.y;
        for (int i = 0; i < 60; i++)
            EngineLoop.Step(1f / 60f);
        Assert.InRange(spin.transform.eulerAngles.y - settled, 8.5f, 9.5f);
    }

    [Fact]
    public void DelayedCallTweensOverGameTimeAndCallsBackAtTheEnd()
    {
        EngineLoop.Reset();
        EngineLoop.RethrowExceptions = true;
        int calls = 0;
        DelayedCall.Invoke(() => calls++, 1f);
        float start = DelayedCall.CURRENT.XXX;
        for (int i = 0; i < 30; i++)
            EngineLoop.Step(1f / 60f);
        Assert.Equal(0, calls);
        float halfway = DelayedCall.CURRENT.XXX;
        Assert.NotEqual(start, halfway);

        for (int i = 0; i < 40; i++)
            EngineLoop.Step(1f / 60f);
        Assert.Equal(1, calls);
        float end = DelayedCall.CURRENT.XXX;
        EngineLoop.Step(1f / 60f);
        Assert.Equal(end, DelayedCall.CURRENT.XXX);
    }
}
