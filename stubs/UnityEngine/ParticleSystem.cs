// Stand-in for the Unity engine: ParticleSystem, whether it is playing, emitting and alive (no particles are simulated).
using System;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		const float ParticleLifetime = 1f;

		bool m_EnableEmission = true;
		[NonSerialized]
		bool m_Playing;
		[NonSerialized]
		bool m_EverPlayed;
		[NonSerialized]
		double m_PlayStart;
		[NonSerialized]
		double m_EmissionStopped;

		public float emissionRate = 10f;
		public float startSpeed = 5f;

		// As Unity's defaults: plays when it comes to life, loops; a non-looping system emits for duration seconds.
		public bool playOnAwake = true;
		public bool loop = true;
		public float duration = 5f;

		public bool enableEmission
		{
			get { return m_EnableEmission; }
			set
			{
				if (m_EnableEmission && !value)
				{
					m_EmissionStopped = Engine.time;
				}
				m_EnableEmission = value;
			}
		}

		public bool isPlaying
		{
			get { return m_Playing; }
		}

		public void Play()
		{
			m_Playing = true;
			m_EverPlayed = true;
			m_PlayStart = Engine.time;
		}

		public void Stop()
		{
			if (m_Playing)
			{
				m_Playing = false;
				m_EmissionStopped = Engine.time;
			}
		}

		// Still emitting, or its last particles (1 s of life) not yet gone.
		public bool IsAlive()
		{
			double now = Engine.time;
			if (!m_EverPlayed)
			{
				return false;
			}
			if (!m_Playing)
			{
				return now < m_EmissionStopped + ParticleLifetime;
			}
			if (!m_EnableEmission)
			{
				return now < Math.Max(m_EmissionStopped, m_PlayStart) + ParticleLifetime;
			}
			return loop || now < m_PlayStart + duration + ParticleLifetime;
		}

		internal override void EngineAwake()
		{
			if (playOnAwake)
			{
				Play();
			}
		}
	}
}
