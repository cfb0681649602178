using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestSetup;

// A view that notes the keys it is given.
public class SHGUITestKeyView : SHGUIview
{
    public List<SHGUIinput> keys = new List<SHGUIinput>();

    public override void ReactToInputKeyboard(SHGUIinput key)
    {
        keys.Add(key);
    }
}

public class SHGUITests
{
    static SHGUI NewTerminal()
    {
        EngineLoop.Reset();
        EngineLoop.RethrowExceptions = true;
        // The terminal's typing and menu sounds go through it; its Update follows a player.
        new GameObject("AudioManager").AddComponent<AudioManager>().enabled = false;
        SHGUI gui = new GameObject("SHGUI").AddComponent<SHGUI>();
        EngineLoop.Step(1f / 60f);
        return gui;
    }

    static string Row(SHGUI gui, int y)
    {
        return gui.forgroundText.text.Split('\n')[y];
    }

    [Fact]
    public void AFrameLandsInTheBufferAndTheText()
    {
        SHGUI gui = NewTerminal();
        SHGUIview view = new SHGUIview();
        view.AddSubView(new SHGUIframe(0, 0, 10, 3, 'r'));
        gui.AddViewOnTop(view);
        Run(1f);

        Assert.Equal('┌', gui.GetPixelFront(0, 0));
        Assert.Equal('─', gui.GetPixelFront(5, 0));
        Assert.Equal('┐', gui.GetPixelFront(10, 0));
        Assert.Equal('│', gui.GetPixelFront(0, 2));
        Assert.Equal('┘', gui.GetPixelFront(10, 3));
        Assert.Equal('r', gui.GetColorFront(0, 0));
        Assert.Equal(' ', gui.GetPixelFront(5, 2));
        Assert.StartsWith("┌─────────┐", Row(gui, 0));
        Assert.Equal(gui.resolutionY, gui.forgroundText.text.Split('\n').Length);
    }

    [Fact]
    public void KeysGoToTheTopInteractableView()
    {
        SHGUI gui = NewTerminal();
        SHGUITestKeyView below = new SHGUITestKeyView();
        SHGUITestKeyView top = new SHGUITestKeyView();
        gui.AddViewOnTop(below);
        gui.AddViewOnTop(top);

        Input.PressKey(KeyCode.DownArrow);
        Run(0.1f);
        Input.PressKey(KeyCode.A);
        Run(0.1f);
        Assert.Equal(new[] { SHGUIinput.down, SHGUIinput.any }, top.keys);
        Assert.Empty(below.keys);

        top.interactable = false;
        Input.PressKey(KeyCode.Return);
        Run(0.1f);
        Assert.Equal(new[] { SHGUIinput.enter }, below.keys);
    }

    [Fact]
    public void AQueuedViewFollowsTheOneThatCloses()
    {
        SHGUI gui = NewTerminal();
        SHGUIview first = new SHGUIview();
        SHGUIview second = new SHGUIview();
        gui.AddViewToQueue(first);
        gui.AddViewToQueue(second);
        Run(0.1f);
        Assert.Equal(new[] { first }, gui.views);

        first.Kill();
        Run(1f);
        Assert.Equal(new[] { second }, gui.views);
        Assert.Empty(gui.viewQueue);
    }

    [Fact]
    public void AnAppLaunchedByNameOpensOnTop()
    {
        SHGUI gui = NewTerminal();
        SHGUIview app = gui.LaunchAppByName("APPprompter");
        Assert.IsType<APPprompter>(app);
        Assert.Same(app, gui.GetInteractableView());
        Run(1f);
        Assert.StartsWith(" What did you see?", Row(gui, 1));
    }

    [Fact]
    public void AScrollConsoleShowsItsLinesInOrder()
    {
        SHGUI gui = NewTerminal();
        APPscrollconsole console = new APPscrollconsole();
        console.AddTextToQueue("HELLO", 0.1f, 'w', 2);
        console.AddTextToQueue("WORLD", 0.1f, 'z', 2);
        console.AddOtherMessage(string.Empty, "CHAT");
        gui.AddViewOnTop(console);
        Run(2.5f);

        Assert.Equal("HELLO", Row(gui, 0).Substring(2, 5));
        Assert.Equal("WORLD", Row(gui, 1).Substring(2, 5));
        Assert.Equal('z', gui.GetColorFront(2, 1));
        // A chat in a console that did not ask for frames shows none.
        Assert.Contains("CHAT", gui.forgroundText.text);
        Assert.DoesNotContain('┌', gui.forgroundText.text);
        Assert.True(console.isEmptyAndFinished);
    }
}
