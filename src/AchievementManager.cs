using UnityEngine;

/// <summary>
/// Counts what the player does for achievements while a level runs. The counts live in the
/// AchievementSerializer, so they last across levels and are saved with the game; LevelData is for
/// the current level only. Callers skip their reports when no manager is in the scene.
/// </summary>
public class AchievementManager : MonoBehaviour
{
    public static AchievementManager Instance;

    public AchievementStats.LevelStats LevelData = new AchievementStats.LevelStats();

    public AchievementStats.WeaponStats WeaponAchievement
    {
        get { return AchievementSerializer.Instance.Stats.Weapon; }
    }

    public AchievementStats.KatanaStats KatanaAchievement
    {
        get { return AchievementSerializer.Instance.Stats.Katana; }
    }

    public AchievementStats.KillStats MeleeAchievement
    {
        get { return AchievementSerializer.Instance.Stats.Melee; }
    }

    public AchievementStats.KillStats PistolAchievement
    {
        get { return AchievementSerializer.Instance.Stats.Pistol; }
    }

    public AchievementStats.ShotKillStats RifleAchievement
    {
        get { return AchievementSerializer.Instance.Stats.Rifle; }
    }

    public AchievementStats.ShotKillStats ShotgunAchievement
    {
        get { return AchievementSerializer.Instance.Stats.Shotgun; }
    }

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// When the level ends (won, restarted or left), the counts it added go on to the platform's stats.
    /// </summary>
    void OnDestroy()
    {
        SystemAchievementManager.Instance.Update();
    }
}
