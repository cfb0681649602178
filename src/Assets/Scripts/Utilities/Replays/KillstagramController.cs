// The game's own client of the Killstagram upload service (the server is what is absent here): sends the captured clip to the server at FrontendAddress (a setting); with no server the replay editor's upload error path runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using Utilities.Replays;

namespace Assets.Scripts.Utilities.Replays
{
    /// <summary>
    /// Uploads the clip that ReplayManager captured and reports the result to the replay player.
    /// One lives in each scene.
    /// </summary>
    public class KillstagramController : MonoBehaviour
    {
        /// <summary>
        /// The service's address, from the KILLSTAGRAM_ADDRESS environment variable when it is set.
        /// </summary>
        public static string FrontendAddress = Environment.GetEnvironmentVariable("KILLSTAGRAM_ADDRESS") ?? "http://killstagram.example";

        private static KillstagramController _instance;

        public static KillstagramController Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GameObject("KillstagramController").AddComponent<KillstagramController>();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Raised when the replay editor is done and the game goes back to its ending.
        /// </summary>
        public event Action UploadFinished;

        private enum UploadState
        {
            None,
            Uploading,
            Succeeded,
            Failed
        }

        private volatile UploadState _uploadState = UploadState.None;

        public void BackToEnding()
        {
            if (UploadFinished != null)
            {
                UploadFinished();
            }
        }

        /// <summary>
        /// Ends the capture and posts its frames (PNG files one after another) on another thread;
        /// Update hands the result to the replay player.
        /// </summary>
        public void UploadReplay(int kills)
        {
            ReplayManager.Instance.EndCapture();
            List<byte[]> frames = new List<byte[]>(ReplayManager.Instance.Frames);
            string url = string.Format("{0}/api/replays?user={1}&kills={2}&fps={3}", FrontendAddress,
                KillstagramIdManager.Instance.GetCachedKillstagramId(), kills, ReplayManager.Instance.CaptureFPS);
            _uploadState = UploadState.Uploading;

            new Thread(() =>
            {
                try
                {
                    MemoryStream clip = new MemoryStream();
                    frames.ForEach(frame => clip.Write(frame, 0, frame.Length));
                    using (ShortTimeoutWebClient client = new ShortTimeoutWebClient())
                    {
                        client.UploadData(url, clip.ToArray());
                    }
                    _uploadState = UploadState.Succeeded;
                }
                catch (Exception e)
                {
                    Debug.Log("Replay upload failed: " + e.Message);
                    _uploadState = UploadState.Failed;
                }
            }).Start();
        }

        private void Update()
        {
            if (_uploadState == UploadState.Succeeded || _uploadState == UploadState.Failed)
            {
                bool succeeded = _uploadState == UploadState.Succeeded;
                _uploadState = UploadState.None;

                if (BralarixPlayer.Current != null)
                {
                    if (succeeded)
                    {
                        BralarixPlayer.Current.UploadFinished();
                    }
                    else
                    {
                        BralarixPlayer.Current.UploadError();
                    }
                }
            }
        }
    }
}
