// Stand-in for the Unity engine (UnityEngine): particle systems, new and legacy. Nothing is drawn; emitted
// particles are counted and live out their lifetime in simulated time.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position { get; set; }
			public Vector3 velocity { get; set; }
			public float lifetime { get; set; }
			public float startLifetime { get; set; }
			public float size { get; set; }
			public float startSize { get; set; }
			public Color32 color { get; set; }
			public Color32 startColor { get; set; }
		}
		/// <summary>
		/// Setting rateOverTime on this struct changes only the copy and never reaches
		/// emissionRate, unlike Unity, where the module writes through to the system's emission
		/// rate.
		/// </summary>
		public struct EmissionModule { internal ParticleSystem ps; public bool enabled { get { return ps.enableEmission; } set { ps.enableEmission = value; } } public float rateOverTime { get; set; } }
		public struct MainModule { internal ParticleSystem ps; public float duration { get { return ps.duration; } set { ps.duration = value; } } public bool loop { get { return ps.loop; } set { ps.loop = value; } } public float startLifetime { get { return ps.startLifetime; } set { ps.startLifetime = value; } } }

		public float duration = 5f, startLifetime = 5f, startSpeed = 5f, startSize = 1f, emissionRate = 10f, playbackSpeed = 1f, startDelay;
		public bool loop = true, playOnAwake = true, enableEmission = true;
		public Color startColor = Color.white;
		public int maxParticles = 1000;
		readonly List<float> m_Alive = new List<float>();
		bool m_Playing, m_Paused;
		float m_Time, m_EmitCarry;

		static ParticleSystem() { Engine.PreLateUpdate += StepAll; }

		public EmissionModule emission { get { return new EmissionModule { ps = this, rateOverTime = emissionRate }; } }
		public MainModule main { get { return new MainModule { ps = this }; } }
		public bool isPlaying { get { return m_Playing && !m_Paused; } }
		public bool IsAlive() { return m_Playing || m_Alive.Count > 0; }
		/// <summary>
		/// withChildren is ignored in this stub, unlike Unity, which also counts living child
		/// systems when it is true.
		/// </summary>
		public bool IsAlive(bool withChildren) { return IsAlive(); }
		public int particleCount { get { return m_Alive.Count; } }
		public float time { get { return m_Time; } set { m_Time = value; } }

		ParticleSystem[] Systems(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }; }
		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			foreach (var ps in Systems(withChildren)) { ps.m_Playing = true; ps.m_Paused = false; ps.m_Time = 0f; }
		}
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { foreach (var ps in Systems(withChildren)) ps.m_Playing = false; }
		/// <summary>
		/// The overload without arguments pauses only this system in this stub, unlike Unity, whose
		/// default also pauses the children.
		/// </summary>
		public void Pause() { m_Paused = true; }
		public void Pause(bool withChildren) { foreach (var ps in Systems(withChildren)) ps.m_Paused = true; }
		public void Clear() { m_Alive.Clear(); }
		public void Clear(bool withChildren) { foreach (var ps in Systems(withChildren)) ps.m_Alive.Clear(); }
		public void Emit(int count) { for (int i = 0; i < count && m_Alive.Count < maxParticles; i++) m_Alive.Add(startLifetime); }
		public int GetParticles(Particle[] particles)
		{
			int n = Mathf.Min(particles.Length, m_Alive.Count);
			// Every particle gets the object's position and a zero velocity in this stub, unlike
			// Unity, which reports each particle's own position and velocity.
			for (int i = 0; i < n; i++) particles[i] = new Particle { lifetime = m_Alive[i], startLifetime = startLifetime, position = transform.position, size = startSize, color = startColor };
			return n;
		}

		static void StepAll() { foreach (var ps in Object.FindObjectsOfType<ParticleSystem>()) ps.Step(Time.deltaTime); }
		void Step(float dt)
		{
			if (m_Paused) return;
			dt *= playbackSpeed;
			for (int i = m_Alive.Count - 1; i >= 0; i--) { m_Alive[i] -= dt; if (m_Alive[i] <= 0f) m_Alive.RemoveAt(i); }
			if (!m_Playing) return;
			m_Time += dt;
			if (m_Time >= duration && !loop) { m_Playing = false; return; }
			if (enableEmission && m_Time >= startDelay)
			{
				m_EmitCarry += emissionRate * dt;
				int n = (int)m_EmitCarry;
				m_EmitCarry -= n;
				Emit(n);
			}
		}
	}

	/// <summary>A particle of the legacy particle system.</summary>
	public struct Particle
	{
		public Vector3 position { get; set; }
		public Vector3 velocity { get; set; }
		public float energy { get; set; }
		public float startEnergy { get; set; }
		public float size { get; set; }
		public Color color { get; set; }
	}

	/// <summary>The legacy particle emitter (removed from later engines, used by the game's older effects).</summary>
	public class ParticleEmitter : Component
	{
		public bool emit = true, enabled = true, useWorldSpace = true;
		public float minEnergy = 3f, maxEnergy = 3f, minEmission = 50f, maxEmission = 50f, minSize = 0.1f, maxSize = 0.1f;
		readonly List<float> m_Alive = new List<float>();
		float m_Carry;

		static ParticleEmitter() { Engine.PreLateUpdate += StepAll; }

		public int particleCount { get { return m_Alive.Count; } }
		public Particle[] particles
		{
			get { return m_Alive.Select(e => new Particle { energy = e, startEnergy = maxEnergy, position = transform.position, size = maxSize }).ToArray(); }
			set { m_Alive.Clear(); foreach (var p in value) if (p.energy > 0f) m_Alive.Add(p.energy); }
		}
		public void Emit() { Emit(Mathf.RoundToInt(Random.Range(minEmission, maxEmission))); }
		public void Emit(int count) { for (int i = 0; i < count; i++) m_Alive.Add(Random.Range(minEnergy, maxEnergy)); }
		static void StepAll() { foreach (var pe in Object.FindObjectsOfType<ParticleEmitter>()) pe.Step(Time.deltaTime); }
		void Step(float dt)
		{
			for (int i = m_Alive.Count - 1; i >= 0; i--) { m_Alive[i] -= dt; if (m_Alive[i] <= 0f) m_Alive.RemoveAt(i); }
			if (!emit || !enabled) return;
			m_Carry += Random.Range(minEmission, maxEmission) * dt;
			int n = (int)m_Carry; m_Carry -= n;
			Emit(n);
		}
	}
}
