/// <summary>
/// Overrides Init to display two texts quickly, then calls MarkEnding.
/// </summary>
public class SEG_MASTERS_SHOW : SegwayBase
{
    protected override void Init()
    {
        TextManager.DisplayQuick("we'll|put|up|a show|for|your", 0.4f);
        TextManager.DisplayQuick("Masters", 2f);
        MarkEnding();
    }
}
