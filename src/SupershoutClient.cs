using System;
using System.Threading;
using Assets.Scripts.Utilities.Replays;
using UnityEngine;
using System.Net;

/// <summary>
/// Client for communicating with Supershout API
/// </summary>
public static class SupershoutClient
{
    /// Set when a thread is active in which there will be no new starts
    private static bool _busy = false;
    /// <summary>
    /// Set at load so the first heartbeat waits one full interval.
    /// </summary>
    private static DateTime _lastHeartbeat;

    /// The messages server, from the SUPERSHOUT_ADDRESS environment variable when it is set.
    public static string Address = Environment.GetEnvironmentVariable("SUPERSHOUT_ADDRESS") ?? "http://messages.example";

    /// Event fired when new messages are recieved
    public static event Action<string[]> OnNewMessages;

    static SupershoutClient()
    {
        _lastHeartbeat = DateTime.Now;
    }

    /// <summary>
    /// Clears all functions subscribed to new messages
    /// </summary>
    public static void ClearHandlers()
    {
        OnNewMessages = null;
    }

    public static void Heartbeat(float interval)
    {
        // Don't allow multiple threads
        if (_busy || _lastHeartbeat.AddSeconds(interval) > DateTime.Now) return;
		
		new Thread(() =>
		{
			_busy = true;
			_lastHeartbeat = DateTime.Now;
			try
			{
				// The fetch runs in a callback; _busy is cleared in finally once this call
				// returns, which may be before the messages are handled.
				KillstagramIdManager.Instance.AcquireKillstagramIdAsync((killstagramId) =>
				{
					HandlePendingMessages();
				});
			}
			catch (Exception e)
			{
				Debug.Log(e);
			}
			finally {
				_busy = false;
			}
		}).Start();
    }

    /// <summary>
    /// Blocks the calling thread on the download; handlers run on that thread, so Unity objects
    /// must not be touched inside them.
    /// </summary>
    public static void HandlePendingMessages()
    {
        using (WebClient client = new WebClient())
        {
            string url = Address + "/api/Messages/" + KillstagramIdManager.Instance.GetCachedKillstagramId();

            string serilizedMessages = client.DownloadString(new Uri(url));
            string[] messages = ParadoxNotion.Serialization.JSON.Deserialize<string[]>(serilizedMessages);

            if (OnNewMessages != null)
            {
                // Called with whatever the JSON gives, which may be null if the body is not a
                // string array.
                OnNewMessages(messages);
            }
        }
    }
}
