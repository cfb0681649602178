// Stand-in for the Steamworks.NET plug-in: Steam is not running, so there is no user and no friend.
namespace Steamworks
{
	public enum EFriendFlags
	{
		k_EFriendFlagImmediate = 4
	}

	public static class SteamFriends
	{
		public static string GetPersonaName()
		{
			return string.Empty;
		}

		public static bool HasFriend(CSteamID steamID, EFriendFlags flags)
		{
			return false;
		}

		public static int GetFriendCount(EFriendFlags flags)
		{
			return 0;
		}

		public static CSteamID GetFriendByIndex(int index, EFriendFlags flags)
		{
			return new CSteamID(0);
		}

		public static string GetFriendPersonaName(CSteamID steamID)
		{
			return string.Empty;
		}
	}

	public static class SteamUser
	{
		public static CSteamID GetSteamID()
		{
			return new CSteamID(0);
		}
	}

	public static class SteamUtils
	{
		public static uint GetAppID()
		{
			return 0;
		}
	}
}
