// Stand-in for the Unity engine: MonoBehaviour, the base of the game's scripts (messages by name, coroutines, Invoke).
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Started;

		// Runs the routine to its first yield now, then on from the engine's frames.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		// Starts the coroutine method of that name (public or not, no parameters).
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo method = Engine.FindMethod(GetType(), methodName, 0);
			if (method == null)
			{
				Host.Log("[Engine] Coroutine '" + methodName + "' couldn't be started: no such method on " + GetType().Name);
				return null;
			}
			IEnumerator routine = method.Invoke(this, null) as IEnumerator;
			if (routine == null)
			{
				return null;
			}
			return Engine.StartCoroutine(this, routine);
		}

		// Calls the method of that name (public or not) after time seconds of scaled time.
		public void Invoke(string methodName, float time)
		{
			Engine.AddInvoke(this, methodName, time);
		}
	}
}
