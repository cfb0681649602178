// Stand-in for the Steamworks.NET plug-in: Steam is not running.
namespace Steamworks
{
	public static class SteamAPI
	{
		public static bool IsSteamRunning()
		{
			return false;
		}
	}
}
