/*
 * Sets up the UI object it is attached to each time that object is enabled, according to the
 * chosen Type. Depending on the type, it fills in text from game managers, turns off itself or its
 * parent, or picks a sprite animation. The started flag separates the first enable, which Unity
 * runs before Start, from later ones. Shop item overlays reached from the game wait one frame
 * before checking the item's unlock state.
 */
using UnityEngine;
using System.Collections;
using DallaVo;

public class EnableHelper : MonoBehaviour {
	public enum Type
	{
		ADReminder,
		Menu_Facebook,
		Menu_Twitter,
		SoundOn,
		Game_Continue,
		MONEY,
		Affordable_Shop_Items,
		Locked_Shop_Parent,
		Unlocked_Shop_Parent,
		GameOver_Record_Damage,
		GameOver_Record_Score,
		Shop_UnlockAll,
		SoundOff,
		More_Games_Text,
		Options_MoreGames_iPhone,
		Options_MoreGames_Android,
		Bomb_Alert,
		Android_Disable,
		Android_Amazon_Disable,
		Bomb_Offer_GameOver,
		Bomb_Offer_500,
		Bomb_Offer_2500,
		iOS_Amazon_Disable
	}	
	public Type type;
	
	/// <summary>
	/// False during the first OnEnable and true from Start onward; Game_Continue and the record
	/// types depend on this.
	/// </summary>
	private bool started;
	
	// Use this for initialization
	void Start () 
	{
		started = true;
	}
	
	void OnEnable()
	{
		switch(type)
		{
			case Type.ADReminder:
				// Shows no reminder text after a purchase or while ads have never been switched
				// on; calling ADManager.Instance creates the ad manager if none exists yet.
				if(PurchaseManager.Instance.PurchaseMade || !ADManager.Instance.AdsSwitchedOn)
					GetComponent<SpriteText>().Text = string.Empty;
				else
					GetComponent<SpriteText>().Text = AppController.Instance.ADReminderText;
			break;
			case Type.Menu_Facebook:
				// The menu Facebook and Twitter buttons are always switched off.
				gameObject.active = false;
			break;
			
			case Type.Menu_Twitter:
				gameObject.active = false;
			break;
			
			case Type.SoundOn:
				// A missing key reads as 0, so the SoundOn object stays visible only when the
				// stored value is 0 or unset.
				int soundSetting = PlayerPrefs.GetInt("Sound");
						
				if(soundSetting != 0)
					gameObject.active = false;
			break;
			
			case Type.SoundOff:
				int soundOff = PlayerPrefs.GetInt("Sound");
						
				// SoundOff stays only when the value is exactly 1, so any other value hides both
				// sound objects.
				if(soundOff != 1)
					gameObject.active = false;
			break;
			
			case Type.Game_Continue:
				// Hidden only on the first enable, before Start; enables after that leave it
				// active.
				if(!started)
				{
					started = true;
					gameObject.SetActiveRecursively(false);
				}
			break;
			
			case Type.MONEY:
				// N0 adds group separators and no decimals, so 12345 shows as 12,345 under a
				// culture that groups with commas.
				GetComponent<SpriteText>().Text = CurrencyManager.GetCurrency().ToString("N0");
			break;
			case Type.Affordable_Shop_Items:
				int affordableItems = ShopItemHandler.Instance.AffordableItems();
				
				// With no affordable items, the whole parent badge is turned off instead of
				// showing 0.
				if(affordableItems >= 1)
				{
					GetComponent<SpriteText>().Text = affordableItems.ToString();
				}
				else
				{
					transform.parent.gameObject.SetActiveRecursively(false);
				}
			break;
			
			case Type.Locked_Shop_Parent:
				// Coming from the game, the check is put off by one frame through the coroutine
				// below; otherwise the parent item is checked at once.
				if(MenuNav.fromGame)
				{
					StartCoroutine(WaitToUnlockShop(true));
				}
				else
				{
					if(transform.parent.GetComponent<UIScript_ShopItem>().IsUnlocked)
						gameObject.SetActiveRecursively(false);
				}
				
			break;
			
			case Type.Unlocked_Shop_Parent:
				if(MenuNav.fromGame)
				{
					StartCoroutine(WaitToUnlockShop(false));
				}
				else
				{
					if(!transform.parent.GetComponent<UIScript_ShopItem>().IsUnlocked)
						gameObject.SetActiveRecursively(false);
				}
			break;
			
			case Type.GameOver_Record_Damage:
				// Updated only after Start, so the first enable keeps the state set in the scene.
				if(started)
					gameObject.active = ChallengeManager.Instance.NewBestDamage;	
			break;
			
			case Type.GameOver_Record_Score:
				if(started)
					gameObject.active = ChallengeManager.Instance.NewBestScore;
			break;
			
			case Type.Shop_UnlockAll:
				// The unlock-all offer goes away once either unlock-all flag is set.
				if(ShopItemHandler.Instance.UnlockAll || ShopItemHandler.Instance.UnlockAllWithTaps)
				{
					gameObject.SetActiveRecursively(false);
				}
			break;
			
			case Type.More_Games_Text:
				GetComponent<SpriteText>().Text = AppController.Instance.MoreGamesText;
			break;
			
			case Type.Options_MoreGames_iPhone:
				gameObject.SetActiveRecursively(false);
			break;
			
			// No change for this type.
			case Type.Options_MoreGames_Android:
			break;
			
			case Type.Bomb_Alert:
				// Hidden along with its parent while taps are unlimited or the bomb offer is
				// showing; otherwise it shows the remaining uses.
				if(PowerupManager.Instance.UnlimitedTaps || ShopItemHandler.Instance.bombState == ShopItemHandler.BombOfferState.Show)
				{
					transform.parent.gameObject.SetActiveRecursively(false);
				}
				else
				{
					GetComponent<SpriteText>().Text = PowerupManager.Instance.GetUses().ToString();
				}
			break;
			
			case Type.Android_Disable:
				gameObject.SetActiveRecursively(false);
			break;
			
			case Type.Android_Amazon_Disable:
				// Hidden only for the Amazon market, which is the same check as
				// iOS_Amazon_Disable.
				if(AppController.Instance.GetMarket == AppController.Market.Amazon)
					gameObject.SetActiveRecursively(false);
			break;
		
			case Type.Bomb_Offer_GameOver:
				if(ShopItemHandler.Instance.bombState != ShopItemHandler.BombOfferState.Show)
				{
					gameObject.active = false;
				}
			break;
			
			case Type.Bomb_Offer_500:
				// Animation 1 while the bomb offer is showing, otherwise animation 0;
				// Bomb_Offer_2500 follows the same rule.
				if(ShopItemHandler.Instance.bombState == ShopItemHandler.BombOfferState.Show)
				{
					GetComponent<PackedSprite>().PlayAnim(1);
				}
				else
				{
					GetComponent<PackedSprite>().PlayAnim(0);
				}
			break;
			
			case Type.Bomb_Offer_2500:
				if(ShopItemHandler.Instance.bombState == ShopItemHandler.BombOfferState.Show)
				{
					GetComponent<PackedSprite>().PlayAnim(1);
				}
				else
				{
					GetComponent<PackedSprite>().PlayAnim(0);
				}
			break;
			
			case Type.iOS_Amazon_Disable:
				if(AppController.Instance.GetMarket == AppController.Market.Amazon)
					gameObject.SetActiveRecursively(false);
			break;
		}
	}
	
	/// <summary>
	/// Yielding null resumes on the next frame; locked=true hides the object when the parent item
	/// is unlocked, and locked=false hides it when the item is still locked.
	/// </summary>
	IEnumerator WaitToUnlockShop(bool locked)
	{
		yield return null;
		
		if(locked)
		{
			if(transform.parent.GetComponent<UIScript_ShopItem>().IsUnlocked)
				gameObject.SetActiveRecursively(false);
		}
		else
		{
			if(!transform.parent.GetComponent<UIScript_ShopItem>().IsUnlocked)
				gameObject.SetActiveRecursively(false);
		}
	}
}
