/// <summary>
/// Overrides Init to quickly display one word, then calls MarkEnding.
/// </summary>
public class SEG_DOG_TEST : SegwayBase
{
    protected override void Init()
    {
        TextManager.DisplayQuick("test", 3f);
        MarkEnding();
    }
}
