// Stand-in for the Flurry Analytics Android plugin: sessions, events and timed events, each reported.
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Each call only writes a line through Host.Log, unlike the real plugin, which hands sessions and
/// events to the Flurry SDK.
/// </summary>
public static class FlurryAndroid
{
	public static void onStartSession(string apiKey)
	{
		Host.Log("[Flurry] onStartSession " + apiKey);
	}

	public static void onEndSession()
	{
		Host.Log("[Flurry] onEndSession");
	}

	public static void logEvent(string eventName)
	{
		Host.Log("[Flurry] logEvent " + eventName);
	}

	public static void logEvent(string eventName, Dictionary<string, string> parameters)
	{
		string line = "[Flurry] logEvent " + eventName + " {";
		bool first = true;
		if(parameters != null)
		{
			foreach(KeyValuePair<string, string> pair in parameters)
			{
				line += (first ? "" : ", ") + pair.Key + "=" + pair.Value;
				first = false;
			}
		}
		Host.Log(line + "}");
	}

	public static void logEvent(string eventName, bool isTimed)
	{
		Host.Log("[Flurry] logEvent " + eventName + (isTimed ? " (timed)" : ""));
	}

	public static void endTimedEvent(string eventName)
	{
		Host.Log("[Flurry] endTimedEvent " + eventName);
	}
}
