using UnityEngine;

namespace SHReplays
{
	public class SHParticleSystemTimeKeyFrame : SHKeyFrame
	{
		public float SimulationStartTime;
		public Vector3 MovementVector = Vector3.zero;
		public ParticleSystem.Particle[] Particles;
		public int ActiveParticles;
		public bool ResimulateParticlesFlag = true;

		public SHParticleSystemTimeKeyFrame()
		{
		}

		public static SHKeyFrame CreateKeyFrame()
		{
			return new SHParticleSystemTimeKeyFrame();
		}

		/// <summary>
		/// Copies the simulation start time and movement vector from the recorded object so that
		/// replay can later re-simulate from that start.
		/// </summary>
		public override void Init(LanridorThis lanridorThis)
		{
			base.Init(lanridorThis);

			SimulationStartTime = lanridorThis.SimulationStartTime;
			MovementVector = lanridorThis.MovementVector;
		}

		/// <summary>
		/// Always reports a change, so a particle keyframe is recorded on every sampled frame.
		/// </summary>
		public override bool IsEqual(LanridorThis lanridorThis)
		{
			return false;
		}

		/// <summary>
		/// Re-simulates from SimulationStartTime up to this keyframe's Time so that particle
		/// positions match the recording. In endless levels the result goes into the component's
		/// shared buffers. Otherwise it is cached in Particles and the flag is cleared, so the
		/// simulation runs only once.
		/// </summary>
		public void ResimulateParticles(SHMimicComponent mimicComponent, bool prevParticles = false)
		{
			// para este tipo particulas hay que hacer una simulación instantánea para obtener las posiciones exactas de las partículas
			if (LevelSetup.IsEndless)
			{
				mimicComponent.ParticleSystem.Simulate(Time - SimulationStartTime, false, true);
				// When prevParticles is true the result goes into PrevParticles, otherwise into
				// Particles.
				ActiveParticles = mimicComponent.ParticleSystem.GetParticles(prevParticles ? mimicComponent.PrevParticles : mimicComponent.Particles);
			}
			else
			{
				mimicComponent.ParticleSystem.Simulate(Time - SimulationStartTime, false, true);
				Particles = new ParticleSystem.Particle[mimicComponent.ParticleSystem.maxParticles];
				ActiveParticles = mimicComponent.ParticleSystem.GetParticles(Particles);
				ResimulateParticlesFlag = false;
			}
		}

		public override void ApplyKeyFrame(SHMimicComponent mimicComponent, SHKeyFrame prevKeyFrame = null, float time = 0)
		{
			Vector3 movementVector = Vector3.zero;

			// si es un keyframe al que no se puede llegar haciendo una interpolación lineal
			if (ResimulateParticlesFlag)
			{
				ResimulateParticles(mimicComponent);
			}

			// Si no hay anterior, inicializar este. Si hay anterior, hacer una interpolación
			if (prevKeyFrame == null)
			{
				movementVector = MovementVector;
				if (!LevelSetup.IsEndless)
				{
					System.Array.Copy(Particles, mimicComponent.Particles, ActiveParticles);
				}
			}
			else
			{
				SHParticleSystemTimeKeyFrame prevParticleKeyFrame = (SHParticleSystemTimeKeyFrame)prevKeyFrame;
				// The fraction of the way from the previous keyframe to this one. For example,
				// prev.Time 2, Time 4 and time 3 give t 0.5. Equal keyframe times divide by zero.
				float t = (time - prevKeyFrame.Time) / (Time - prevKeyFrame.Time);

				movementVector = Vector3.Lerp(prevParticleKeyFrame.MovementVector, MovementVector, t);

				// si el anterior necesita resimulación
				if (prevParticleKeyFrame.ResimulateParticlesFlag)
				{
					// resimularlo para obtener los datos del anterior
					prevParticleKeyFrame.ResimulateParticles(mimicComponent, true);
				}

				if (LevelSetup.IsEndless)
				{
					InterpolateParticles(mimicComponent.PrevParticles, mimicComponent.Particles, t, mimicComponent);
				}
				else
				{
					InterpolateParticles(prevParticleKeyFrame.Particles, Particles, t, mimicComponent);
				}
			}

			if (mimicComponent.SimulationSpace == ParticleSystemSimulationSpace.Local)
			{
				// The component buffer holds this keyframe's particles (or the interpolated ones)
				// and is the one offset.
				ApplyMovementVector(movementVector, mimicComponent.Particles, time);
			}

			// Uses the same buffer choice as above, so the offset particles are the ones written
			// back.
			mimicComponent.ParticleSystem.SetParticles(mimicComponent.Particles, ActiveParticles);
		}

		protected void ApplyMovementVector(Vector3 movementVector, ParticleSystem.Particle[] particles, float time)
		{
			// para partículas con simulación local
			for (int i = 0; i < ActiveParticles; i++)
			{
				// calculamos cuanto le queda a la vida
				float lifetimePercentage = Mathf.Clamp01((particles[i].startLifetime - particles[i].lifetime) / (time - SimulationStartTime));

				particles[i].position += -movementVector * lifetimePercentage;
			}
		}

		protected void InterpolateParticles(ParticleSystem.Particle[] prevParticles, ParticleSystem.Particle[] particles, float t,
			SHMimicComponent mimicComponent)
		{
			// iterar sobre las posiciones y rotaciones de las partículas 
			for (int i = 0; i < ActiveParticles; i++)
			{
				// si el rewrite no es necesario
				if (prevParticles[i].lifetime >= particles[i].lifetime)
				{
					// hacer una interpolación
					mimicComponent.Particles[i].lifetime = Mathf.Lerp(prevParticles[i].lifetime, particles[i].lifetime, t);
					mimicComponent.Particles[i].position = Vector3.Lerp(prevParticles[i].position, particles[i].position, t);
					mimicComponent.Particles[i].rotation3D = Vector3.Lerp(prevParticles[i].rotation3D, particles[i].rotation3D, t);
				}
				else
				{
					mimicComponent.Particles[i].lifetime = particles[i].lifetime;
					mimicComponent.Particles[i].position = particles[i].position;
					mimicComponent.Particles[i].rotation3D = particles[i].rotation3D;
				}

				mimicComponent.Particles[i].angularVelocity = particles[i].angularVelocity;
				mimicComponent.Particles[i].angularVelocity3D = particles[i].angularVelocity3D;
				mimicComponent.Particles[i].axisOfRotation = particles[i].axisOfRotation;
				mimicComponent.Particles[i].randomSeed = particles[i].randomSeed;
				mimicComponent.Particles[i].rotation = particles[i].rotation;
				mimicComponent.Particles[i].startColor = particles[i].startColor;
				mimicComponent.Particles[i].startLifetime = particles[i].startLifetime;
				mimicComponent.Particles[i].startSize = particles[i].startSize;
				mimicComponent.Particles[i].velocity = particles[i].velocity;
			}
		}

		public override SHKeyFrame GetCopy()
		{
			SHParticleSystemTimeKeyFrame copy = new SHParticleSystemTimeKeyFrame();

			CopyData(copy);

			return copy;
		}

		/// <summary>
		/// Copies SimulationStartTime and the movement vector. The particle buffer and the
		/// resimulate flag keep their defaults, so the flag stays true.
		/// </summary>
		protected virtual void CopyData(SHParticleSystemTimeKeyFrame target)
		{
			base.CopyData(target);

			target.SimulationStartTime = this.SimulationStartTime;
			target.MovementVector = this.MovementVector;
		}
	}
}
