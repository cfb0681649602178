/// <summary>
/// Overrides Init to show two quick texts, the first ending with a trailing pipe, then calls
/// MarkEnding.
/// </summary>
public class SEG_NEEDTORUN : SegwayBase
{
    protected override void Init()
    {
        TextManager.DisplayQuick("need;to;run|through;the;subway|someone;there|it is;them?|", 0.6f);
        TextManager.DisplayQuick("Br>\"come;with;us\"", 2.1f);
        MarkEnding();
    }
}
