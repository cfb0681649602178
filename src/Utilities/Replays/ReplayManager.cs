using System;
using System.Collections.Generic;
using UnityEngine;

namespace Utilities.Replays
{
    /// <summary>
    /// Collects the frames that ReplayRecorder captures into one clip for upload. A capture starts
    /// with the first frame after Reset and ends with EndCapture; the clip is kept until the next
    /// Reset or Dispose.
    /// </summary>
    public class ReplayManager : IDisposable
    {
        private static ReplayManager _instance;

        public static ReplayManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ReplayManager();
                }
                return _instance;
            }
        }

        public int CaptureFPS = 60;

        public int FrameWidth { get; private set; }

        public int FrameHeight { get; private set; }

        public bool IsCapturing { get; private set; }

        /// <summary>
        /// The captured frames as PNG files, in order.
        /// </summary>
        public List<byte[]> Frames = new List<byte[]>();

        /// <summary>
        /// Ends any capture and drops its clip; the next frames are read at the given size.
        /// </summary>
        public void Reset(int width, int height)
        {
            EndCapture();
            Frames.Clear();
            FrameWidth = width;
            FrameHeight = height;
        }

        /// <summary>
        /// Reads the screen into one frame of the clip. Called by the recorder after its camera has
        /// drawn.
        /// </summary>
        public void CaptureFrame()
        {
            IsCapturing = true;
            Texture2D frame = new Texture2D(FrameWidth, FrameHeight, TextureFormat.RGB24, false);
            frame.ReadPixels(new Rect(0, 0, FrameWidth, FrameHeight), 0, 0);
            Frames.Add(frame.EncodeToPNG());
            UnityEngine.Object.Destroy(frame);
        }

        public void EndCapture()
        {
            IsCapturing = false;
        }

        public void Dispose()
        {
            EndCapture();
            Frames.Clear();
        }
    }
}
