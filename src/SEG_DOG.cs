/// <summary>
/// Overrides Init to quickly display one word, then calls MarkEnding.
/// </summary>
public class SEG_DOG : SegwayBase
{
    protected override void Init()
    {
        TextManager.DisplayQuick("DOG", 1.5f);
        MarkEnding();
    }
}
