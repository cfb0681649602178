// Stand-in for the Steamworks.NET plug-in's SteamManager component: Steam is not running, so it never initialises.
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
