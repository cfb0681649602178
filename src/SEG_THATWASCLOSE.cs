/// <summary>
/// Overrides Init to display one long multi-part text quickly, then calls MarkEnding.
/// </summary>
public class SEG_THATWASCLOSE : SegwayBase
{
    protected override void Init()
    {
        TextManager.DisplayQuick("open the trunk|take the suitcase|it's the|device|deliver;to the;bar|wait|for|your|contact|wait;for;her", 0.4f);
        MarkEnding();
    }
}
