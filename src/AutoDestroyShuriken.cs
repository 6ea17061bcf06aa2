/*
 * Removes an object once its ParticleSystems are done, checking once per frame in a Start
 * coroutine loop until destruction is scheduled. In count mode the object goes only after the
 * timer passes every system's duration and every system is empty. In duration mode emission stops
 * and destruction waits for the longest remaining particle.
 */
using UnityEngine;
using System.Collections;

public class AutoDestroyShuriken : MonoBehaviour
{
		public enum DestroyType
		{
				ParticleCount,
				Duration
		}
	
		public DestroyType destroyType;
		public float	   duration;

		private ParticleSystem[] particleSystems;
		private float			 timer;
		private bool			 goesToDestroy = false;
 
		IEnumerator Start ()
		{
				timer = 0.0f;
				goesToDestroy = false;

				particleSystems = GetComponentsInChildren<ParticleSystem> ();
		
				// The yield comes first, so the first check runs a frame after Start.
				while (!goesToDestroy) {
						yield return null;
			
						switch (destroyType) {
						case DestroyType.ParticleCount:
								DestroyByParticleCount ();
								break;
						case DestroyType.Duration:
								DestroyByDuration ();
								break;
						}
				}
		}
	
		private void DestroyByParticleCount ()
		{
				timer += Time.deltaTime;
		
				// Any system still inside its duration or still holding particles defers the
				// decision to the next frame.
				foreach (ParticleSystem ps in particleSystems) {
						if (timer < ps.duration)
								return;
			
						if (0 < ps.particleCount)
								return;
				}

				goesToDestroy = true;
		
				Destroy (gameObject);
				return;
		}
	
		private void DestroyByDuration ()
		{
				timer += Time.deltaTime;
				if (timer < duration)
						return;
		
				goesToDestroy = true;

				float maxEnergy = 0.0f;
		
				foreach (ParticleSystem ps in particleSystems) {
						ps.enableEmission = false;
				
						ParticleSystem.Particle[] particles = new ParticleSystem.Particle[ps.particleCount];
						ps.GetParticles (particles);

						foreach (ParticleSystem.Particle p in particles) {
								// lifetime is each live particle's remaining life, so the maximum
								// is the delay before removal.
								if (maxEnergy < p.lifetime)
										maxEnergy = p.lifetime;
						}
				}
		
				Destroy (gameObject, maxEnergy);
		}
}
