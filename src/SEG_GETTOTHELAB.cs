/// <summary>
/// Overrides Init to add one long phrase through AddPhrase, without calling MarkEnding.
/// </summary>
public class SEG_GETTOTHELAB : SegwayBase
{
    protected override void Init()
    {
        AddPhrase("they|wanted|to|steal|it|they;didn't;cooperate|you will;plant;the device;in their lab|nobody;fucks;with the;system|nobody");
    }
}
