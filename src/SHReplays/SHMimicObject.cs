/*
 * One recorded instance of a source, holding the SHTimeline list that subclasses fill in
 * InitTimelines. Recording runs Acquire, which records the first frame on every timeline, then
 * RecordFrame each frame, then Release, which records the last frame unless
 * IgnoreRecordingLastFrame is set. For playback, PrepareMimicObject readies the timelines, builds
 * an inactive GameObject with an SHMimicComponent, lets the subclass add its components and
 * applies frame 0; UpdateMimicObject then drives every timeline at a given time while the object
 * is not hidden.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SHReplays
{
	public abstract class SHMimicObject
	{
		/// <summary>
		/// Every loop below walks the timelines in the order InitTimelines added them.
		/// </summary>
		public List<SHTimeline> Timelines = new List<SHTimeline>();

		public SHMimicObject()
		{
			MimicID = -1;
			MimicObjectID = -1;
			MimicObject = null;
			IsAcquired = false;
			IsWeapon = false;
			IsHidden = false;

			IgnoreRecordingLastFrame = false;
		}

		public int MimicID
		{
			get;
			protected set;
		}

		public int MimicObjectID
		{
			get;
			protected set;
		}

		public GameObject MimicObject
		{
			get;
			protected set;
		}

		public SHMimicComponent MimicComponent
		{
			get;
			protected set;
		}

		public bool IsAcquired
		{
			get;
			protected set;
		}

		public bool IsHidden
		{
			get;
			protected set;
		}

		public bool IsWeapon
		{
			get;
			set;
		}

		public virtual bool IgnoreRecordingLastFrame
		{
			get;
			set;
		}

		/// <summary>
		/// parentId is the owning SHMimic's ID and id this object's number within it.
		/// </summary>
		public virtual void Init(int parentId, int id, LanridorThis lanridorThis)
		{
			MimicID = parentId;
			MimicObjectID = id;
			MimicObject = null;
			IsAcquired = false;
			IsWeapon = false;
			IsHidden = false;

			InitTimelines(lanridorThis);

			// Assigned through the virtual property, so an override such as the body one runs here
			// as well.
			IgnoreRecordingLastFrame = false;
		}

		protected virtual void InitTimelinesForMaterialProperties(LanridorThis lanridorThis)
		{
			// One timeline per recordable property, keyed by material index and property ID;
			// property types other than the four below get no timeline.
			for (int i = 0; i < lanridorThis.RendererWrapper.RecordableProperties.Count; i++)
			{
				RendererWrapper.RecordableProperty recordableProperty = lanridorThis.RendererWrapper.RecordableProperties[i];

				switch (recordableProperty.Type)
				{
					case MaterialDefinition.MaterialPropertyType.Float:
						Timelines.Add(new SHMaterialPropertyTimeline(SHFloatMaterialPropertyKeyFrame.CreateKeyFrame, recordableProperty.MaterialIndex, recordableProperty.ID));

						break;

					case MaterialDefinition.MaterialPropertyType.Color:
						Timelines.Add(new SHMaterialPropertyTimeline(SHColorMaterialPropertyKeyFrame.CreateKeyFrame, recordableProperty.MaterialIndex, recordableProperty.ID));

						break;

					case MaterialDefinition.MaterialPropertyType.Vector:
						Timelines.Add(new SHMaterialPropertyTimeline(SHVectorMaterialPropertyKeyFrame.CreateKeyFrame, recordableProperty.MaterialIndex, recordableProperty.ID));

						break;

					case MaterialDefinition.MaterialPropertyType.Matrix:
						Timelines.Add(new SHMaterialPropertyTimeline(SHMatrixMaterialPropertyKeyFrame.CreateKeyFrame, recordableProperty.MaterialIndex, recordableProperty.ID));

						break;
				}
			}
		}

		protected abstract void InitTimelines(LanridorThis lanridorThis);
		public virtual void SetMimicObjectActive(bool active)
		{
			// Acting only on a change skips redundant SetActive calls.
			if (MimicObject.activeSelf != active)
			{
				MimicObject.SetActive(active);
			}
		}

		public virtual void PrepareMimicObject(SHMimic parent)
		{
			// Timelines are ready before the GameObject exists, and frame 0 is applied last so its
			// keyframes find the components added by PrepareMimicObjectInternal.
			PrepareTimelineForPlayback();

			// creamos el gameObject y preparamos la entidad con el componente de actualización
			MimicObject = new GameObject("Mimic: " + MimicID + "-" + MimicObjectID);
			MimicComponent = MimicObject.AddComponent<SHMimicComponent>();
			MimicComponent.Transform = MimicObject.transform;

			PrepareMimicObjectInternal(parent);

			// Left inactive until SetMimicObjectActive(true).
			MimicObject.SetActive(false);

			// ejecutar la información del frame 0 en cada timeline
			SimulateFirstFrame();
		}

		protected abstract void PrepareMimicObjectInternal(SHMimic parent);

		public virtual void OnDestroy()
		{
			// Unity's Object.Destroy removes the GameObject at the end of the current frame, not
			// immediately.
			Object.Destroy(MimicObject);
		}

		protected virtual void PrepareTimelineForPlayback()
		{
			for (int i = 0; i < Timelines.Count; i++)
			{
				Timelines[i].PrepareForPlayback();
			}
		}

		protected virtual void SimulateFirstFrame()
		{
			for (int i = 0; i < Timelines.Count; i++)
			{
				Timelines[i].SimulateFirstFrame(this);
			}
		}

		public virtual void Acquire(LanridorThis lanridorThis)
		{
			// Marked acquired first, so the pool in SHMimic will not hand this object out again.
			IsAcquired = true;

			for (int i = 0; i < Timelines.Count; i++)
			{
				Timelines[i].RecordFirstFrame(lanridorThis);
			}
		}

		public virtual void Release(LanridorThis lanridorThis)
		{
			// Freed first, so the object is available to the pool even when the last frame is
			// skipped.
			IsAcquired = false;

			if (!IgnoreRecordingLastFrame)
			{
				for (int i = 0; i < Timelines.Count; i++)
				{
					Timelines[i].RecordLastFrame(lanridorThis);
				}
			}
		}

		public virtual void RecordFrame(LanridorThis lanridorThis)
		{
			for (int i = 0; i < Timelines.Count; i++)
			{
				Timelines[i].RecordFrame(lanridorThis);
			}
		}

		public virtual void UpdateMimicObject(float time)
		{
			// A hidden object keeps whatever state was last applied.
			if (!IsHidden)
			{
				for (int i = 0; i < Timelines.Count; i++)
				{
					Timelines[i].UpdateMimicObject(this, time);
				}
			}
		}

		public virtual void Hide()
		{
			// Only sets the flag; the GameObject stays active but is no longer updated.
			IsHidden = true;
		}

		public virtual void Show()
		{
			IsHidden = false;
		}
	}
}
