/*
 * Mimic for a light: Init takes a snapshot of the source Light's type, range, spot angle, colour
 * and five shadow settings, and IsEqual matches another LanridorThis only if all nine values equal
 * the snapshot. CreateMimicObject makes SHLightMimicObject instances.
 */
using UnityEngine;

namespace SHReplays
{
	public class SHLightMimic : SHMimic
	{
		public SHLightMimic()
		{
		}

		public override SHMimicObject CreateMimicObject()
		{
			return new SHLightMimicObject();
		}

		public override bool IsEqual(LanridorThis lanridorThis)
		{
			// The float settings are compared with ==, so a range of 10 against 10.0001 counts as
			// a different light.
			return LightType == lanridorThis.Light.type &&
				Range == lanridorThis.Light.range &&
				SpotAngle == lanridorThis.Light.spotAngle &&
				Color == lanridorThis.Light.color &&
				LightShadows == lanridorThis.Light.shadows &&
				ShadowStrength == lanridorThis.Light.shadowStrength &&
				ShadowBias == lanridorThis.Light.shadowBias &&
				ShadowNormalBias == lanridorThis.Light.shadowNormalBias &&
				ShadowNearPlane == lanridorThis.Light.shadowNearPlane;
		}

		public override void Init(int id, LanridorThis lanridorThis)
		{
			base.Init(id, lanridorThis);

			// All values are value types, so later changes to the source light are not seen here.
			LightType = lanridorThis.Light.type;
			Range = lanridorThis.Light.range;
			SpotAngle = lanridorThis.Light.spotAngle;
			Color = lanridorThis.Light.color;
			LightShadows = lanridorThis.Light.shadows;
			ShadowStrength = lanridorThis.Light.shadowStrength;
			ShadowBias = lanridorThis.Light.shadowBias;
			ShadowNormalBias = lanridorThis.Light.shadowNormalBias;
			ShadowNearPlane = lanridorThis.Light.shadowNearPlane;
		}

		/// <summary>
		/// This property and the eight below are set only in Init and read by IsEqual.
		/// </summary>
		public LightType LightType
		{
			get;
			private set;
		}

		public float Range
		{
			get;
			private set;
		}

		public float SpotAngle
		{
			get;
			private set;
		}

		public Color Color
		{
			get;
			private set;
		}

		public LightShadows LightShadows
		{
			get;
			private set;
		}

		public float ShadowStrength
		{
			get;
			private set;
		}

		public float ShadowBias
		{
			get;
			private set;
		}

		public float ShadowNormalBias
		{
			get;
			private set;
		}

		public float ShadowNearPlane
		{
			get;
			private set;
		}
	}
}
