/// <summary>
/// The katana-kill achievement counter: each Tick counts one katana kill and hands the count on
/// to the platform's stats.
/// </summary>
public class AchievementKatanaKill
{
    public void Tick()
    {
        AchievementSerializer.Instance.Stats.Katana.PrimaryKill();
        SystemAchievementManager.Instance.Update();
    }
}
