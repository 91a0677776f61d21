using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Thin wrapper over the Flurry analytics plugin: starts the session and logs the game's events.
/// </summary>
public static class NPFlurryController
{
	/// <summary>
	/// The same key AppController uses when it restarts the session on resume.
	/// </summary>
	private const string API_KEY = "YOUR_FLURRY_API_KEY";
	
	public static void Init()
	{
		FlurryAndroid.onStartSession(API_KEY);
	}
	
	/// <summary>
	/// An event with no parameters, counted by name.
	/// </summary>
	public static void ReportSingleEvent(string eventName)
	{
		FlurryAndroid.logEvent(eventName);
	}
	
	/// <summary>
	/// An event with one parameter, so Flurry can chart the share of each value. For example
	/// ("Gameplay Gameover", "Crashed", "Taxi").
	/// </summary>
	public static void ReportPieChartEvent(string eventName, string parameter, string value)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add(parameter, value);
		
		FlurryAndroid.logEvent(eventName, parameters);
	}
}
