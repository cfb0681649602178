/*
 * Replays a recorded light: its position and intensity change through timelines, while the fixed
 * light settings are copied once from the SHLightMimic when the replay object is built.
 */
using System;
using UnityEngine;

namespace SHReplays
{
    public class SHLightMimicObject : SHMimicObject
    {
        public SHLightMimicObject()
            : base()
        {

        }

        /// <summary>
        /// There are two timelines, one for transform keys and one for intensity keys, so intensity
        /// is not among the settings copied in PrepareMimicObjectInternal.
        /// </summary>
        protected override void InitTimelines(LanridorThis lanridorThis)
        {
            Timelines.Add(new SHTimeline(SHTransformKeyFrame.CreateKeyFrame));
            Timelines.Add(new SHTimeline(SHLightIntensityKeyFrame.CreateKeyFrame));
        }

        protected override void PrepareMimicObjectInternal(SHMimic parent)
        {
            // The parent must be an SHLightMimic. With any other type the cast gives null, and the
            // assignments below throw.
            SHLightMimic light = parent as SHLightMimic;

            MimicComponent.Light = MimicObject.AddComponent<Light>();
            MimicComponent.Light.type = light.LightType;
            MimicComponent.Light.range = light.Range;
            MimicComponent.Light.spotAngle = light.SpotAngle;
            MimicComponent.Light.color = light.Color;
            MimicComponent.Light.shadows = light.LightShadows;
            MimicComponent.Light.shadowStrength = light.ShadowStrength;
            MimicComponent.Light.shadowBias = light.ShadowBias;
            MimicComponent.Light.shadowNormalBias = light.ShadowNormalBias;
            MimicComponent.Light.shadowNearPlane = light.ShadowNearPlane;
        }
    }
}
