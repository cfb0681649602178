namespace SHReplays
{
	/// <summary>
	/// A transform keyframe for the bone that the skinned mesh copy selects on the recorder with
	/// CurrentBoneIndex.
	/// </summary>
	public class SHBoneTransformKeyFrame : SHTransformKeyFrame
	{
		public SHBoneTransformKeyFrame()
		{
		}

		public new static SHKeyFrame CreateKeyFrame()
		{
			return new SHBoneTransformKeyFrame();
		}

		public override void Init(LanridorThis lanridorThis)
		{
			base.Init(lanridorThis);

			Init(lanridorThis.GetCurrentBone());
		}

		public override bool IsEqual(LanridorThis lanridorThis)
		{
			return IsEqual(lanridorThis.GetCurrentBone());
		}

		public override bool CanBeInterpolated(LanridorThis lanridorThis, float time, SHKeyFrame prevKeyFrame)
		{
			return CanBeInterpolated(lanridorThis.GetCurrentBone(), time, prevKeyFrame as SHTransformKeyFrame);
		}

		public override SHKeyFrame GetCopy()
		{
			SHBoneTransformKeyFrame copy = new SHBoneTransformKeyFrame();

			CopyData(copy);

			return copy;
		}
	}
}
