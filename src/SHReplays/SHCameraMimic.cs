/*
 * Mimic for a camera: Init stores the Camera of the given LanridorThis, CreateMimicObject makes
 * SHCameraMimicObject instances, and IsEqual matches only the very same Camera reference.
 */
using UnityEngine;

namespace SHReplays
{
	public class SHCameraMimic : SHMimic
	{
		public SHCameraMimic()
		{
		}

		public override SHMimicObject CreateMimicObject()
		{
			return new SHCameraMimicObject();
		}

		public override bool IsEqual(LanridorThis lanridorThis)
		{
			// Reference comparison, so two distinct cameras with identical settings still count as
			// different.
			return Camera == lanridorThis.Camera;
		}

		public override void Init(int id, LanridorThis lanridorThis)
		{
			base.Init(id, lanridorThis);

			Camera = lanridorThis.Camera;
		}

		public Camera Camera
		{
			get;
			private set;
		}
	}
}
