using Steamworks;

/// <summary>
/// Hands the achievement counts on to the platform's stats when the platform runs.
/// </summary>
public class SystemAchievementManager
{
    private static SystemAchievementManager instance;

    public static SystemAchievementManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SystemAchievementManager();
            }
            return instance;
        }
    }

    public void Update()
    {
        if (!SteamManager.Initialized)
        {
            return;
        }
        SteamUserStats.SetStat("KatanaKill", AchievementSerializer.Instance.Stats.Katana.kills);
        SteamUserStats.StoreStats();
    }
}
