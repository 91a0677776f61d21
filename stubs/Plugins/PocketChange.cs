// Stand-in for the PocketChange Android plugin: reward notices and the PocketChange shop.
using UnityEngine;

public static class PocketChangeAndroid
{
	public static void DisplayReward()
	{
		Host.Log("[PocketChange] DisplayReward");
	}

	public static void OpenShop()
	{
		Host.Log("[PocketChange] OpenShop");
	}
}
