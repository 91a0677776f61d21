// Stand-in for the game's thin wrapper over the Chartboost plugin: interstitials and the "more apps" page.
// An interstitial is always at hand until the ad campaign is removed after a purchase; then none is shown.
using UnityEngine;

public class CBManager
{
	static readonly CBManager instance = new CBManager();

	CBManager()
	{
	}

	public static CBManager Instance
	{
		get { return instance; }
	}

	/// <summary>
	/// Shows an interstitial; false when none was shown.
	/// </summary>
	public bool DisplayInterstitial()
	{
		PluginMessages native = PluginMessages.Existing;
		if(native != null && native.adCampaignRemoved)
		{
			Host.Log("[Chartboost] DisplayInterstitial: no ad campaign");
			return false;
		}
		Host.Log("[Chartboost] DisplayInterstitial");
		return true;
	}

	public void DisplayMoreApps()
	{
		Host.Log("[Chartboost] DisplayMoreApps");
	}

	public void RemoveAdCampaign()
	{
		PluginMessages.Current.adCampaignRemoved = true;
		Host.Log("[Chartboost] RemoveAdCampaign");
	}
}
