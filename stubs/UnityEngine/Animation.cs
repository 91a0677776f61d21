// Stand-in for the Unity engine: Animation, plays its clip for the clip's length (state only, nothing moves).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Animation : Behaviour
	{
		public AnimationClip clip;

		[NonSerialized]
		Dictionary<string, AnimationState> m_States;
		[NonSerialized]
		bool m_Playing;
		[NonSerialized]
		double m_PlayStart;
		[NonSerialized]
		float m_PlaySpeed = 1f;

		public AnimationState this[string name]
		{
			get
			{
				if (m_States == null)
				{
					m_States = new Dictionary<string, AnimationState>();
				}
				AnimationState state;
				if (!m_States.TryGetValue(name, out state))
				{
					state = new AnimationState();
					m_States[name] = state;
				}
				return state;
			}
		}

		// True until the clip's length has played (in scaled time, at the clip's speed).
		public bool isPlaying
		{
			get
			{
				if (!m_Playing || clip == null)
				{
					return false;
				}
				float speed = Math.Abs(m_PlaySpeed);
				if (speed == 0f)
				{
					return true;
				}
				return Engine.time < m_PlayStart + clip.length / speed;
			}
		}

		// Plays the default clip from the start; false when there is none.
		public bool Play()
		{
			if (clip == null)
			{
				return false;
			}
			m_Playing = true;
			m_PlayStart = Engine.time;
			m_PlaySpeed = this[clip.name].speed;
			return true;
		}
	}
}
