// Stand-in for the Unity engine: Coroutine and YieldInstruction, a running coroutine and what a coroutine may wait on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done;

		// What the top routine waits on.
		internal int m_WaitFrame;
		internal double m_WaitUntil = double.NegativeInfinity;
		internal AsyncOperation m_WaitOperation;
		internal Coroutine m_WaitCoroutine;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_Owner = owner;
			m_Stack.Push(routine);
		}
	}
}
