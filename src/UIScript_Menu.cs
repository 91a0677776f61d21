/*
 * Public button handlers for the main menu, options, shop and store screens. Most log an event
 * through NPFlurryController and then delegate to a manager singleton such as MenuNav,
 * ShopListController, PurchaseManager or ADManager. Ads are hidden for the shop and, when no
 * purchase is made, for the email composers. PlayGame is the path into gameplay: it clears a shown
 * bomb offer, shows the loading panel, resolves a random level when one is chosen, and loads the
 * matching "Game_" scene asynchronously.
 */
using UnityEngine;
using System.Collections;
using DallaVo;

public class UIScript_Menu : MonoBehaviour
{
	public void BringInMenuFromOptions()
	{
		NPFlurryController.ReportSingleEvent("Options Back");
		MenuNav.Instance.BringInMenu(true, false, false);
	}

	public void BringInMenuFromMissions()
	{
		MenuNav.Instance.BringInMenu(true, false, true);
	}

	public void BringInMenuBackwards()
	{
		ADManager.Instance.SetHidden(false);
		MenuNav.Instance.BringInMenu(false, false, true);
	}

	public void BringInMissions()
	{
		NPFlurryController.ReportSingleEvent("MainMenu Missions");
		MenuNav.Instance.BringInMissions();
	}
	
	public void BringInOptions()
	{
		NPFlurryController.ReportSingleEvent("MainMenu Options");
		MenuNav.Instance.BringInOptions();
	}

	public void BringInCredits()
	{
		NPFlurryController.ReportSingleEvent("Store CoinShop");
		NPFlurryController.ReportPieChartEvent("CoinShop From", "Location", "Store");
		MenuNav.Instance.BringInCredits();
	}
		
	 public void BringInShopFromCredits()
	{
		MenuNav.Instance.BringInShop(false);
	}
	
	public void BringInShopFromMenu()
	{
		NPFlurryController.ReportSingleEvent("MainMenu Store");
		ADManager.Instance.SetHidden(true);
		MenuNav.Instance.BringInShop(true);
	}
	
	public void BringInVehicle()
	{
		ShopListController.Instance.ChangeShop(ShopListController.ShopType.Vehicle);
	}
	
	public void BringInCity()
	{
		ShopListController.Instance.ChangeShop(ShopListController.ShopType.City);
	}
	
	public void BringInBomb()
	{
		ShopListController.Instance.ChangeShop(ShopListController.ShopType.Bomb);
	}
	
	public void BringInUnlock()
	{
		MenuNav.Instance.BringInUnlock();
	}
	
	public void DismissUnlock()
	{
		MenuNav.Instance.DismissUnlock();
	}
	
	public void DismissDropDown()
	{
		MenuNav.Instance.DismissDropDown();
	}
	
	public void PlayGame()
	{
		// GameNav.BringInGameOver sets Show after enough bomb-less games; starting a game consumes
		// it, so the offer cycle begins again from None.
		if(ShopItemHandler.Instance.bombState == ShopItemHandler.BombOfferState.Show)
		{
			ShopItemHandler.Instance.bombState = ShopItemHandler.BombOfferState.None;
		}
		
		// Shown before the asynchronous load, so the animated bar runs while the scene loads.
		MenuNav.Instance.LoadingPanel.BringIn();
		MenuNav.Instance.LoadingPanel.GetComponentInChildren<AnimatedLoadingBar>().PlayAnim();

		string curLevel = ShopItemHandler.Instance.SelectedLevel;
		NPFlurryController.ReportPieChartEvent("MainMenu PlayGame", "Level", curLevel);
		
		if(curLevel == "RandomLevel")
		{
			System.Collections.Generic.List<string> unlockedLevels = new System.Collections.Generic.List<string>();
			
			// Every Levels value but RandomLevel itself is considered.
			for(int i = 0; i < (int)ShopItemHandler.Levels.MAX; i++)
			{
				ShopItemHandler.Levels curItem = (ShopItemHandler.Levels)i;
				if( curItem != ShopItemHandler.Levels.RandomLevel &&
					ShopItemHandler.Instance.IsLevelUnlocked(curItem) )
					unlockedLevels.Add( curItem.ToString() );
			}
			
			// Random.Range with ints excludes the upper bound, so every unlocked level is equally
			// likely; if none is unlocked, Count is 0 and the index lookup throws.
			int randomIndex = Random.Range(0,unlockedLevels.Count);

			curLevel = unlockedLevels[randomIndex];
		}
		
		NPFlurryManager.Instance.StartTimer(NPFlurryManager.TimerType.MenuToGame);
		// The level's enum name is appended, so a selected name X loads the scene Game_X.
		Application.LoadLevelAsync("Game_" + curLevel);
	}
	
	public void StartMenu()
	{
		MenuNav.Instance.BringInMenu(true, true, false);
		ADManager.Instance.InitializeAds();
	}
	
	public void OpenLeaderboards()
	{
		NPFlurryController.ReportSingleEvent("MainMenu GCHighScores");
		ChallengeManager.Instance.OpenLeaderboards();
	}
	
	public void OpenPC()
	{
		// Only the Google market build opens this shop; on other markets the call does nothing.
		if(AppController.Instance.GetMarket == AppController.Market.Google)
		{
			NPFlurryController.ReportSingleEvent("MainMenu PocketChange");
			PocketChangeAndroid.OpenShop();
		}
	}
	
	public void Sound()
	{
		UIController_Menu.Instance.SoundOn = !UIController_Menu.Instance.SoundOn;
		// Reading SoundOn after the flip gives the new state for the event label.
		NPFlurryController.ReportPieChartEvent("Options Sounds", "Toggle", UIController_Menu.Instance.SoundOn ? "On" : "Off");
	}
	
    public void Feedback()
	{
		NPFlurryController.ReportSingleEvent("Options Feedback");
		if(!PurchaseManager.Instance.PurchaseMade)
		{
			ADManager.Instance.SetHidden(true);
		}
		// The subject is a format string filled in with the app's version name.
		EtceteraAndroid.showEmailComposer(CopyScript.Instance.GetFeedback.mailAddress, string.Format(CopyScript.Instance.GetFeedback.androidSubject, AppController.Instance.VersionName), CopyScript.Instance.GetFeedback.androidBody, false);
	}
	
	public void Review()
	{
		NPFlurryController.ReportSingleEvent("Options Review");
		// Google builds open the store page for the app's AppID; any other market opens a fixed
		// web page.
		if(AppController.Instance.GetMarket == AppController.Market.Google)
		{
			Application.OpenURL("market://details?id=" + AppController.Instance.AppID);
		}
		else
		{
			Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=com.dallavo.trafficpanic4" );
		}
	}

	public void ShareEmail()
	{
		EtceteraAndroid.showEmailComposer(CopyScript.Instance.GetEmail.mailAddress, CopyScript.Instance.GetEmail.androidSubject, CopyScript.Instance.GetEmail.androidBody, false);

		NPFlurryController.ReportPieChartEvent("Options Share", "Type", "Email");
		if(!PurchaseManager.Instance.PurchaseMade)
		{
			ADManager.Instance.SetHidden(true);
		}
	}
	
	public void ShareFacebook()
	{
		NPFlurryController.ReportPieChartEvent("Options Share", "Type", "Facebook");
		SocialNetworkingManager.Instance.Post(SocialNetworkingManager.SocialType.Facebook, SocialNetworkingManager.PostType.Menu);
	}
	
	public void ShareTwitter()
	{
		NPFlurryController.ReportPieChartEvent("Options Share", "Type", "Twitter");
		// Twitter goes through a PopupManager popup, while Facebook posts directly through
		// SocialNetworkingManager.
		PopupManager.Instance.CreatePopup(PopupManager.PopupType.Twitter, false, false);
	}

	public void Tapjoy()
	{
		TapManager.Instance.ShowOffers();
	}
	
	public void RestoreTransactions()
	{
		PurchaseManager.Instance.RestoreTransactions();
		NPFlurryController.ReportSingleEvent("Options RestorePurchasedItems");
	}

	public void MoreGamesMenu()
	{
		NPFlurryController.ReportSingleEvent("MainMenu MoreGames");
		CBManager.Instance.DisplayMoreApps();
	}

	public void MoreGamesOptions()
	{
		NPFlurryController.ReportSingleEvent("Options MoreGames");
		CBManager.Instance.DisplayMoreApps();
	}
	
	// This method handles the event of a button click on the panel
	public void Unlock_All(object sender, System.EventArgs e) 
	{
	    // The cast throws if the sender passes any other EventArgs type.
	    AlertEventArgs evt = (AlertEventArgs)e;
		// Only button index 1 starts the purchase; any other index does nothing here.
		if(evt.buttonIndex == 1)
		{
	        // Started by name, so it can also be stopped by name with StopCoroutine.
	        StartCoroutine("ShowActivity");
			PurchaseManager.Instance.Purchase(PurchaseManager.Instance.PIUnlockAll1);
		}
	}
	
	/// <summary>
	/// Waits 0.2 s and ends.
	/// </summary>
	IEnumerator ShowActivity(){
	    yield return new WaitForSeconds(0.2f);
	    
	}
}
