using System.Collections.Generic;

/// <summary>
/// A challenge from GameData: the story played again with a set of modifiers forced on.
/// </summary>
public class ChallengeInfo
{
    public int ID;
    public string Name;
    public string GrandPrize;
    public int UnlockRequirement;
    public List<ModInfo> ModFields = new List<ModInfo>();
    public string HighestFinishedLevelName;

    /// <summary>
    /// Story levels the challenge plays, and how many of them are finished: every level up to the
    /// furthest one finished under it.
    /// </summary>
    public void GetChallengeProgress(out int total, out int finished)
    {
        total = 0;
        finished = 0;
        int highest = HighestFinishedIndex();
        for (int i = 0; i < LevelSetup.Levels.Count; i++)
        {
            if (IsPlayed(LevelSetup.Levels[i]))
            {
                total++;
                if (i <= highest)
                {
                    finished++;
                }
            }
        }
    }

    /// <summary>
    /// Levels with a red time (par) for this challenge, and how many of them were beaten within it.
    /// </summary>
    public void GetChallengeRedTimesProgress(out int total, out int achieved)
    {
        total = 0;
        achieved = 0;
        foreach (LevelInfo level in LevelSetup.Levels)
        {
            if (!IsPlayed(level) || !level.ChallengesTimesPars.ContainsKey(ID))
            {
                continue;
            }
            total++;
            level.LoadLevelTime();
            float time;
            if (level.LevelTime.challengesTime != null && level.LevelTime.challengesTime.TryGetValue(ID, out time) && time <= level.ChallengesTimesPars[ID])
            {
                achieved++;
            }
        }
    }

    private bool IsPlayed(LevelInfo level)
    {
        return !level.IsIntermission && !level.IgnoreInChallenges && !level.ExcludeFromChallenges.Contains(ID);
    }

    private int HighestFinishedIndex()
    {
        // Progress made this session is in ChallengeProgressData before it reaches this field.
        ChallengeProgressInfo progress;
        string name = GameplayModifiers.ChallengeProgressData.TryGetValue(ID, out progress) ? progress.HighestFinishedLevelName : HighestFinishedLevelName;
        if (string.IsNullOrEmpty(name))
        {
            return -1;
        }
        LevelInfo highest = LevelSetup.GetLevelInfoByUniqueSHName(name);
        return LevelSetup.Levels.IndexOf(highest);
    }
}
