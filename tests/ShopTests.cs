using System.Collections;
using DallaVo;
using UnityEngine;
using Xunit;

public class ShopTests
{
	// The menu's shop, with the player holding that many credits (earned earlier).
	static void Shop(int credits)
	{
		CurrencyManager.AddCurrency(credits);
		World.Do("press UIScript_Menu StartMenu");
		World.Do("wait 3");
		World.Do("press UIScript_Menu BringInShopFromMenu");
		World.Do("wait 1");
	}

	static string Popup()
	{
		return Commands.View.Take().Popup ?? "";
	}

	static bool Showing(string name)
	{
		GameObject go = Commands.FindObject(name);
		return go != null && Commands.Shown(go);
	}

	static bool DropDown()
	{
		return Commands.View.Take().Messages.Exists(m => m.StartsWith("drop-down: "));
	}

	// One game from the shop to its end, then the game-over UPGRADES button back to the vehicle shop,
	// answering the tutorials and the hi-score popup on the way.
	static void RoundToShop()
	{
		World.Do("press UIScript_Menu PlayGame");
		for (int i = 0; i < 150 && Application.loadedLevelName.StartsWith("Game_"); i++)
		{
			World.Do("wait 1");
			string popup = Popup();
			if (popup.Length > 0)
			{
				World.Do(popup.StartsWith("HiScore") ? "press ExitButton ExitButtonLogic" : "press RightButton RightButtonLogic");
			}
			else if (Showing("ShopButton"))
			{
				World.Do("press ShopButton MenuVehicleShop");
			}
			else if (Showing("ContinueButton"))
			{
				World.Do("press ContinueButton BringInGameOver");
			}
		}
		Assert.StartsWith("Menu_", Application.loadedLevelName);
		Assert.Equal("Shop", World.Panel());
		World.Do("wait 1");
	}

	[Fact]
	public void BuyingAVehicleTakesItsPriceSelectsItAndAddsItToTheNextGame()
	{
		if (World.Isolate(this)) return;
		Shop(6000);
		World.Do("press UIScript_Menu BringInVehicle");
		World.Do("press Shop_Micro Click_Main");
		Assert.Equal(1000, CurrencyManager.GetCurrency());
		Assert.Equal(1000.ToString("N0"), UIController_Menu.Instance.ShopCurrencyText.Text);
		Assert.Equal(1, PlayerPrefs.GetInt("UnlockedItemMicro"));
		Assert.True(ShopItemHandler.Instance.IsVehicleSelected(ShopItemHandler.Vehicles.Micro));
		World.Do("press Shop_Micro Click_Main");
		Assert.False(ShopItemHandler.Instance.IsVehicleSelected(ShopItemHandler.Vehicles.Micro));
		World.Do("press Shop_Micro Click_Main");
		Assert.True(ShopItemHandler.Instance.IsVehicleSelected(ShopItemHandler.Vehicles.Micro));
		Assert.Equal(1000, CurrencyManager.GetCurrency());

		World.Do("press UIScript_Menu PlayGame");
		World.Do("wait 1");
		int lanes = 0;
		foreach (GameObject go in Host.Objects)
		{
			LaneController lane = go == null ? null : go.GetComponent<LaneController>();
			if (lane != null)
			{
				lanes++;
				ArrayList pool = (ArrayList)Build.Get(lane, "allowedVehicles");
				Assert.True(pool.Contains(GameManager.Instance.mini));
				Assert.False(pool.Contains(GameManager.Instance.taxi));
			}
		}
		Assert.True(lanes > 0);
	}

	[Fact]
	public void TooFewCreditsAlertCancelsWithTheFailSoundOrOpensTheCreditsPanel()
	{
		if (World.Isolate(this)) return;
		Shop(4999);
		World.Do("press UIScript_Menu BringInVehicle");
		World.Do("press Shop_Micro Click_Main");
		Assert.StartsWith("Not enough Credits / You need 5,000 Credits to unlock the Micro Car.", Commands.View.Take().Alert);
		World.Do("alert Cancel");
		Assert.True(Controller_Menu.Instance.AS_PurchaseFail.isPlaying);
		Assert.Equal("Shop", World.Panel());
		World.Do("press Shop_Micro Click_Main");
		World.Do("alert Buy Credits");
		World.Do("wait 1");
		Assert.Equal("Money", World.Panel());
		Assert.False(ShopItemHandler.Instance.IsVehicleUnlocked(ShopItemHandler.Vehicles.Micro));
		Assert.Equal(4999, CurrencyManager.GetCurrency());

		// The exact price is enough: it buys and leaves nothing.
		CurrencyManager.AddCurrency(1);
		World.Do("press UIScript_Menu BringInShopFromCredits");
		World.Do("press Shop_Micro Click_Main");
		Assert.Null(Commands.View.Take().Alert);
		Assert.Equal(0, CurrencyManager.GetCurrency());
		Assert.True(Controller_Menu.Instance.AS_PurchaseSuccess.isPlaying);
	}

	[Fact]
	public void LockedSceneIsBoughtThroughItsPopupAndPlayLoadsIt()
	{
		if (World.Isolate(this)) return;
		Shop(200000);
		World.Do("press UIScript_Menu BringInCity");
		World.Do("press Shop_Historic Click_Main");
		Assert.StartsWith("Shop_Historic:", Popup());
		Assert.Contains("[Helvetica: 165,000]", Popup());
		World.Do("press RightButton RightButtonLogic");
		World.Do("wait 1");
		Assert.Equal(35000, CurrencyManager.GetCurrency());
		Assert.Equal(1, PlayerPrefs.GetInt("UnlockedItemHistoric"));
		Assert.True(ShopItemHandler.Instance.IsLevelSelected(ShopItemHandler.Levels.Historic));
		World.Do("press UIScript_Menu PlayGame");
		Assert.Equal("Game_Historic", Application.loadedLevelName);
	}

	[Fact]
	public void SelectingScenesAndRandomLevelPlaysAnUnlockedOne()
	{
		if (World.Isolate(this)) return;
		Shop(0);
		// The bomb tab lists the three packs and is highlighted; the scene tab works after it.
		World.Do("press UIScript_Menu BringInBomb");
		Assert.True(Commands.View.Take().Panels["PanelManager"].Contains("[Bomb_Unlimited (3 of 3)]") &&
			UIController_Menu.Instance.TabHighlight.transform.localPosition.x == 285f);
		World.Do("press UIScript_Menu BringInCity");
		Assert.True(ShopItemHandler.Instance.IsLevelSelected(ShopItemHandler.Levels.Traditional));
		// An unlocked scene is selected, the others deselected.
		World.Do("press Shop_RandomLevel Click_Main");
		Assert.True(ShopItemHandler.Instance.IsLevelSelected(ShopItemHandler.Levels.RandomLevel));
		Assert.False(ShopItemHandler.Instance.IsLevelSelected(ShopItemHandler.Levels.Traditional));
		Assert.Equal("RandomLevel", ShopItemHandler.Instance.SelectedLevel);
		// The only unlocked scene is Traditional.
		World.Do("press UIScript_Menu PlayGame");
		Assert.Equal("Game_Traditional", Application.loadedLevelName);
	}

	[Fact]
	public void ReturnsToTheShopPayTheTutorialThenShowTheDropDownThenAnOffer()
	{
		if (World.Isolate(this)) return;
		World.Do("press UIScript_Menu StartMenu");
		World.Do("wait 3");
		RoundToShop();
		Assert.StartsWith("Shop_Tutorial:", Popup());
		int credits = CurrencyManager.GetCurrency();
		World.Do("press RightButton RightButtonLogic");
		Assert.Equal(credits + 1500, CurrencyManager.GetCurrency());
		Assert.False(AppController.Instance.FirstTime);

		// Returns two to five: the drop-down slides in, stays six seconds and slides out.
		for (int i = 2; i <= 5; i++)
		{
			RoundToShop();
			Assert.Equal("", Popup());
			World.Do("wait 2");
			Assert.True(DropDown());
			World.Do("wait 7");
			Assert.False(DropDown());
		}

		// The fifth evaluation offers a discount; GET IT buys at the discounted price.
		RoundToShop();
		Assert.StartsWith("Shop_Offer:", Popup());
		ShopItemHandler.Item offered = PopupEvaluation.Instance.OfferedItem;
		Assert.Contains("[Was: WAS :   " + offered.price.ToString("N0") + "]", Popup());
		Assert.Contains("[Now: NOW :   " + offered.discountedPrice.ToString("N0") + "]", Popup());
		Assert.False(DropDown());
		credits = CurrencyManager.GetCurrency();
		World.Do("press OffersRightButton RightButtonLogic");
		World.Do("wait 1");
		Assert.Equal(credits - offered.discountedPrice, CurrencyManager.GetCurrency());
		Assert.True(ShopItemHandler.Instance.IsVehicleSelected(offered.vehicleType));
		Assert.False(PopupEvaluation.Instance.Eligible);

		// A mission in a scene not bought: the next offer is that scene, shown on the city tab that was open.
		GameSceneTests.Missions(MissionSystem.GID_DESTROY_HISTORIC);
		for (int i = 0; i < 4; i++)
		{
			PopupEvaluation.Instance.Evaluate();
		}
		RoundToShop();
		Assert.StartsWith("Shop_Offer:", Popup());
		UIScrollList list = ShopListController.Instance.GetComponent<UIScrollList>();
		Assert.Equal(ShopItemHandler.Levels.Historic, list.SnappedItem.gameObject.GetComponentInChildren<UIScript_ShopItem>().LevelType);
	}

	// An offer for the Micro Car (discounted 3,750) opened as the shop opens it on a later return from a
	// game (the first return's tutorial done), on the offered item's tab.
	static void MicroOffer()
	{
		Shop(4700);
		AppController.Instance.FirstTime = false;
		World.Do("press UIScript_Menu BringInVehicle");
		for (int i = 0; i < 5; i++)
		{
			PopupEvaluation.Instance.Evaluate();
		}
		PopupEvaluation.Instance.ShowOffer();
		World.Do("wait 1");
		Assert.StartsWith("Shop_Offer: [Micro Car discount!] [Was: WAS :   5,000] [Now: NOW :   3,750]", Popup());
	}

	[Fact]
	public void OfferButtons_MissOutAsksAgain_GetItWithoutEnoughCreditsOffersCredits()
	{
		if (World.Isolate(this)) return;
		MicroOffer();
		World.Do("press OffersLeftButton LeftButtonLogic");
		Assert.StartsWith("Shop_Miss:", Popup());
		World.Do("press OffersLeftButton LeftButtonLogic");
		Assert.StartsWith("Shop_Offer:", Popup());

		// Exactly the discounted price is not enough (strictly more is needed).
		CurrencyManager.RemoveCurrency(950);
		World.Do("press OffersRightButton RightButtonLogic");
		Assert.StartsWith("Shop_Coins: [Title: NOT ENOUGH CREDITS]", Popup());
		World.Do("press ExitButton ExitButtonLogic");
		Assert.StartsWith("Shop_Offer: [Micro Car discount!]", Popup());
		CurrencyManager.AddCurrency(1);
		World.Do("press OffersRightButton RightButtonLogic");
		World.Do("wait 1");
		Assert.Equal(1, CurrencyManager.GetCurrency());
		Assert.True(ShopItemHandler.Instance.IsVehicleUnlocked(ShopItemHandler.Vehicles.Micro));
	}

	[Fact]
	public void MissingTheOfferEndsItAndTheItemKeepsItsFullPrice()
	{
		if (World.Isolate(this)) return;
		MicroOffer();
		World.Do("press ExitButton ExitButtonLogic");
		Assert.StartsWith("Shop_Miss:", Popup());
		World.Do("press OffersRightButton RightButtonLogic");
		World.Do("wait 2");
		Assert.Equal("", Popup());
		Assert.False(PopupEvaluation.Instance.Eligible);
		CurrencyManager.AddCurrency(300);
		World.Do("press Shop_Micro Click_Main");
		Assert.Equal(0, CurrencyManager.GetCurrency());
	}

	[Fact]
	public void AffordableItemsCountsLockedPricedItemsLeavingABalance()
	{
		if (World.Isolate(this)) return;
		Assert.Equal(0, ShopItemHandler.Instance.AffordableItems());
		CurrencyManager.AddCurrency(1500);
		Assert.Equal(0, ShopItemHandler.Instance.AffordableItems());
		CurrencyManager.AddCurrency(1);
		Assert.Equal(1, ShopItemHandler.Instance.AffordableItems());
		CurrencyManager.AddCurrency(8000);
		Assert.Equal(3, ShopItemHandler.Instance.AffordableItems());
		// Sorted cheapest first, the free items leading.
		Assert.Equal(0, ShopItemHandler.Instance.ShopItems[0].price);
		Assert.Equal(750000, ShopItemHandler.Instance.ShopItems[ShopItemHandler.Instance.ShopItems.Count - 1].price);
		// A bought item no longer counts.
		ShopItemHandler.Instance.UnlockVehicle(ShopItemHandler.Vehicles.Taxi);
		Assert.Equal(2, ShopItemHandler.Instance.AffordableItems());
	}

	[Fact]
	public void OfferChoice_FifthEvaluation_LastAffordableBeforeTheFirstUnaffordable_EachItemOnce()
	{
		if (World.Isolate(this)) return;
		PopupEvaluation evaluation = PopupEvaluation.Instance;
		CurrencyManager.AddCurrency(1000);
		for (int i = 0; i < 5; i++)
		{
			evaluation.Evaluate();
		}
		// Not even the 3Wheeler's 1,125 is affordable.
		Assert.False(evaluation.Eligible);

		// By price: ... Taxi 5,625, Police 7,500, Hippie Van 11,250 (the first out of reach), Ice Cream Van 8,500.
		CurrencyManager.AddCurrency(8000);
		evaluation.Evaluate();
		Assert.True(evaluation.Eligible);
		Assert.Equal(ShopItemHandler.Vehicles.Police, evaluation.OfferedItem.vehicleType);
		Assert.Equal(1, PlayerPrefs.GetInt("Discounted_Police"));

		// The next offer is the next item, the Police Car not again.
		evaluation.Eligible = false;
		for (int i = 0; i < 5; i++)
		{
			evaluation.Evaluate();
		}
		Assert.Equal(ShopItemHandler.Vehicles.Taxi, evaluation.OfferedItem.vehicleType);

		// After a first offer was taken, the tenth call offers the cheapest item still out of reach.
		evaluation.AffordableSeen = true;
		evaluation.Eligible = false;
		for (int i = 0; i < 9; i++)
		{
			evaluation.Evaluate();
		}
		Assert.False(evaluation.Eligible);
		evaluation.Evaluate();
		Assert.True(evaluation.Eligible);
		Assert.Equal(ShopItemHandler.Vehicles.HippieVan, evaluation.OfferedItem.vehicleType);

		// A mission in a scene already owned asks for nothing: no offer before the random one is due.
		ShopItemHandler.Instance.UnlockLevel(ShopItemHandler.Levels.Historic);
		GameSceneTests.Missions(MissionSystem.GID_DESTROY_HISTORIC);
		evaluation.Eligible = false;
		for (int i = 0; i < 5; i++)
		{
			evaluation.Evaluate();
		}
		Assert.False(evaluation.Eligible);
	}
}
