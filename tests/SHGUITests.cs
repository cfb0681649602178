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
    static string Row(SHGUI gui, int y)
    {
        return gui.forgroundText.text.Split('\n')[y];
    }

    [Fact]
    public void AFrameLandsInTheBufferAndTheText()
    {
        FreshScene();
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
        FreshScene();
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

    // The story scripts' queue: a menu that pops the queue over itself, the message that a key dismisses, the chat, a
    // second menu. A hidden overlay doesn't hold the queue back, the chat is what
    // shows after the key, a folder closing over it doesn't move the queue on, and the second menu follows the chat.
    [Fact]
    public void TheChatFollowsTheDismissedMessageAndTheNextMenuTheChat()
    {
        FreshScene();
        SHGUI gui = NewTerminal();
        SHGUIview overlay = gui.AddViewOnTop(new SHGUIview { hidden = true, interactable = false });
        SHGUIview menu = new SHGUIview();
        menu.AddSubView(new SHGUIqueuepop(0f));
        SHGUIview chat = new SHGUIview();
        SHGUIview menu2 = new SHGUIview();
        gui.AddViewToQueue(menu);
        gui.AddViewToQueue(new APPErrorMessage("ERROR"));
        gui.AddViewToQueue(chat);
        gui.AddViewToQueue(menu2);
        Run(2f);
        Assert.IsType<APPErrorMessage>(gui.GetInteractableView());

        Input.PressKey(KeyCode.Space);
        Run(1f);
        Assert.Equal(new[] { overlay, menu, chat }, gui.views);
        gui.AddViewOnTop(new SHGUIview()).Kill();
        Run(1f);
        Assert.Equal(new[] { overlay, menu, chat }, gui.views);

        chat.Kill();
        Run(1f);
        Assert.Equal(new[] { overlay, menu, menu2 }, gui.views);
        menu.Kill();
        menu2.Kill();
        Run(1f);
        Assert.Equal(0, gui.VisibleViewCount);
    }

    [Fact]
    public void AnAppLaunchedByNameOpensOnTop()
    {
        FreshScene();
        SHGUI gui = NewTerminal();
        SHGUIview app = gui.LaunchAppByName("APPprompter");
        Assert.IsType<APPprompter>(app);
        Assert.Same(app, gui.GetInteractableView());
        Run(1f);
        Assert.StartsWith(" What did you see?", Row(gui, 1));
    }

    // The frame app fills the screen with its pattern of dots and commas.
    [Fact]
    public void TheFrameAppDrawsItsPattern()
    {
        FreshScene();
        SHGUI gui = NewTerminal();
        gui.LaunchAppByName("AppFrame");
        Run(1f);
        Assert.Contains(gui.forgroundText.text, c => c == '.' || c == ',');
    }

    [Fact]
    public void AScrollConsoleShowsItsLinesInOrder()
    {
        FreshScene();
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
