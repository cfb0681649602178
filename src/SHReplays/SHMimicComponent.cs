/*
 * Unity component placed on every playback GameObject; keyframes read and write the Transform,
 * renderer, camera, light and particle buffers cached here instead of looking them up.
 */
using UnityEngine;

namespace SHReplays
{
	public class SHMimicComponent : MonoBehaviour
	{
		public Transform Transform;
		public MeshFilter MeshFilter;
		public Renderer Renderer;
		public Camera Camera;
		public Light Light;
		public SkinnedMeshRenderer SkinnedMeshRenderer;
		public RendererWrapper RendererWrapper;
		public ParticleSystem ParticleSystem;
		public ParticleSystemSimulationSpace SimulationSpace;
		public ParticleSystem.Particle[] Particles;
		public ParticleSystem.Particle[] PrevParticles;
		public int CurrentMaterialIndex = -1;
		public int CurrentMaterialPropertyID = -1;

		public SHMimicComponent()
		{
		}
	}
}
