/// <summary>
/// Scripts a short back-and-forth chat inside a scroll console with chat frames. The other side
/// then quits. The app closes itself once the console sets its remove flag.
/// </summary>
public class APPrandomchat : SHGUIview
{
    APPscrollconsole console;

    public APPrandomchat() : base()
    {
        console = new APPscrollconsole();
        console.ShowChatFrames();
        // The messages are queued before the console is added as a subview, so the whole script is
        // in place from the first frame it is shown.
        ChatContent1();
        
        AddSubView(console);
    }

    void ChatContent1()
    {
        console.AddMyMessage(string.Empty, "Hello?");
        console.AddOtherMessage(string.Empty, "Is it me you're looking for?");
        console.AddMyMessage(string.Empty, "I can see it in your eyes.");
        console.AddOtherMessage(string.Empty, "^W9^W3");
        console.AddMyMessage(string.Empty, "I can see it in your smile.");
        console.AddOtherMessage(string.Empty, "You know^W3 just what to say.^W3 You know just what to do.");
        console.AddMyMessage(string.Empty, "I want to tell you so much.");
        console.AddOtherMessage(string.Empty, "^W9^W9");
        console.AddOtherQuit();
    }

    public override void Update()
    {
        base.Update();
        // This flag is the only exit path, so the app stays open until the console marks itself
        // for removal.
        if (console.remove)
        {
            Kill();
        }
    }

}
