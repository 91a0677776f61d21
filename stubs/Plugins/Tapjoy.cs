// Stand-in for the game's wrapper over the Tapjoy plugin: the offer wall.
using UnityEngine;

public class TapManager
{
	static readonly TapManager instance = new TapManager();

	TapManager()
	{
	}

	public static TapManager Instance
	{
		get { return instance; }
	}

	public void ShowOffers()
	{
		Host.Log("[Tapjoy] ShowOffers");
	}
}
