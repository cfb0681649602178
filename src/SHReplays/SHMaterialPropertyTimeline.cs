namespace SHReplays
{
	/// <summary>
	/// A timeline for one property of one material slot. The keyframes read and write the property
	/// that the timeline selects on the recorder and on the copy before each call.
	/// </summary>
	public class SHMaterialPropertyTimeline : SHTimeline
	{
		public int MaterialIndex;
		public int PropertyID;

		public SHMaterialPropertyTimeline(CreateKeyFrameDelegate createNewKeyFrame, int materialIndex, int propertyID)
			: base(createNewKeyFrame)
		{
			MaterialIndex = materialIndex;
			PropertyID = propertyID;
		}

		public override void RecordFirstFrame(LanridorThis lanridorThis)
		{
			SelectProperty(lanridorThis);
			base.RecordFirstFrame(lanridorThis);
		}

		public override void RecordFrame(LanridorThis lanridorThis)
		{
			SelectProperty(lanridorThis);
			base.RecordFrame(lanridorThis);
		}

		public override void RecordLastFrame(LanridorThis lanridorThis)
		{
			SelectProperty(lanridorThis);
			base.RecordLastFrame(lanridorThis);
		}

		public override void SimulateFirstFrame(SHMimicObject mimicObject)
		{
			SelectProperty(mimicObject.MimicComponent);
			base.SimulateFirstFrame(mimicObject);
		}

		public override void UpdateMimicObject(SHMimicObject mimicObject, float time)
		{
			SelectProperty(mimicObject.MimicComponent);
			base.UpdateMimicObject(mimicObject, time);
		}

		protected void SelectProperty(LanridorThis lanridorThis)
		{
			lanridorThis.CurrentMaterialIndex = MaterialIndex;
			lanridorThis.CurrentMaterialPropertyID = PropertyID;
		}

		protected void SelectProperty(SHMimicComponent mimicComponent)
		{
			mimicComponent.CurrentMaterialIndex = MaterialIndex;
			mimicComponent.CurrentMaterialPropertyID = PropertyID;
		}
	}
}
