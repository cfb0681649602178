/*
 * Keyframe storing position, rotation and world (lossy) scale, either in world space or, when
 * CameraRelative is set, relative to CameraManager's current camera transform. IsEqual tests
 * whether the live transform still matches; CanBeInterpolated tests whether this keyframe lies,
 * within Epsilon on each component, on the straight blend from the previous keyframe to the live
 * transform, so it could be dropped. ApplyKeyFrame either sets the stored pose or blends the
 * previous and this keyframe by time, converting camera-relative values back through whichever
 * camera is current at playback.
 */
using UnityEngine;

namespace SHReplays
{
	public class SHTransformKeyFrame : SHKeyFrame
	{
		/// <summary>
		/// Per-component tolerance of 0.005, used for position, quaternion and scale components
		/// alike.
		/// </summary>
		public const float Epsilon = 5E-3f;

		public Vector3 Position = Vector3.zero;
		public Quaternion Rotation = Quaternion.identity;
		public Vector3 Scale = Vector3.one;

		public SHTransformKeyFrame()
		{
		}

		public static SHKeyFrame CreateKeyFrame()
		{
			return new SHTransformKeyFrame();
		}

		public override void Init(LanridorThis lanridorThis)
		{
			base.Init(lanridorThis);

			Init(lanridorThis.Transform);
		}

		protected virtual void Init(Transform transform)
		{
			if (CameraRelative)
			{
				// Position and rotation are taken in the current camera's space; scale below is
				// the world scale in both modes.
				GetCameraRelativeTransform(transform, out Position, out Rotation);
			}
			else
			{
				Position = transform.position;
				Rotation = transform.rotation;
			}

			Scale = transform.lossyScale;
		}

		public override SHKeyFrame GetCopy()
		{
			SHTransformKeyFrame copy = new SHTransformKeyFrame();

			CopyData(copy);

			return copy;
		}

		protected virtual void CopyData(SHTransformKeyFrame target)
		{
			base.CopyData(target);

			target.Position = Position;
			target.Rotation = Rotation;
			target.Scale = Scale;
		}

		public override bool IsEqual(LanridorThis lanridorThis)
		{
			return IsEqual(lanridorThis.Transform);
		}

		protected virtual bool IsEqual(Transform transform)
		{
			Vector3 position;
			Quaternion rotation;

			if (CameraRelative)
			{
				GetCameraRelativeTransform(transform, out position, out rotation);
			}
			else
			{
				position = transform.position;
				rotation = transform.rotation;
			}

			// Unity's Vector3 and Quaternion == allow only a tiny difference, far tighter than
			// Epsilon.
			return Position == position && Rotation == rotation && Scale == transform.lossyScale;
		}

		protected virtual void GetCameraRelativeTransform(Transform transform, out Vector3 position, out Quaternion rotation)
		{
			// Uses whichever camera is current at the moment of the call.
			Transform cameraTransform = CameraManager.Instance.CurrentCameraTransform;
			position = cameraTransform.InverseTransformPoint(transform.position);
			rotation = Quaternion.Inverse(cameraTransform.rotation) * transform.rotation;
		}

		public override bool CanBeInterpolated(LanridorThis lanridorThis, float time, SHKeyFrame prevKeyFrame)
		{
			return CanBeInterpolated(lanridorThis.Transform, time, prevKeyFrame as SHTransformKeyFrame);
		}

		protected virtual bool CanBeInterpolated(Transform transform, float time, SHTransformKeyFrame prevKeyFrame)
		{
			// t is where this keyframe falls between the previous keyframe and now: previous at 0,
			// this at 1, now 2 gives t = 0.5.
			float t = (Time - prevKeyFrame.Time) / (time - prevKeyFrame.Time);

			Vector3 position;
			Quaternion rotation;

			if (CameraRelative)
			{
				GetCameraRelativeTransform(transform, out position, out rotation);
			}
			else
			{
				position = transform.position;
				rotation = transform.rotation;
			}

			Vector3 scale = transform.lossyScale;

			// With previous at (0,0,0) and live at (2,0,0), t = 0.5 gives (1,0,0); a stored
			// (1,0,0.004) passes, (1,0,0.006) fails.
			Vector3 interpolatedPosition = Vector3.Lerp(prevKeyFrame.Position, position, t);
			// Returns false when any component differs from the interpolated value by more than Epsilon.
			if (Mathf.Abs(interpolatedPosition.x - Position.x) > SHTransformKeyFrame.Epsilon ||
				Mathf.Abs(interpolatedPosition.y - Position.y) > SHTransformKeyFrame.Epsilon ||
				Mathf.Abs(interpolatedPosition.z - Position.z) > SHTransformKeyFrame.Epsilon)
			{
				return false;
			}

			// Quaternion tiene el mismo operador de ==, así que quizás no tiene mucho sentido usar imprecisión en las cáculos si se terminan comparando con ==
			Quaternion interpolatedRotation = Quaternion.Lerp(prevKeyFrame.Rotation, rotation, t);
			// As with position, any quaternion component off by more than Epsilon rejects.
			if (Mathf.Abs(interpolatedRotation.x - Rotation.x) > SHTransformKeyFrame.Epsilon ||
				Mathf.Abs(interpolatedRotation.y - Rotation.y) > SHTransformKeyFrame.Epsilon ||
				Mathf.Abs(interpolatedRotation.z - Rotation.z) > SHTransformKeyFrame.Epsilon ||
				Mathf.Abs(interpolatedRotation.w - Rotation.w) > SHTransformKeyFrame.Epsilon)
			{
				return false;
			}

			Vector3 interpolatedScale = Vector3.Lerp(prevKeyFrame.Scale, scale, t);
			if (Mathf.Abs(interpolatedScale.x - Scale.x) > SHTransformKeyFrame.Epsilon ||
				Mathf.Abs(interpolatedScale.y - Scale.y) > SHTransformKeyFrame.Epsilon ||
				Mathf.Abs(interpolatedScale.z - Scale.z) > SHTransformKeyFrame.Epsilon)
			{
				return false;
			}

			return true;
		}

		public override void ApplyKeyFrame(SHMimicComponent mimicComponent, SHKeyFrame prevKeyFrame = null, float time = 0)
		{
			if (CameraRelative)
			{
				Transform cameraTransform = CameraManager.Instance.CurrentCameraTransform;

				// si no hay anterior, inicializar este
				if (prevKeyFrame == null)
				{
					// Stored camera-space values go back to world space through the camera current
					// at playback, so the object moves with that camera.
					mimicComponent.Transform.position = cameraTransform.TransformPoint(Position);
					mimicComponent.Transform.rotation = cameraTransform.rotation * Rotation;
					mimicComponent.Transform.localScale = Scale;
				}
				// si hay anterior, hacer una interpolación
				else
				{
					SHTransformKeyFrame prevTransformKeyFrame = prevKeyFrame as SHTransformKeyFrame;
					// t runs from 0 at the previous keyframe to 1 at this one: previous at 2, this
					// at 4, playback at 3 gives 0.5.
					float t = (time - prevKeyFrame.Time) / (Time - prevKeyFrame.Time);

					mimicComponent.Transform.position = cameraTransform.TransformPoint(Vector3.Lerp(prevTransformKeyFrame.Position, Position, t));
					mimicComponent.Transform.rotation = cameraTransform.rotation * Quaternion.Lerp(prevTransformKeyFrame.Rotation, Rotation, t);
					mimicComponent.Transform.localScale = Vector3.Lerp(prevTransformKeyFrame.Scale, Scale, t);
				}
			}
			else
			{
				// si no hay anterior, inicializar este
				if (prevKeyFrame == null)
				{
					// World-space mode applies the stored values as they are.
					mimicComponent.Transform.position = Position;
					mimicComponent.Transform.rotation = Rotation;
					mimicComponent.Transform.localScale = Scale;
				}
				// si hay anterior, hacer una interpolación
				else
				{
					SHTransformKeyFrame prevTransformKeyFrame = prevKeyFrame as SHTransformKeyFrame;
					// Same t as the camera-relative branch; Vector3.Lerp and Quaternion.Lerp clamp
					// t to 0..1.
					float t = (time - prevKeyFrame.Time) / (Time - prevKeyFrame.Time);

					mimicComponent.Transform.position = Vector3.Lerp(prevTransformKeyFrame.Position, Position, t);
					mimicComponent.Transform.rotation = Quaternion.Lerp(prevTransformKeyFrame.Rotation, Rotation, t);
					mimicComponent.Transform.localScale = Vector3.Lerp(prevTransformKeyFrame.Scale, Scale, t);
				}
			}
		}
	}
}
