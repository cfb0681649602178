/*
 * Stores slow-motion changes as a time-ordered list of keyframes and turns them into a speed
 * factor. Each Record call appends a hold key at the old value and a ramp key at the target. It
 * can also add a pair that returns to 1 after a duration, and a later call made before that return
 * drops the pending pair. GetSlowmo interpolates linearly between keys.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SHReplays
{
    public class SHReplaySlowmo
    {
        public LinkedList<SHReplaySlowmoKeyFrame> Timeline = new LinkedList<SHReplaySlowmoKeyFrame>();

        public const float SlowmoInterpolationTime = 0.05f;

        /// <summary>
        /// This is the pair queued by the last Record call with a positive duration, kept so that a
        /// newer call can withdraw it.
        /// </summary>
        private SHReplaySlowmoKeyFrame DelayedKeyFrame0;
        private SHReplaySlowmoKeyFrame DelayedKeyFrame1;

        public SHReplaySlowmo()
        {

        }

        public void Clear()
        {
            Timeline.Clear();
            DelayedKeyFrame0 = null;
            DelayedKeyFrame1 = null;
        }

        /// <summary>
        /// Example: on an empty timeline, Record(0.5, 2, 1) adds the keys 1 at 2, 0.5 at 2.05, 0.5
        /// at 3.05 and 1 at 3.1. A following call at time 2.5 removes the last two keys and
        /// continues from 0.5 at 2.5.
        /// </summary>
        public void Record(float targetSlowmo, float time, float duration, float slowmoInterpolationTime = SlowmoInterpolationTime)
        {
            // Only a return that has not yet begun is withdrawn; once time has passed
            // DelayedKeyFrame0, the pair stays.
            if (DelayedKeyFrame0 != null && DelayedKeyFrame0.Time > time)
            {
                Timeline.Remove(DelayedKeyFrame0);
                Timeline.Remove(DelayedKeyFrame1);
                DelayedKeyFrame0 = null;
                DelayedKeyFrame1 = null;
            }

            SHReplaySlowmoKeyFrame lastKeyFrame = GetLastKeyframe();
            if (lastKeyFrame != null)
            {
                Record(lastKeyFrame.Slowmo, time);
            }
            else
            {
                Record(1f, time);
            }
            Record(targetSlowmo, time + slowmoInterpolationTime);

            if (duration > 0)
            {
                lastKeyFrame = GetLastKeyframe();

                DelayedKeyFrame0 = new SHReplaySlowmoKeyFrame();
                DelayedKeyFrame0.Slowmo = lastKeyFrame.Slowmo;
                DelayedKeyFrame0.Time = lastKeyFrame.Time + duration;
                Timeline.AddLast(DelayedKeyFrame0);

                DelayedKeyFrame1 = new SHReplaySlowmoKeyFrame();
                DelayedKeyFrame1.Slowmo = 1;
                // The ramp back to 1 always uses the class constant, whatever
                // slowmoInterpolationTime was passed.
                DelayedKeyFrame1.Time = DelayedKeyFrame0.Time + SlowmoInterpolationTime;
                Timeline.AddLast(DelayedKeyFrame1);
            }
        }

        protected void Record(float targetSlowmo, float time)
        {
            SHReplaySlowmoKeyFrame item = new SHReplaySlowmoKeyFrame();
            item.Time = time;
            item.Slowmo = targetSlowmo;
            Timeline.AddLast(item);
        }

        public float GetSlowmo(float time)
        {
            float slowmo = 1;

            if (Timeline.Count > 0)
            {
                LinkedListNode<SHReplaySlowmoKeyFrame> node = Timeline.First;
                slowmo = 1f / Timeline.Last.Value.Slowmo;

                // Scans from the second key for the first key later than time and blends it with
                // the key before it; with a single key the loop never runs.
                while (node.Next != null)
                {
                    node = node.Next;
                    if (node.Value.Time > time)
                    {
                        SHReplaySlowmoKeyFrame prevKeyFrame = node.Previous.Value;
                        SHReplaySlowmoKeyFrame nextKeyFrame = node.Value;
                        // Returns the reciprocal of the blended factor, e.g. halfway between 1 and
                        // 0.5 gives 1/0.75. After the last key, the reciprocal of its value is
                        // returned.
                        slowmo = 1f / Interpolate.Ease(Interpolate.EaseType.Linear)(prevKeyFrame.Slowmo, nextKeyFrame.Slowmo, (time - prevKeyFrame.Time) / (nextKeyFrame.Time - prevKeyFrame.Time), 1f);
                        break;
                    }
                }
            }

            return slowmo;
        }

        protected SHReplaySlowmoKeyFrame GetLastKeyframe()
        {
            SHReplaySlowmoKeyFrame item = null;
            if (Timeline.Count > 0)
            {
                item = Timeline.Last.Value;
            }

            return item;
        }
    }

    public class SHReplaySlowmoKeyFrame
    {
        public float Time;
        public float Slowmo = 1f;
    }
}
