using UnityEngine;
using System.Collections.Generic;
using DallaVo;

/// <summary>
/// Flurry reports that need more than one event: the timed scene loads, the statistics of a round
/// and purchases.
/// </summary>
public sealed class NPFlurryManager : SingletonBase<NPFlurryManager>
{
	public enum TimerType
	{
		MenuToGame,
		GameToMenu
	}
	
	/// <summary>
	/// Name of the timed event running now, or null. Only one load is timed at a time.
	/// </summary>
	private string runningTimer = null;
	
	private NPFlurryManager() { }
	
	/// <summary>
	/// Starts a timed event for a scene load. A timer still running (nothing ends the menu to game
	/// timer) is ended first.
	/// </summary>
	public void StartTimer(TimerType type)
	{
		EndTimer();
		
		runningTimer = "Timer " + type.ToString();
		FlurryAndroid.logEvent(runningTimer, true);
	}
	
	/// <summary>
	/// Ends the running timed event, if any.
	/// </summary>
	public void EndTimer()
	{
		if(runningTimer != null)
		{
			FlurryAndroid.endTimedEvent(runningTimer);
			runningTimer = null;
		}
	}
	
	/// <summary>
	/// The round that just ended: scene, how it ended, score, damage score, cash earned and length
	/// in seconds.
	/// </summary>
	public void ReportStats()
	{
		Dictionary<string, string> stats = new Dictionary<string, string>();
		
		stats.Add("Level", Application.loadedLevelName);
		stats.Add("Ending", GameManager.Instance.TrafficJam ? "Traffic Jam" : "Crash");
		stats.Add("Score", GameManager.Instance.Score.ToString());
		stats.Add("Damage", GameManager.Instance.DamageScore.ToString());
		stats.Add("Cash", GameManager.Instance.iCashEarned.ToString());
		stats.Add("Seconds", Mathf.RoundToInt(Time.timeSinceLevelLoad).ToString());
		
		FlurryAndroid.logEvent("Gameplay Stats", stats);
	}
	
	/// <summary>
	/// A successful in-app purchase, with the balance after it was granted.
	/// </summary>
	public void ReportFlurryOnPurchase(string productId)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		parameters.Add("Product", productId);
		parameters.Add("Credits", CurrencyManager.GetCurrency().ToString());
		
		FlurryAndroid.logEvent("IAP Purchase", parameters);
	}
}
