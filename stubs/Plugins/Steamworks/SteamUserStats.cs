// Stand-in for the Steamworks.NET plug-in: Steam is not running, so no stat or achievement is read or stored.
namespace Steamworks
{
	public static class SteamUserStats
	{
		public static bool RequestCurrentStats()
		{
			return false;
		}

		public static bool GetStat(string name, out int data)
		{
			data = 0;
			return false;
		}

		public static bool SetStat(string name, int data)
		{
			return false;
		}

		public static bool GetAchievement(string name, out bool achieved)
		{
			achieved = false;
			return false;
		}

		public static bool SetAchievement(string name)
		{
			return false;
		}

		public static string GetAchievementDisplayAttribute(string name, string key)
		{
			return string.Empty;
		}

		public static bool StoreStats()
		{
			return false;
		}

		public static bool ResetAllStats(bool achievementsToo)
		{
			return false;
		}
	}
}
