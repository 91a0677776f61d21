using UnityEngine;

/// <summary>
/// Holds unlock-all price text fields.
/// </summary>
public class UnlockController : MonoBehaviour 
{
	[SerializeField]
	SpriteText txt_unlockAllPrice;

	[SerializeField]
	SpriteText txt_unlockAllPriceWithTap;

	bool pricesRetrieved;
	
	// Use this for initialization
	void Awake () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
