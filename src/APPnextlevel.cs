public class APPnextlevel : APPlaunchlevel
{
	// Apps launched by name (the clicker) are made without arguments.
	public APPnextlevel() : this("")
	{
	}

	/// <summary>
	/// The level to launch is the next level, so its play count starts again at zero.
	/// </summary>
	public APPnextlevel(string forceInterAppName = "") : base(LevelSetup.GetNextLevelInfo(), forceInterAppName)
	{
		LevelSetup.CurrentLevelPlayCount = 0;
	}
}
