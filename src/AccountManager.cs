/*
 * Gives the game one account object through SystemUser.Instance, created on first access: a
 * SteamUser when the Steam client is running, otherwise a plain SystemUser. The base class returns
 * placeholder identity values and has empty sign-in and sign-out hooks. SteamUser overrides the
 * ID, name and friend list with calls into the Steam API.
 */
using System;

using UnityEngine;
using Steamworks;
using Debug = UnityEngine.Debug;

public class SteamUser : SystemUser
{
	public override ulong GetID()
	{
		return Steamworks.SteamUser.GetSteamID().m_SteamID;
	}

	public override string GetName()
	{
		return SteamFriends.GetPersonaName();
	}

	public override string GetUID()
	{
		return base.GetUID();
	}

	/// <summary>
	/// Returns up to count display names of immediate friends, in the order of Steam's friend
	/// index; with 40 friends and count 10, only indices 0 to 9 are read.
	/// </summary>
	public override string[] GetFriends(int count)
	{
		if (SteamFriends.HasFriend(Steamworks.SteamUser.GetSteamID(), EFriendFlags.k_EFriendFlagImmediate))
		{
			return base.GetFriends(count);
		}

		int num = SteamFriends.GetFriendCount(EFriendFlags.k_EFriendFlagImmediate);
		num = num > count ? count : num;

		var result = new string[num];
		var steamID = Steamworks.SteamUser.GetSteamID();

		for (int i = 0; i < num; i++)
		{
			CSteamID friend = SteamFriends.GetFriendByIndex(i, EFriendFlags.k_EFriendFlagImmediate);
			result[i] = SteamFriends.GetFriendPersonaName(friend);
		}
		return result;
	}
}

public class SystemUser
{
	private static SystemUser instance;

	public delegate void OnSignInDelegate (bool result);

	public static OnSignInDelegate OnSignInResult;
	public bool RequireLoad = true;

	public static bool StorageIsReady = true;

	public static SystemUser Instance
	{
		get
		{
			// The choice is made once, so a later change in whether Steam runs does not swap the
			// instance.
			if (instance == null)
			{
				instance = SteamAPI.IsSteamRunning() ? new SteamUser() : new SystemUser();
			}

			return instance;
		}
	}

	public virtual string GetName()
	{
		return "Gamer Tag";
	}

	public virtual string GetUID()
	{
		return string.Empty;
	}

	public virtual ulong GetID()
	{
		return 0;
	}

	public virtual string[] GetFriends(int count)
	{
		return null;
	}

	public virtual bool CheckIfUserController(uint id)
	{
		return true;
	}

	public virtual void OnUserChange()
	{

	}

	public virtual void OnUserSignIn(int id = 0)
	{

	}

	public virtual void OnSignOutStarted(int id = 0, IntPtr ptr = new IntPtr())
	{

	}

	public virtual void OnUserSingOut(int id = 0)
	{

	}

	public virtual void SetNewUser(int userid)
	{

	}

	public virtual void AccoutPicker (OnSignInDelegate OnSignInResult)
	{

	}
}
