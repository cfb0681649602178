/*
 * Records a camera's transform on a single timeline and, for playback, adds a Camera to the mimic
 * GameObject that copies the source camera's field of view, clip planes, depth, viewport rect and
 * culling mask. Activating the object hands that camera to CameraManager in place of the standard
 * one and points the static Current at it; deactivating returns to the standard camera and clears
 * Current. Destroying it while active also restores the standard camera and moves the player to
 * the mimic's final pose.
 */
using UnityEngine;

namespace SHReplays
{
	public class SHCameraMimicObject : SHMimicObject
	{
		/// <summary>
		/// Set while this object's camera replaces the standard camera, null otherwise.
		/// </summary>
		public static SHCameraMimicObject Current = null;

		public SHCameraMimicObject()
		{
		}

		protected override void InitTimelines(LanridorThis lanridorThis)
		{
			Timelines.Add(new SHTimeline(SHTransformKeyFrame.CreateKeyFrame));
		}

		protected override void PrepareMimicObjectInternal(SHMimic parent)
		{
			SHCameraMimic cameraMimic = parent as SHCameraMimic;

			MimicComponent.Camera = MimicObject.AddComponent<Camera>();
			MimicComponent.Camera.fieldOfView = cameraMimic.Camera.fieldOfView;
			MimicComponent.Camera.nearClipPlane = cameraMimic.Camera.nearClipPlane;
			MimicComponent.Camera.farClipPlane = cameraMimic.Camera.farClipPlane;
			MimicComponent.Camera.depth = cameraMimic.Camera.depth;
			MimicComponent.Camera.rect = cameraMimic.Camera.rect;
			MimicComponent.Camera.cullingMask = cameraMimic.Camera.cullingMask;
			// The copy starts disabled.
			MimicComponent.Camera.enabled = false;
		}

		public override void SetMimicObjectActive(bool active)
		{
			// Acting only on a real state change keeps repeated calls from replacing or returning
			// the camera twice.
			if (MimicObject.activeSelf != active)
			{
				if (active)
				{
					CameraManager.Instance.ReplaceStandardCamera(MimicComponent.Camera);
					Current = this;
				}
				else
				{
					CameraManager.Instance.ReturnToStandardCamera();
					Current = null;
				}
			
				MimicObject.SetActive(active);
			}
		}

		public override void OnDestroy()
		{
			if (MimicObject.activeSelf)
			{
				CameraManager.Instance.ReturnToStandardCamera();

				if (PlayerActions.CURRENT != null)
				{
					// The player's transform takes the replay camera's current world position and
					// rotation before the GameObject is destroyed.
					PlayerActions.CURRENT.transform.position = MimicObject.transform.position;
					PlayerActions.CURRENT.transform.rotation = MimicObject.transform.rotation;
				}
			}

			base.OnDestroy();
		}
	}
}
