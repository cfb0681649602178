/// <summary>
/// Overrides Init to display three texts quickly, the last one a single space, then calls
/// MarkEnding.
/// </summary>
public class SEG_BOLDCHOICE : SegwayBase
{
    protected override void Init()
    {
        TextManager.DisplayQuick("Bold;choice|let's|leave|him|with|the", 0.4f);
        TextManager.DisplayQuick("Consequences", 2f);
        TextManager.DisplayQuick(" ", 3f);
        MarkEnding();
    }
}
