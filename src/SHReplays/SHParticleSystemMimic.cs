/*
 * Describes one particle-system source, matched by its ParticleSystemID string. Init copies the
 * live system's GameObject into an inactive template under Folders.Particles with playOnAwake off.
 * It also keeps the source's local position, rotation and simulation space, so each
 * SHParticleSystemMimicObject can clone the template and place it.
 */
using UnityEngine;

namespace SHReplays
{
    public class SHParticleSystemMimic : SHMimic
    {
        public SHParticleSystemMimic()
            : base()
        {

        }

        public override SHMimicObject CreateMimicObject()
        {
            return new SHParticleSystemMimicObject();
        }

        public override bool IsEqual(LanridorThis lanridorThis)
        {
            return lanridorThis.ParticleSystemID == ParticleSystemID;
        }

        public override void Init(int id, LanridorThis lanridorThis)
        {
            base.Init(id, lanridorThis);

            this.ParticleSystemID = lanridorThis.ParticleSystemID;
            // The source's local pose is kept here because the template's own transform is reset a
            // few lines below.
            LocalPosition = lanridorThis.ParticleSystem.gameObject.transform.localPosition;
            LocalRotation = lanridorThis.ParticleSystem.gameObject.transform.localRotation;
            this.ParticleSystemObject = GameObject.Instantiate(lanridorThis.ParticleSystem.gameObject);
            // A source with ID "Spark" yields a template named "Spark(SHREPLAYS)".
            this.ParticleSystemObject.name = ParticleSystemID + "(SHREPLAYS)";
            this.ParticleSystemObject.transform.SetParent(Folders.Particles);
            this.ParticleSystemObject.transform.ResetLocalTransform();
            ParticleSystem particleSystem = this.ParticleSystemObject.GetComponent<ParticleSystem>();
            particleSystem.playOnAwake = false;
            this.SimulationSpace = particleSystem.simulationSpace;
            this.ParticleSystemObject.SetActive(false);
        }

        public GameObject ParticleSystemObject { get; private set; }

        public string ParticleSystemID { get; private set; }

        public Vector3 LocalPosition { get; private set; }

        public Quaternion LocalRotation { get; private set; }

        public ParticleSystemSimulationSpace SimulationSpace { get; private set; }
    }
}
