// Stand-in for the MoPub Android plugin: a banner ad and interstitial ads. Nothing is shown; each call is
// reported, and the ad network answers: a requested interstitial loads on the next frame, a created banner
// three seconds later (it is fetched with its ad).
using UnityEngine;
using System;

public static class MoPubAndroid
{
	public static void reportApplicationOpen()
	{
		Host.Log("[MoPub] reportApplicationOpen");
	}

	public static void createBanner(string adUnitId, bool bannerOnBottom)
	{
		Host.Log("[MoPub] createBanner " + adUnitId);
		PluginMessages.Send(MoPubAndroidManager.AdLoaded, 3f);
	}

	public static void destroyBanner()
	{
		Host.Log("[MoPub] destroyBanner");
	}

	public static void hideBanner(bool shouldHide)
	{
		Host.Log(shouldHide ? "[MoPub] banner hidden" : "[MoPub] banner shown");
	}

	public static void requestInterstitalAd(string adUnitId)
	{
		Host.Log("[MoPub] requestInterstitalAd " + adUnitId);
		PluginMessages.Send(MoPubAndroidManager.InterstitialLoaded);
	}

	public static void showInterstitalAd()
	{
		Host.Log("[MoPub] showInterstitalAd");
	}
}

public static class MoPubAndroidManager
{
	public static event Action onAdLoadedEvent;
	public static event Action onInterstitialLoadedEvent;

	internal static void AdLoaded()
	{
		PluginMessages.Raise(onAdLoadedEvent);
	}

	internal static void InterstitialLoaded()
	{
		PluginMessages.Raise(onInterstitialLoadedEvent);
	}
}
