/*
 * Removes an object with a legacy particle emitter in one of two ways. It either goes once the
 * emitter holds no particles, or, after duration seconds, emission stops and destruction is
 * delayed until the longest-lived remaining particle expires. goesToDestroy keeps the check from
 * firing twice.
 */
using UnityEngine;

public class AutoDestroyParticle : MonoBehaviour
{
		public enum DestroyType
		{
				ParticleCount,
				Duration
		}
	
		public DestroyType destroyType;
		public float	   duration;
	
		private float timer;
		private bool  goesToDestroy = false;

		void Start ()
		{
				timer = 0.0f;
				goesToDestroy = false;
		}

		void Update ()
		{
				if (goesToDestroy)
						return;
		
				switch (destroyType) {
				case DestroyType.ParticleCount:
						DestroyByParticleCount ();
						break;
				case DestroyType.Duration:
						DestroyByDuration ();
						break;
				}
		}
	
		private void DestroyByParticleCount ()
		{
				if (0 < GetComponent<ParticleEmitter>().particleCount)
						return;
		
				goesToDestroy = true;
		
				Destroy (gameObject);
		}
	
		private void DestroyByDuration ()
		{
				timer += Time.deltaTime;
				if (timer < duration)
						return;
		
				goesToDestroy = true;

				// Energy is a particle's remaining life in seconds, so the maximum is how long the
				// last one still needs.
				float maxEnergy = 0.0f;
				GetComponent<ParticleEmitter>().emit = false;
				Particle[] particles = GetComponent<ParticleEmitter>().particles;
				foreach (Particle p in particles) {
						if (maxEnergy < p.energy)
								maxEnergy = p.energy;
				}
		
				Destroy (gameObject, maxEnergy);
		}

}
