/*
 * Records and replays one use of a particle system. Between Acquire and Release it stores two
 * values on the source LanridorThis: the replay time when the simulation began and the offset
 * moved since acquisition. When prepared, it clones the parent's inactive template under its own
 * object, activates it and seeds its randomness from the object ID. It then allocates particle
 * buffers: two shared ones in endless levels, or one per playback keyframe otherwise.
 */
using UnityEngine;

namespace SHReplays
{
    public class SHParticleSystemMimicObject : SHMimicObject
    {
        public SHParticleSystemMimicObject()
            : base()
        {

        }

        public Vector3 StartPosition { get; private set; }

        public Vector3 StopPosition { get; private set; }

        public float StartTime { get; private set; }

        public float StopTime { get; private set; }

        protected override void InitTimelines(LanridorThis lanridorThis)
        {
            Timelines.Add(new SHTimeline(SHTransformKeyFrame.CreateKeyFrame));
            Timelines.Add(new SHTimeline(SHParticleSystemTimeKeyFrame.CreateKeyFrame));
        }

        public override void Acquire(LanridorThis lanridorThis)
        {
            // The start position and start time are set on the source before base.Acquire runs, so
            // the base class already sees a zero MovementVector and the current replay time.
            StartPosition = lanridorThis.transform.position;
            lanridorThis.MovementVector = Vector3.zero;
            lanridorThis.SimulationStartTime = SHReplaysManager.Instance.CurrentTime;
            base.Acquire(lanridorThis);
        }

        public override void RecordFrame(LanridorThis lanridorThis)
        {
            // MovementVector is the displacement since Acquire; a source that moved from (0,0,0)
            // to (2,0,1) records (2,0,1).
            lanridorThis.MovementVector = lanridorThis.transform.position - StartPosition;
            base.RecordFrame(lanridorThis);
        }

        public override void Release(LanridorThis lanridorThis)
        {
            lanridorThis.MovementVector = lanridorThis.transform.position - StartPosition;
            StopTime = SHReplaysManager.Instance.CurrentTime;
            base.Release(lanridorThis);
        }

        protected override void PrepareMimicObjectInternal(SHMimic parent)
        {
            SHParticleSystemMimic particleSystemMimic = parent as SHParticleSystemMimic;

            GameObject particleSystemObject = GameObject.Instantiate(particleSystemMimic.ParticleSystemObject);
            particleSystemObject.transform.SetParent(MimicObject.transform);
            particleSystemObject.transform.ResetLocalTransform();
            particleSystemObject.transform.localPosition = particleSystemMimic.LocalPosition;
            particleSystemObject.transform.localRotation = particleSystemMimic.LocalRotation;
            particleSystemObject.SetActive(true);

            MimicComponent.ParticleSystem = particleSystemObject.GetComponent<ParticleSystem>();
            // The seed is the object ID plus one, so object 0 gets seed 1 and object 4 gets seed
            // 5.
            MimicComponent.ParticleSystem.randomSeed = (uint)(MimicObjectID + 1);
            MimicComponent.SimulationSpace = particleSystemMimic.SimulationSpace;

            SHTimeline timeline = null;

            // Finds the particle-time timeline by comparing each timeline's key-frame factory
            // delegate; timeline stays null if none matches.
            for (int i = 0; i < Timelines.Count; i++)
            {
                if (Timelines[i].CreateNewKeyFrame == SHParticleSystemTimeKeyFrame.CreateKeyFrame)
                {
                    timeline = Timelines[i];
                    break;
                }
            }

            // Endless levels keep a current and a previous buffer on the component. Otherwise
            // every playback keyframe gets its own buffer of maxParticles, plus one working buffer
            // on the component.
            if (LevelSetup.IsEndless)
            {
                MimicComponent.Particles = new ParticleSystem.Particle[MimicComponent.ParticleSystem.maxParticles];
                MimicComponent.PrevParticles = new ParticleSystem.Particle[MimicComponent.ParticleSystem.maxParticles];
            }
            else
            {
                if (timeline != null)
                {
                    for (int i = 0; i < timeline.TimelineForPlayback.Length; i++)
                    {
                        SHParticleSystemTimeKeyFrame keyFrame = timeline.TimelineForPlayback[i] as SHParticleSystemTimeKeyFrame;
                        keyFrame.Particles = new ParticleSystem.Particle[MimicComponent.ParticleSystem.maxParticles];
                    }
                }

                MimicComponent.Particles = new ParticleSystem.Particle[MimicComponent.ParticleSystem.maxParticles];
            }
        }
    }
}
