// Stand-in for the native (Java) side of the Android plugins: what the native code would send back to the
// game through UnitySendMessage arrives here and is delivered on the next frame, and the state the native
// side keeps (the open alert, the Chartboost campaign) lives on this object, so it ends with the world.
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class PluginMessages : MonoBehaviour
{
	static PluginMessages current;

	readonly List<Action> pending = new List<Action>();

	// The alert the player sees, or null.
	internal string[] alertButtons;

	// Set once the Chartboost ad campaign has been removed (after a purchase).
	internal bool adCampaignRemoved;

	/// <summary>
	/// The live native side, made on first use and kept across scene loads.
	/// </summary>
	internal static PluginMessages Current
	{
		get
		{
			if(current == null)
			{
				GameObject go = new GameObject("PluginMessages");
				DontDestroyOnLoad(go);
				current = go.AddComponent<PluginMessages>();
			}
			return current;
		}
	}

	/// <summary>
	/// The live native side if there is one, else null (nothing has been asked of it in this world).
	/// </summary>
	internal static PluginMessages Existing
	{
		get { return current == null ? null : current; }
	}

	/// <summary>
	/// Queues an answer for the next frame.
	/// </summary>
	internal static void Send(Action message)
	{
		Current.pending.Add(message);
	}

	/// <summary>
	/// Queues an answer that takes that many seconds to arrive.
	/// </summary>
	internal static void Send(Action message, float seconds)
	{
		Current.StartCoroutine(Later(message, seconds));
	}

	static IEnumerator Later(Action message, float seconds)
	{
		yield return new WaitForSeconds(seconds);
		message();
	}

	void Update()
	{
		if(pending.Count == 0)
		{
			return;
		}
		// Answers queued while these run wait for the next frame.
		Action[] now = pending.ToArray();
		pending.Clear();
		foreach(Action message in now)
		{
			message();
		}
	}

	/// <summary>
	/// A handler whose script has been destroyed (its world is gone) no longer hears the plugins.
	/// </summary>
	static bool Listening(Delegate handler)
	{
		UnityEngine.Object target = handler.Target as UnityEngine.Object;
		if((object)target == null)
		{
			return true;
		}
		return target != null;
	}

	internal static void Raise(Action handlers)
	{
		if(handlers == null)
		{
			return;
		}
		foreach(Action handler in handlers.GetInvocationList())
		{
			if(Listening(handler))
			{
				handler();
			}
		}
	}

	internal static void Raise<T>(Action<T> handlers, T arg)
	{
		if(handlers == null)
		{
			return;
		}
		foreach(Action<T> handler in handlers.GetInvocationList())
		{
			if(Listening(handler))
			{
				handler(arg);
			}
		}
	}
}
