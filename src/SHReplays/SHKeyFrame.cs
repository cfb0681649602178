namespace SHReplays
{
	/// <summary>
	/// One recorded state of one aspect of an object, stamped with the replay clock. Subclasses
	/// hold the values, compare them with the recorded object and apply them onto the copy.
	/// </summary>
	public abstract class SHKeyFrame
	{
		public float Time;
		public bool CameraRelative;

		/// <summary>
		/// Set on the keyframe recorded when the object was released; the copy is hidden after it
		/// until the next acquisition.
		/// </summary>
		public bool LastFrame;

		public SHKeyFrame()
		{
		}

		public virtual void Init(LanridorThis lanridorThis)
		{
			Time = SHReplaysManager.Instance.CurrentTime;
			CameraRelative = lanridorThis.CameraRelative;
		}

		public abstract bool IsEqual(LanridorThis lanridorThis);

		/// <summary>
		/// Whether this keyframe lies on the blend from prevKeyFrame to the state at time, so that
		/// it can be dropped. Values that are not blended are never dropped.
		/// </summary>
		public virtual bool CanBeInterpolated(LanridorThis lanridorThis, float time, SHKeyFrame prevKeyFrame)
		{
			return false;
		}

		/// <summary>
		/// With no previous keyframe this keyframe's state is applied; otherwise the state at time,
		/// which lies between prevKeyFrame and this one.
		/// </summary>
		public abstract void ApplyKeyFrame(SHMimicComponent mimicComponent, SHKeyFrame prevKeyFrame = null, float time = 0);

		public abstract SHKeyFrame GetCopy();

		protected virtual void CopyData(SHKeyFrame target)
		{
			target.Time = Time;
			target.CameraRelative = CameraRelative;
		}
	}
}
