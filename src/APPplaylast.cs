/// <summary>
/// Relaunches the LevelInfo saved as "lastPlayedLevel".
/// </summary>
public class APPplaylast : APPlaunchlevel
{
	public APPplaylast() : base(null, string.Empty)
	{
        level = SaveManager.Instance.GetValue("lastPlayedLevel", null) as LevelInfo;
	}
}
