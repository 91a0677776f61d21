using UnityEngine;
using DallaVo;

/// <summary>
/// The notice that drops down over the shop on return from a game. Each Evaluate counts a visit and
/// picks the text: every "showIAPCount" visits the credits store, every "showCanAffordCount" visits
/// the shop items the player can now afford, otherwise how far the next unlock is.
/// </summary>
public class DropDownController : MonoBehaviour
{
	[SerializeField] private SpriteText txt_Message;
	
	void Awake()
	{
		// Falls back to the text in the notice itself when the scene does not name one.
		if(txt_Message == null)
		{
			txt_Message = GetComponentInChildren<SpriteText>();
		}
	}
	
	/// <summary>
	/// The counts are the ones AppController seeds (3 and 20 on a first run). For example, the 3rd,
	/// 6th and 9th visits show the affordable items and the 20th the credits store.
	/// </summary>
	public void Evaluate()
	{
		AppController.Instance.GameVisits += 1;
		int visits = AppController.Instance.GameVisits;
		
		int canAffordCount = PlayerPrefs.GetInt("showCanAffordCount");
		int iapCount = PlayerPrefs.GetInt("showIAPCount");
		
		// Also sorts the shop list by price, cheapest first, which NextUnlockText relies on.
		int affordable = ShopItemHandler.Instance.AffordableItems();
		
		string message;
		
		if(iapCount > 0 && visits % iapCount == 0)
		{
			message = "Need more Credits? Top up in the Credits Store!";
		}
		else if(canAffordCount > 0 && visits % canAffordCount == 0 && affordable > 0)
		{
			if(affordable == 1)
				message = "You can afford 1 new item in the Store!";
			else
				message = string.Format("You can afford {0} new items in the Store!", affordable);
		}
		else
		{
			message = NextUnlockText();
		}
		
		txt_Message.Text = message;
	}
	
	/// <summary>
	/// The cheapest locked item the player cannot afford yet; with none left, the mission count.
	/// The ThreeWheeler is skipped: it is unlocked by following on Twitter, not with Credits.
	/// </summary>
	private string NextUnlockText()
	{
		int currency = CurrencyManager.GetCurrency();
		
		for(int i = 0; i < ShopItemHandler.Instance.ShopItems.Count; i++)
		{
			ShopItemHandler.Item item = ShopItemHandler.Instance.ShopItems[i];
			
			if(item.state == ShopItemHandler.Item.State.Locked && item.price > currency && item.vehicleType != ShopItemHandler.Vehicles.ThreeWheeler)
			{
				return string.Format("Only {0} more Credits to unlock the {1}!", (item.price - currency).ToString("N0"), item.presentableName);
			}
		}
		
		return string.Format("{0} of {1} missions complete. Keep going!", MissionSystem.CompletedCount, MissionSystem.TotalCount);
	}
}
