/// <summary>
/// A challenge's saved progress: the furthest story level finished under it and whether its
/// ending was shown.
/// </summary>
public class ChallengeProgressInfo
{
    public string HighestFinishedLevelName;
    public bool EndingDisplayed;

    public ChallengeProgressInfo(string highestFinishedLevelName, bool endingDisplayed)
    {
        HighestFinishedLevelName = highestFinishedLevelName;
        EndingDisplayed = endingDisplayed;
    }
}
