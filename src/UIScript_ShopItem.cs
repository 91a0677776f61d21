/*
 * Drives one shop entry that is either a vehicle or a level, decided in Awake by which of
 * VehicleType and LevelType is not MAX, with the vehicle checked first. Awake reads price, display
 * name and unlock state from ShopPrices and ShopItemHandler; Update then polls the handler each
 * frame for global unlocks or a popup purchase and, once the item is unlocked, keeps the selection
 * display current. Clicks start the social route for the Bus and ThreeWheeler, open a level popup,
 * buy a vehicle with credits, or offer to buy credits. SetBought charges the possibly discounted
 * price and SetUnlocked then stores the unlock.
 */
using UnityEngine;
using DallaVo;

public class UIScript_ShopItem : MonoBehaviour {
	

	public GameObject lockedParent, unlockedParent;
	/// <summary>
	/// MAX marks the kind this item is not; if both types are set, Awake treats the item as a
	/// vehicle.
	/// </summary>
	public ShopItemHandler.Vehicles VehicleType = ShopItemHandler.Vehicles.MAX;
	public ShopItemHandler.Levels LevelType = ShopItemHandler.Levels.MAX;
	public SpriteText priceText, iapText, selectionText, socialText;
	public PackedSprite selectionSprite;
	
	/// <summary>
	/// Set when a social call succeeds in Click_Main and read when the app resumes, to unlock the
	/// item on return.
	/// </summary>
	private bool exitToFB = false;
	private bool exitToTwitter = false;
	
	private enum Type {Vehicle, Level};
	private Type type;
	private string itemName = "Un-assigned item name";
	
	private int price;
	private bool onDiscount;
	
	private bool IAPpriceRetrieved = false;
	
	public bool IsUnlocked {
		get {
			return unlocked;
		}
	}
	
	public int Price {
		get {
			return price;
		}
	}
	
	//
	// Items
	//
	
	private bool unlocked = false;
	
	//
	// Unity methods
	//

	void Awake () {
		
		if(VehicleType != ShopItemHandler.Vehicles.MAX){
			type = Type.Vehicle;
			price = ShopPrices.GetVehiclePrice(VehicleType, false);
			itemName = ShopItemHandler.Instance.GetVehicle(VehicleType).presentableName;
			unlocked = ShopItemHandler.Instance.IsVehicleUnlocked(VehicleType);
		}else if(LevelType != ShopItemHandler.Levels.MAX){
			type = Type.Level;
			
			// The Classic level skips the price and name lookups, so its price stays 0 and
			// itemName keeps its default.
			if(LevelType != ShopItemHandler.Levels.Classic){
			  price = ShopPrices.GetLevelPrice(LevelType, false);
				itemName = ShopItemHandler.Instance.GetLevel(LevelType).presentableName;
				unlocked = ShopItemHandler.Instance.IsLevelUnlocked(LevelType);
			}else{
				unlocked = true; //Classic level is always unlocked
			}
			
		}
		
		if((!unlocked) && priceText != null && LevelType != ShopItemHandler.Levels.Classic) {
			// N0 formats with group separators and no decimals, so 1500 shows as 1,500 in an
			// English culture.
			priceText.Text = price.ToString("N0");
		}
	
	} // Awake
	
	void Update () {
			
		if(gameObject.active) {
		foreach(Transform t in transform) {
			if(t.gameObject.name.Contains("Polaroid")) {
				PackedSprite ps = t.GetComponent<PackedSprite>();
			}
		}
		} // if gameObject.active
		
		if(!unlocked){
			
			// Global unlock flags free the item without charging; UnlockAllLevels applies only to
			// level items, since vehicles have LevelType MAX.
			if(ShopItemHandler.Instance.UnlockAll || ShopItemHandler.Instance.UnlockAllWithTaps || (ShopItemHandler.Instance.UnlockAllLevels && LevelType != ShopItemHandler.Levels.MAX) ){
				SetUnlocked();
			}else if(ShopItemHandler.Instance.VUnlockedThruPopup == VehicleType && type == Type.Vehicle){
        // The popup field is reset to MAX before charging so no other item and no later frame buys
        // it again; the type check keeps level items, whose VehicleType is also MAX, from matching
        // that reset value.
        ShopItemHandler.Instance.VUnlockedThruPopup = ShopItemHandler.Vehicles.MAX;
        SetBought();
      }else if(ShopItemHandler.Instance.LUnlockedThruPopup == LevelType && type == Type.Level){
				ShopItemHandler.Instance.LUnlockedThruPopup = ShopItemHandler.Levels.MAX;
				SetBought();
			}
			
		}else{
			ChangeSelectedSprite();
		}
		
	} // Update
	
	//
	// IOS pause event
	//
	void OnApplicationPause(bool pause) {
		// A false pause means the app has come back; the flag set in Click_Main unlocks the
		// ThreeWheeler or Bus and is cleared so this happens once.
		if(!pause) {
			if(exitToTwitter && VehicleType == ShopItemHandler.Vehicles.ThreeWheeler) {
				exitToTwitter = false;
				
				SetUnlocked();
				NPFlurryController.ReportPieChartEvent("Store Vehicles", "Bought", "3Wheeler");
			}
			
			if(exitToFB && VehicleType == ShopItemHandler.Vehicles.Bus) {
				exitToFB = false;
				
				SetUnlocked();
				NPFlurryController.ReportPieChartEvent("Store Vehicles", "Bought", "Bus");
			}
			
		} // if pause
		
	} // OnApplicationPause
	
	//SocialHub kits here
	void FollowingUserRequestDidFinish()
	{
	}
	
	//
	// Button click events
	//
	
	void Click_Main() {
		
		if(!unlocked) {
			
			// The Bus and ThreeWheeler never spend credits here; they show CHECKING and set the
			// exit flag only when the social call returns true.
			if(VehicleType == ShopItemHandler.Vehicles.Bus) {
				socialText.Text = "CHECKING...";
				if(SocialNetworkingManager.Instance.FacebookLike()){
					PlayerPrefs.SetInt("ExitToFacebook", 1);
	                exitToFB = true; // After exitting out to the web app, Unity comes back in and this used to unlock the locked outfit
				}
			} else if(VehicleType == ShopItemHandler.Vehicles.ThreeWheeler) {
				socialText.Text = "CHECKING...";
				
				if(SocialNetworkingManager.Instance.TwitterFollow()){
					exitToTwitter = true;
					PlayerPrefs.SetInt("ExitToTwitter", 1);
				}
				
			}else {
				// Affordability is checked against the price read in Awake; SetBought may then
				// charge a lower discounted price.
				if(CurrencyManager.CanSpendCurrency(price)) {
					
					//Vehicle Move to press
					if(LevelType == ShopItemHandler.Levels.MAX) {
						SetBought();
					//Scene move in the menu is done out here
					}else {
						
						//bring in the popups
						switch(LevelType)
						{
						  // Levels are bought through a popup instead of SetBought; a level type
						  // without a case here opens nothing.
						  case ShopItemHandler.Levels.Classic:
						  PopupManager.Instance.CreatePopup(PopupManager.PopupType.Shop_Classic, false, false);
						  break;
						  
						  case ShopItemHandler.Levels.Historic:
						  PopupManager.Instance.CreatePopup(PopupManager.PopupType.Shop_Historic, false, false);
						  break;
						  
						  case ShopItemHandler.Levels.Tourist:
						  PopupManager.Instance.CreatePopup(PopupManager.PopupType.Shop_Tourist, false, false);
						  break;
						}
						
						
					}
				
				} else {
					string message = string.Format("You need {0} Credits to unlock the {1}. Earn Credits by playing, or buy them in the shop!",price.ToString("N0"), itemName);
					// The alert's answer is handled by PopUp_BuyCoins, registered just before the
					// alert is shown.
					AlertManager.SetDelegate(PopUp_BuyCoins);
					AlertManager.ShowAlert("Not enough Credits",message,"Cancel","Buy Credits");
				}
				
			} // socialNetworking else
			
		}else {
			// Once unlocked, a click changes selection: vehicles toggle, levels are selected.
			if(type == Type.Vehicle) {
				ShopItemHandler.Instance.ToggleSelectedVehicle(VehicleType);
			}else if(type == Type.Level) {
				
				ShopItemHandler.Instance.SelectLevel(LevelType);
				
			}
		}
		
	} // Click_Main
	
	/// <summary>
	/// Follows the same credit path as Click_Main but without the social routes, so a Bus or
	/// ThreeWheeler is charged in credits here, and a shortfall is reported through
	/// NPFlurryController.
	/// </summary>
	void Click_Credits() {
		
		if(CurrencyManager.CanSpendCurrency(price)) {
					
			//Vehicle Move to press
			if(LevelType == ShopItemHandler.Levels.MAX) {
				SetBought();
			//Scene move in the menu is done out here
			}else {
				switch(LevelType)
						{
						  case ShopItemHandler.Levels.Classic:
						  PopupManager.Instance.CreatePopup(PopupManager.PopupType.Shop_Classic, false, false);
						  break;
						  
						  case ShopItemHandler.Levels.Historic:
						  PopupManager.Instance.CreatePopup(PopupManager.PopupType.Shop_Historic, false, false);
						  break;
						  
						  case ShopItemHandler.Levels.Tourist:
						  PopupManager.Instance.CreatePopup(PopupManager.PopupType.Shop_Tourist, false, false);
						  break;
						}
				
			}
				
		} else {
			NPFlurryController.ReportPieChartEvent("Store Vehicles", "Buy Failed", type.ToString());
			
			string message = string.Format("You need {0} Credits to unlock the {1}. Earn Credits by playing, or go buy some in the Store!",price.ToString("N0"), itemName);
			AlertManager.SetDelegate(PopUp_BuyCoins);
			AlertManager.ShowAlert("Need more Credits",message,"Back","Get Credits");
		}
		
	} // Click_Credits
	
	void Click_IAP() {
		
	} // Click_IAP
	
		void userLikedDallaVoOnFacebookDidRefresh() {
			if(SocialNetworkingManager.Instance.UserLikedDallaVo)
			{
				SetUnlocked();
				NPFlurryController.ReportPieChartEvent("Store Vehicles", "Bought", "Bus");
			}else
			{
	            socialText.Text = "LIKE US TO UNLOCK";
			}
			// The handler removes itself, so each subscription reacts to a single refresh.
			SocialNetworkingManager.Instance.userLikedDallaVoOnFacebookDidRefresh -= userLikedDallaVoOnFacebookDidRefresh;
		}
	
	public void SetBought() {
		
		// A vehicle reports Store Vehicles, Bought and its type; a level reports Store Scenes,
		// Coin Unlocked and its type.
		string area = type == Type.Vehicle ? "Vehicles" : "Scenes";
		string action = type == Type.Vehicle ? "Bought" : "Coin Unlocked";
		string label = type == Type.Vehicle ? VehicleType.ToString() : LevelType.ToString();
		
		NPFlurryController.ReportPieChartEvent("Store "+area, action, label);
		
		// Credits are taken only when the item has a price label; an item without one is unlocked
		// for free.
		if(priceText != null) {
			
			if(type == Type.Vehicle) {
				// A pending offer applies once: if it is not the first run and the offered item is
				// this vehicle, the discounted price replaces the full one and Eligible is
				// cleared.
				if(PopupEvaluation.Instance.Eligible && !AppController.Instance.FirstTime) {
						if(PopupEvaluation.Instance.OfferedItem.category == ShopItemHandler.Item.Category.Vehicle) {
							if(PopupEvaluation.Instance.OfferedItem.vehicleType == VehicleType){
								price = ShopPrices.GetVehiclePrice(VehicleType, true);
								
								PopupEvaluation.Instance.Eligible = false;
								onDiscount = true;
							}
						}
						
					}
			}else {
				if(PopupEvaluation.Instance.Eligible && !AppController.Instance.FirstTime) {
						if(PopupEvaluation.Instance.OfferedItem.category == ShopItemHandler.Item.Category.Level) {
							if(PopupEvaluation.Instance.OfferedItem.levelType == LevelType){
								price = ShopPrices.GetLevelPrice(LevelType, true);
								
								PopupEvaluation.Instance.Eligible = false;
								onDiscount = true;
							}
						}
						
					}
			}
			CurrencyManager.RemoveCurrency(price);
			
		}
		
		// The shop balance label is refreshed after charging so it shows the new total.
		UIController_Menu.Instance.ShopCurrencyText.Text = CurrencyManager.GetCurrency().ToString("N0");
		
		
		PlayAudio(true);
		
		SetUnlocked();
		
	} // SetBought
	
	private void SetUnlocked()
	{
		
		// Classic is skipped entirely; Awake already marks it unlocked and it is never stored
		// through ShopItemHandler.
		if(LevelType != ShopItemHandler.Levels.Classic)
		{
			unlocked = true;
        	// Swapping the active parents shows the unlocked layout and hides the locked one,
        	// children included.
        	unlockedParent.SetActiveRecursively(true);
        	lockedParent.SetActiveRecursively(false);
			
			if(type == Type.Vehicle) {
			  ShopItemHandler.Instance.UnlockVehicle(VehicleType);
			} else if(type == Type.Level){
				ShopItemHandler.Instance.UnlockLevel(LevelType);
			};
		}
		
	}
	
	//
	// Misc. functions
	//
	
	void PlayAudio(bool bought) {
		if(bought) {
			Controller_Menu.Instance.AS_PurchaseSuccess.Play();
		} else {
			Controller_Menu.Instance.AS_PurchaseFail.Play();
		}
	}
	
	// Change selected sprite depending on selection boolean
	void ChangeSelectedSprite() {
		
		// Runs every frame from Update for unlocked items, so a selection changed elsewhere
		// appears on the next frame.
		if(type == Type.Vehicle) {
			
			if(ShopItemHandler.Instance.IsVehicleSelected(VehicleType)){
				selectionSprite.PlayAnim(1); // Selected
				selectionText.Text = "SELECTED";
				selectionText.SetColor(Color.green);
			} else {
				selectionSprite.PlayAnim(0); // Available
				selectionText.Text = "AVAILABLE";
				selectionText.SetColor(Color.red);
			}
			
		}else if(type == Type.Level) {
			
			if(ShopItemHandler.Instance.IsLevelSelected(LevelType)){
				selectionSprite.PlayAnim(1); // Selected
				selectionText.Text = "SELECTED";
				selectionText.SetColor(Color.green);
			} else {
				selectionSprite.PlayAnim(0); // Available
				selectionText.Text = "AVAILABLE";
				selectionText.SetColor(Color.red);
			}
			
		}
		
	
	} // ChangeSelectedSprite
	
	public void PopUp_BuyCoins(object sender, System.EventArgs e) {
        AlertEventArgs args = (AlertEventArgs)e;
        // Index 0 plays the failure sound, index 1 opens the credits screen and logs where the
        // coin shop was opened from, and any other index does nothing.
        if(args.buttonIndex == 0) {
			PlayAudio(false);
        } else if(args.buttonIndex == 1) {
			MenuNav.Instance.BringInCredits();
			NPFlurryController.ReportPieChartEvent("CoinShop From", "Location", "UnlockFailed");
        }
    }
		
} // UIScript_ShopItem
