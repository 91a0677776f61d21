// Stand-in for the Unity engine: Touch, one finger on the screen during a frame.
using System;

namespace UnityEngine
{
	public struct Touch
	{
		int m_FingerId;
		Vector2 m_Position;
		TouchPhase m_Phase;
		int m_TapCount;

		internal Touch(int fingerId, Vector2 position, TouchPhase phase, int tapCount)
		{
			m_FingerId = fingerId;
			m_Position = position;
			m_Phase = phase;
			m_TapCount = tapCount;
		}

		public int fingerId
		{
			get { return m_FingerId; }
		}

		public Vector2 position
		{
			get { return m_Position; }
		}

		public TouchPhase phase
		{
			get { return m_Phase; }
		}

		public int tapCount
		{
			get { return m_TapCount; }
		}
	}
}
