// Stand-in for the Unity engine: WaitForSeconds, a coroutine waits that many seconds of scaled time.
using System;

namespace UnityEngine
{
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}
}
