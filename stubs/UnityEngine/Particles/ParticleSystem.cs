// Stand-in for the Unity engine: a particle system that keeps its settings and the particles set on it; it emits and moves none.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        Particle[] particles = new Particle[0];

        public bool playOnAwake { get; set; } = true;
        public ParticleSystemSimulationSpace simulationSpace { get; set; }
        public int maxParticles { get; set; } = 1000;
        public uint randomSeed { get; set; }
        public float time { get; set; }

        /// <summary>
        /// An empty body: Unity's Play starts the system emitting, and its Stop below stops it,
        /// while here both leave all as it is.
        /// </summary>
        public void Play()
        {
        }

        public void Stop()
        {
        }

        /// <summary>
        /// withChildren is ignored in this stub; Unity also clears the child systems when it is
        /// true.
        /// </summary>
        public void Clear(bool withChildren = true)
        {
            particles = new Particle[0];
        }

        /// <summary>
        /// Only time moves here; Unity also advances the particles.
        /// </summary>
        public void Simulate(float t, bool withChildren, bool restart)
        {
            if (restart)
            {
                Clear(withChildren);
                time = 0f;
            }
            time += t;
        }

        public int GetParticles(Particle[] particles)
        {
            int count = Mathf.Min(particles.Length, this.particles.Length);
            System.Array.Copy(this.particles, particles, count);
            return count;
        }

        public void SetParticles(Particle[] particles, int size)
        {
            this.particles = new Particle[Mathf.Min(size, maxParticles)];
            System.Array.Copy(particles, this.particles, this.particles.Length);
        }

        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float lifetime { get; set; }
            public float startLifetime { get; set; }
            public float startSize { get; set; }
            public float rotation { get; set; }
            public Vector3 rotation3D { get; set; }
            public float angularVelocity { get; set; }
            public Vector3 angularVelocity3D { get; set; }
            public Vector3 axisOfRotation { get; set; }
            public uint randomSeed { get; set; }
            public Color32 startColor { get; set; }
        }
    }

    public class ParticleSystemRenderer : Renderer
    {
        public float velocityScale { get; set; }
    }

    public enum ParticleSystemSimulationSpace
    {
        Local,
        World
    }
}
