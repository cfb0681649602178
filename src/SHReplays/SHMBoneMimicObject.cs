/*
 * Stands for one bone of a replayed skinned mesh; it records only a bone transform timeline and
 * adds no components of its own.
 */
using UnityEngine;

namespace SHReplays
{
    public class SHMBoneMimicObject : SHMimicObject
    {
        public SHMBoneMimicObject()
        {

        }

        protected override void InitTimelines(LanridorThis lanridorThis)
        {
            Timelines.Add(new SHTimeline(SHBoneTransformKeyFrame.CreateKeyFrame));
        }

        protected override void PrepareMimicObjectInternal(SHMimic parent)
        {

        }
    }
}
