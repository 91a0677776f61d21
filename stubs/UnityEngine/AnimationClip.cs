// Stand-in for the Unity engine: AnimationClip, a named animation of some length (nothing is animated).
using System;

namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		readonly float m_Length;

		public AnimationClip() : this(1f)
		{
		}

		public AnimationClip(float length)
		{
			m_Length = length;
		}

		public float length
		{
			get { return m_Length; }
		}
	}
}
