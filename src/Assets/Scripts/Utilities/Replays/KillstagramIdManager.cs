// The game's own client of the Killstagram account service (the server is what is absent here): asks the server at KillstagramController.FrontendAddress for an id; with no server nothing is cached and the callers' failure paths run.
using System;
using System.Threading;
using Newtonsoft.Json;
using UnityEngine;
using Utilities.Replays;

namespace Assets.Scripts.Utilities.Replays
{
    /// <summary>
    /// Keeps the player's Killstagram id and the claim token that binds it to an account, once the
    /// server has handed them out, for the rest of the run.
    /// </summary>
    public class KillstagramIdManager
    {
        private static KillstagramIdManager _instance;

        public static KillstagramIdManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new KillstagramIdManager();
                }
                return _instance;
            }
        }

        private volatile string _killstagramId;
        private volatile string _claimToken;
        private volatile bool _failureLogged;

        public string GetCachedKillstagramId()
        {
            return _killstagramId;
        }

        public string GetCachedKillstagramClaimToken()
        {
            return _claimToken;
        }

        /// <summary>
        /// Calls back at once when an id is cached. Otherwise the server is asked on another thread
        /// (it answers a JSON array: id, claim token) and the callback runs there only when it
        /// answers.
        /// </summary>
        public void AcquireKillstagramIdAsync(Action<string> onAcquired = null)
        {
            if (!string.IsNullOrEmpty(_killstagramId))
            {
                if (onAcquired != null)
                {
                    onAcquired(_killstagramId);
                }
                return;
            }

            new Thread(() =>
            {
                try
                {
                    using (ShortTimeoutWebClient client = new ShortTimeoutWebClient())
                    {
                        string[] answer = JsonConvert.DeserializeObject<string[]>(client.DownloadString(KillstagramController.FrontendAddress + "/api/id"));
                        _claimToken = answer[1];
                        _killstagramId = answer[0];
                    }
                }
                catch (Exception e)
                {
                    // Once a run: the messages client (SupershoutHandler) asks again at every heartbeat.
                    if (!_failureLogged)
                        Debug.Log("Killstagram id not acquired: " + e.Message);
                    _failureLogged = true;
                    return;
                }

                try
                {
                    if (onAcquired != null)
                    {
                        onAcquired(_killstagramId);
                    }
                }
                catch (Exception e)
                {
                    // As the engine does for a thread's uncaught exception: logged, the game goes on.
                    Debug.LogException(e);
                }
            }).Start();
        }

        /// <summary>
        /// Asks the server for a discount claim token for the cached id; null when it can't be
        /// reached.
        /// </summary>
        public string AcquireDiscountClaimToken()
        {
            try
            {
                using (ShortTimeoutWebClient client = new ShortTimeoutWebClient())
                {
                    return client.DownloadString(KillstagramController.FrontendAddress + "/api/discount/" + _killstagramId);
                }
            }
            catch (Exception e)
            {
                Debug.Log("Killstagram discount token not acquired: " + e.Message);
                return null;
            }
        }
    }
}
