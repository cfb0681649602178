/// <summary>
/// A source of time scale that TimeControl keeps in its registry until it reports terminated.
/// </summary>
public interface ITimeShifter
{
    float CurrentTimeModifier { get; }
    bool IsTerminated { get; }
    void Terminate();
}
