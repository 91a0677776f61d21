// Stand-in for the Unity engine: AudioClip, a sound of some length (nothing is heard).
using System;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		readonly float m_Length;

		public AudioClip() : this(1f)
		{
		}

		public AudioClip(float length)
		{
			m_Length = length;
		}

		public float length
		{
			get { return m_Length; }
		}
	}
}
