// Stand-in for the Steamworks.NET plug-in: ids and callbacks; with Steam not running no callback fires.
namespace Steamworks
{
	public struct CSteamID
	{
		public ulong m_SteamID;

		public CSteamID(ulong id)
		{
			m_SteamID = id;
		}
	}

	public struct CGameID
	{
		public ulong m_GameID;

		public CGameID(ulong id)
		{
			m_GameID = id;
		}
	}

	public struct UserStatsReceived_t
	{
	}

	public struct UserStatsStored_t
	{
	}

	public struct UserAchievementStored_t
	{
	}

	public class Callback<T>
	{
		public delegate void DispatchDelegate(T param);

		private DispatchDelegate func;

		public static Callback<T> Create(DispatchDelegate func)
		{
			return new Callback<T> { func = func };
		}
	}
}
