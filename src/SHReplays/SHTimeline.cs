using System.Collections.Generic;

namespace SHReplays
{
	/// <summary>
	/// The keyframes of one aspect of a recorded object, in time order. A keyframe is added only
	/// when the state changes; a keyframe that the blend between its neighbours reaches anyway is
	/// dropped. Several acquisitions of the same copy follow each other in one timeline, each
	/// closed by a keyframe marked LastFrame.
	/// </summary>
	public class SHTimeline
	{
		public delegate SHKeyFrame CreateKeyFrameDelegate();

		public CreateKeyFrameDelegate CreateNewKeyFrame;

		public LinkedList<SHKeyFrame> Timeline = new LinkedList<SHKeyFrame>();

		public SHKeyFrame[] TimelineForPlayback = new SHKeyFrame[0];

		/// <summary>
		/// The replay time of the last sample that matched the last keyframe.
		/// </summary>
		protected float lastUnchangedTime = -1;

		public SHTimeline(CreateKeyFrameDelegate createNewKeyFrame)
		{
			CreateNewKeyFrame = createNewKeyFrame;
		}

		public virtual void RecordFirstFrame(LanridorThis lanridorThis)
		{
			AddKeyFrame(lanridorThis);
		}

		/// <summary>
		/// When the state changed after unchanged samples, a copy of the last keyframe first holds
		/// the old state up to the last unchanged sample, so the copy does not drift meanwhile.
		/// </summary>
		public virtual void RecordFrame(LanridorThis lanridorThis)
		{
			if (Timeline.Count == 0)
			{
				AddKeyFrame(lanridorThis);
				return;
			}

			SHKeyFrame lastKeyFrame = Timeline.Last.Value;

			if (lastKeyFrame.IsEqual(lanridorThis))
			{
				lastUnchangedTime = SHReplaysManager.Instance.CurrentTime;
				return;
			}

			if (!AddHoldKeyFrame() && Timeline.Count > 1 && !Timeline.Last.Previous.Value.LastFrame &&
				lastKeyFrame.CanBeInterpolated(lanridorThis, SHReplaysManager.Instance.CurrentTime, Timeline.Last.Previous.Value))
			{
				Timeline.RemoveLast();
			}

			AddKeyFrame(lanridorThis);
		}

		public virtual void RecordLastFrame(LanridorThis lanridorThis)
		{
			AddHoldKeyFrame();
			AddKeyFrame(lanridorThis).LastFrame = true;
		}

		protected bool AddHoldKeyFrame()
		{
			if (Timeline.Count > 0 && lastUnchangedTime > Timeline.Last.Value.Time)
			{
				SHKeyFrame holdKeyFrame = Timeline.Last.Value.GetCopy();
				holdKeyFrame.Time = lastUnchangedTime;
				Timeline.AddLast(holdKeyFrame);

				return true;
			}

			return false;
		}

		protected SHKeyFrame AddKeyFrame(LanridorThis lanridorThis)
		{
			SHKeyFrame keyFrame = CreateNewKeyFrame();
			keyFrame.Init(lanridorThis);
			Timeline.AddLast(keyFrame);
			lastUnchangedTime = -1;

			return keyFrame;
		}

		public virtual void PrepareForPlayback()
		{
			TimelineForPlayback = new SHKeyFrame[Timeline.Count];
			Timeline.CopyTo(TimelineForPlayback, 0);
		}

		public virtual void SimulateFirstFrame(SHMimicObject mimicObject)
		{
			if (TimelineForPlayback.Length > 0)
			{
				TimelineForPlayback[0].ApplyKeyFrame(mimicObject.MimicComponent);
			}
		}

		/// <summary>
		/// Shows the copy from its first keyframe on and hides it after a LastFrame keyframe until
		/// the next acquisition. Between two keyframes the later one blends from the earlier one.
		/// </summary>
		public virtual void UpdateMimicObject(SHMimicObject mimicObject, float time)
		{
			int index = FindKeyFrame(time);

			if (index < 0 || (TimelineForPlayback[index].LastFrame && time > TimelineForPlayback[index].Time))
			{
				mimicObject.SetMimicObjectActive(false);
				return;
			}

			if (index + 1 < TimelineForPlayback.Length)
			{
				TimelineForPlayback[index + 1].ApplyKeyFrame(mimicObject.MimicComponent, TimelineForPlayback[index], time);
			}
			else
			{
				TimelineForPlayback[index].ApplyKeyFrame(mimicObject.MimicComponent);
			}

			mimicObject.SetMimicObjectActive(true);
		}

		/// <summary>
		/// Returns the index of the last keyframe at or before time, or -1 when there is none.
		/// </summary>
		protected int FindKeyFrame(float time)
		{
			int low = 0;
			int high = TimelineForPlayback.Length - 1;
			int found = -1;

			while (low <= high)
			{
				int middle = (low + high) / 2;
				if (TimelineForPlayback[middle].Time <= time)
				{
					found = middle;
					low = middle + 1;
				}
				else
				{
					high = middle - 1;
				}
			}

			return found;
		}
	}
}
