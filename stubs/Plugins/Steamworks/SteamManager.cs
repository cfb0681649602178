// Stand-in for the game's Steam wrapper component over Steamworks.NET: Steam is not running, so it never initialises.
using Steamworks;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
	public static bool Initialized
	{
		get
		{
			return SteamAPI.IsSteamRunning();
		}
	}
}
