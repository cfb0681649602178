using Newtonsoft.Json;

/// <summary>
/// Keeps the achievement counts in the save (SaveManager.AchievementStats, as JSON); SaveManager
/// calls Save before it writes the file.
/// </summary>
public class AchievementSerializer
{
    private static AchievementSerializer instance;

    private AchievementStats stats;

    public static AchievementSerializer Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AchievementSerializer();
            }
            return instance;
        }
    }

    /// <summary>
    /// Read from the save on first use.
    /// </summary>
    public AchievementStats Stats
    {
        get
        {
            if (stats == null)
            {
                string saved = SaveManager.Instance.GetValue(SaveManager.AchievementStats) as string;
                stats = string.IsNullOrEmpty(saved) ? new AchievementStats() : JsonConvert.DeserializeObject<AchievementStats>(saved);
            }
            return stats;
        }
    }

    /// <summary>
    /// Drops the counts in memory, so the next use reads them from the save again.
    /// </summary>
    public void Initialize()
    {
        stats = null;
    }

    public void Save()
    {
        SaveManager.Instance.SetValue(SaveManager.AchievementStats, JsonConvert.SerializeObject(Stats));
    }
}
