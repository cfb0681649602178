/*
 * Global replay controller, created on first use of Instance. While recording, it keeps a replay
 * clock, CurrentTime, that grows by real elapsed time scaled by the slow-motion timeline, and
 * StopRecording fixes that clock as ReplayTotalTime. Playback then prepares the mimics, moves
 * PlaybackTime through that range with wrapping at both ends, and pushes each new time to the
 * mimics.
 */
using System.Linq;
using UnityEngine;

namespace SHReplays
{
    public class SHReplaysManager
    {
        public SHReplaysManager()
        {
            MimicsManager = new SHMimicsManager();
            SlowmoManager = new SHReplaySlowmo();
            IsRecording = false;
            Playback = false;
        }

        private static SHReplaysManager _instance = null;

        public static SHReplaysManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SHReplaysManager();
                }
                return _instance;
            }
        }

        public SHMimicsManager MimicsManager { get; private set; }

        public SHReplaySlowmo SlowmoManager { get; private set; }

        public bool IsRecording { get; private set; }

        public void StartRecording()
        {
            // Ends any running recording first, without marking it final, before everything
            // recorded is cleared.
            StopRecording();

            MimicsManager.Clear();
            SlowmoManager.Clear();

            RecordingStartTime = Time.timeSinceLevelLoad;
            PrevTimeSinceLevelLoad = Time.timeSinceLevelLoad;
            CurrentTime = 0;
            ReplayTotalTime = 0;
            IsRecording = true;
        }

        public void StopRecording(bool final = false)
        {
            if (IsRecording)
            {
                IsRecording = false;
                // One last time update counts the interval since the previous frame before the
                // total is fixed.
                UpdateTime();
                ReplayTotalTime = CurrentTime;
                if (final)
                {
                    MimicsManager.IgnoreRecordingLastFrame();
                }
            }
        }

        public float CurrentTime { get; protected set; }

        public float ReplayTotalTime { get; protected set; }

        public float RecordingStartTime { get; protected set; }

        public float PrevTimeSinceLevelLoad { get; set; }

        /// <summary>
        /// With a start of 0, slow-motion keys and lookups use raw timeSinceLevelLoad instead of
        /// time since the recording began.
        /// </summary>
        public void ResetRecordingStartTime()
        {
            RecordingStartTime = 0;
        }

        public void UpdateTime()
        {
            if (IsRecording)
            {
                // GetSlowmo returns the reciprocal of the factor, so 0.1 s of real time at factor
                // 0.5 adds 0.2 to CurrentTime and lengthens that part of the replay.
                CurrentTime += (Time.timeSinceLevelLoad - PrevTimeSinceLevelLoad) * SlowmoManager.GetSlowmo(Time.timeSinceLevelLoad - RecordingStartTime);
                PrevTimeSinceLevelLoad = Time.timeSinceLevelLoad;
            }
        }

        public void InsertDelay(float delay)
        {
            // Adds a gap to the replay clock without touching PrevTimeSinceLevelLoad, so the next
            // frame's delta is unaffected.
            CurrentTime += delay;
        }

        public void Slowmo(float targetSlowmo, float duration, float slowmoInterpolationTime = 0.05f)
        {
            // The key time uses the same base as the lookup in UpdateTime: seconds since
            // RecordingStartTime.
            SlowmoManager.Record(targetSlowmo, Time.timeSinceLevelLoad - RecordingStartTime, duration, slowmoInterpolationTime);
        }

        public void ShowWeaponMimics()
        {
            if (Playback)
            {
                MimicsManager.ShowWeaponMimics();
            }
        }

        public void HideWeaponMimics()
        {
            if (Playback)
            {
                MimicsManager.HideWeaponMimics();
            }
        }

        public bool Playback { get; private set; }

        public bool Rewind { get; set; }

        protected float playbackSpeed = 30f;

        public float PlaybackSpeed
        {
            get
            {
                return playbackSpeed;
            }
            set
            {
                // Negative values become 0; the direction is set only through Rewind.
                playbackSpeed = Mathf.Max(0, value);
            }
        }

        public void StartPlayback()
        {
            if (!Playback)
            {
                // Mimics are prepared once per playback. The slow-motion keys are cleared here,
                // since UpdateTime only reads them while recording.
                MimicsManager.PrepareMimics();
                SlowmoManager.Clear();
                Playback = true;
                PlaybackTime = 0;
            }
        }

        /// <returns>Corrected playback time</returns>
        public float SetPlaybackTime(float time)
        {
            if (Playback)
            {
                PlaybackTime = CorrectPlaybackTime(time);
                MimicsManager.UpdateMimics(PlaybackTime);
            }

            return PlaybackTime;
        }

        public void PlaybackUpdate()
        {
            if (Playback)
            {
                PlaybackTime += Time.deltaTime * PlaybackSpeed * (Rewind ? -1f : 1f);
                PlaybackTime = CorrectPlaybackTime(PlaybackTime);
                MimicsManager.UpdateMimics(PlaybackTime);
            }
        }

        public float CorrectPlaybackTime(float playbackTime)
        {
            // Wraps the time into the range 0 to ReplayTotalTime: with a total of 10, -3 becomes 7
            // and 23 becomes 3, while exactly 10 is kept. With no recorded length it returns 0.
            if (ReplayTotalTime <= 0)
            {
                return 0;
            }

            while (playbackTime < 0)
            {
                playbackTime += ReplayTotalTime;
            }

            while (playbackTime > ReplayTotalTime)
            {
                playbackTime -= ReplayTotalTime;
            }

            return playbackTime;
        }

        public void StopPlayback()
        {
            Playback = false;
            MimicsManager.Clear();
            ReplayTotalTime = 0;
            PlaybackTime = 0;
        }

        public float PlaybackTime { get; protected set; }
    }
}
