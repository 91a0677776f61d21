// Store services: purchases, social unlocks, sharing and links, ads, each seen at its plugin
// stand-in. Billing answers unpaid; a test's own purchase is paid by calling PurchaseManager's success handler.
using System.Reflection;
using UnityEngine;
using Xunit;
using Vehicles = ShopItemHandler.Vehicles;

public class ServiceTests
{
	// What the stand-ins printed since mark.
	static string Since(int mark)
	{
		// Taking mark as Host.Output.Count just before an action makes this return only the lines
		// printed after it. They are joined by newlines so that Contains can match one line and
		// EndsWith can match the last.
		return string.Join("\n", Host.Output.GetRange(mark, Host.Output.Count - mark));
	}

	// The last thing the game asked of the MoPub banner.
	static string Banner()
	{
		// FindLast scans from the end, so the latest banner request wins. "[MoPub] destroyBanner"
		// must match exactly, while "banner shown" and "banner hidden" match by prefix. If nothing
		// has touched the banner yet, the result is null.
		return Host.Output.FindLast(l => l.StartsWith("[MoPub] banner") || l == "[MoPub] destroyBanner");
	}

	static string Alert()
	{
		// Each call takes a fresh snapshot of the view. The tests read a null Alert as no alert
		// being open, as the Cancel pass in UnlockAllAlertBuysOnlyOnItsSecondButton relies on.
		return Commands.View.Take().Alert;
	}

	// The product id in the PurchaseManager field named.
	static string Id(string field)
	{
		// GetField with only a name finds public fields. The field's value is the product id that
		// billing prints, so "PICredits1" names the field and not the id itself.
		return (string)typeof(PurchaseManager).GetField(field).GetValue(PurchaseManager.Instance);
	}

	static void Paid(string field)
	{
		// Calls the private success handler with the product's id, as billing would after a paid
		// purchase. A test gets its grant this way even though billing itself always answers
		// unpaid.
		typeof(PurchaseManager).GetMethod("purchaseSuccessfulGoogle", BindingFlags.Instance | BindingFlags.NonPublic)
			.Invoke(PurchaseManager.Instance, new object[] { Id(field) });
	}

	static void StartMenu()
	{
		World.Do("press UIScript_Menu StartMenu");
		// BannerFollowsPanelsAndPopupsAndAnInterstitialShowsOnReturn shows that after this same
		// three-second wait the MoPub interstitial is ready.
		World.Do("wait 3");
	}

	// A game left from its pause menu, back in a menu scene.
	static void PlayAndLeave()
	{
		World.Do("press UIScript_Menu PlayGame");
		World.Do("wait 2");
		// Only when a popup is current after the two seconds does this answer it with two
		// RightButton presses. GameOverSharesTheHiscoreAndTheMissionTweet answers the popup at the
		// start of the first game with the same pair.
		if (PopupManager.Instance.CurrentPopup)
		{
			World.Do("press RightButton RightButtonLogic");
			World.Do("press RightButton RightButtonLogic");
		}
		// PopupManager destroys whatever popup is open a second after the last one closed.
		World.Do("wait 2");
		// Pause and then Menu leave the game, and the three-second wait covers the menu scene's
		// load.
		World.Do("press PauseButton Pause");
		World.Do("press MenuButton Menu");
		World.Do("wait 3");
	}

	// The first game: back in the shop, its tutorial collected, then the main menu.
	static void FirstGame()
	{
		PlayAndLeave();
		// ShopTests shows the popup waiting here on the first return is the shop tutorial.
		// RightButton collects its 1,500 credits and clears AppController.FirstTime before the
		// main menu is brought back.
		World.Do("press RightButton RightButtonLogic");
		World.Do("press UIScript_Menu BringInMenuBackwards");
		World.Do("wait 1");
	}

	[Fact]
	public void EachStoreButtonReachesBillingWhichAnswersUnpaid()
	{
		// Outside a fresh load, Isolate runs this same test inside one and returns true. Every
		// assert below therefore runs only in that inner pass, starting from empty prefs.
		if (World.Isolate(this)) return;
		StartMenu();
		// methods and products are parallel: entry i pairs a UIScript_IAP button with the
		// PurchaseManager field of the product it should buy, 11 pairs in all. TapsplosionOne and
		// TapsplosionTwo map to the plain packs because no bomb offer is showing yet.
		string[] methods = { "CreditsOne", "CreditsTwo", "CreditsThree", "CreditsFour", "CreditsFive", "TapsplosionOne",
			"TapsplosionTwo", "TapsplosionThree", "UnlockAll", "UnlockAllWithTap", "UnlockLevels" };
		string[] products = { "PICredits1", "PICredits2", "PICredits3", "PICredits4", "PICredits5", "PITapsplosions1",
			"PITapsplosions2", "PITapsplosions3", "PIUnlockAll1", "PIUnlockAll2", "PILevelAll" };
		// The tap-bomb count is taken first, so it can be shown unchanged after every failed
		// purchase.
		int bombs = PowerupManager.Instance.GetUses();
		for (int i = 0; i < methods.Length; i++)
		{
			int mark = Host.Output.Count;
			World.Do("press UIScript_IAP " + methods[i]);
			// Each press must reach billing with its own product's id and be reported unpaid. The
			// failure alert is then dismissed before the next press.
			Assert.Contains("[GoogleIAB] purchaseProduct " + Id(products[i]) + ": not paid", Since(mark));
			Assert.StartsWith("Purchase Failed / ", Alert());
			World.Do("alert OK");
		}
		World.Do("press UIScript_Menu RestoreTransactions");
		Assert.StartsWith("Failed / Failed to restore transactions", Alert());
		World.Do("alert OK");
		// With every purchase and the restore failing, nothing was granted: no credits from an
		// empty start, no bombs, no unlock flags, and PurchaseMade still 0.
		Assert.Equal(0, DallaVo.CurrencyManager.GetCurrency());
		Assert.Equal(bombs, PowerupManager.Instance.GetUses());
		Assert.False(PowerupManager.Instance.UnlimitedTaps || ShopItemHandler.Instance.UnlockAll || ShopItemHandler.Instance.UnlockAllLevels);
		Assert.Equal(0, PlayerPrefs.GetInt("PurchaseMade"));
	}

	// Each paid product grants what its success alert names; the first one also turns the ads off.
	[Fact]
	public void PaidPurchasesGrantExactlyWhatTheyName()
	{
		if (World.Isolate(this)) return;
		StartMenu();
		ShopItemHandler shop = ShopItemHandler.Instance;
		PowerupManager bombs = PowerupManager.Instance;
		// The columns are the PurchaseManager field, the amount named in the success alert, the
		// credits added and the tap bombs added. For example, the PICredits3 row adds 400,000
		// credits and 0 bombs.
		object[,] counted =
		{
			{ "PICredits1", "65,000 Credits", 65000, 0 }, { "PICredits2", "225,000 Credits", 225000, 0 },
			{ "PICredits3", "400,000 Credits", 400000, 0 }, { "PICredits4", "850,000 Credits", 850000, 0 },
			{ "PICredits5", "2,500,000 Credits", 2500000, 0 }, { "PITapsplosions1", "500 Tap Bombs", 0, 500 },
			{ "PITapsplosions2", "2,500 Tap Bombs", 0, 2500 }, { "PITapsplosionsOffer1", "750 Tap Bombs", 0, 750 },
			{ "PITapsplosionsOffer2", "3,750 Tap Bombs", 0, 3750 }
		};
		for (int i = 0; i < counted.GetLength(0); i++)
		{
			// Baselines are taken per row, so each grant is checked as a difference. Before
			// PICredits3 the balance is 65,000 + 225,000 = 290,000, and 690,000 is expected after
			// it.
			int credits = DallaVo.CurrencyManager.GetCurrency(), uses = bombs.GetUses(), mark = Host.Output.Count;
			Paid((string)counted[i, 0]);
			Assert.Equal("Purchase Success / Your purchase of " + counted[i, 1] + " was successful. Now go have some fun! [OK]", Alert());
			World.Do("alert OK");
			Assert.Equal(credits + (int)counted[i, 2], DallaVo.CurrencyManager.GetCurrency());
			Assert.Equal(uses + (int)counted[i, 3], bombs.GetUses());
			// The first purchase ends the ads for good; later ones only keep the banner away.
			Assert.Equal(i == 0, Since(mark).Contains("[Chartboost] RemoveAdCampaign"));
			Assert.Contains("[MoPub] destroyBanner", Since(mark));
		}
		// Any paid purchase stores PurchaseMade as 1; the first test shows it stays 0 while all of
		// them fail.
		Assert.Equal(1, PlayerPrefs.GetInt("PurchaseMade"));
		Paid("PILevelAll");
		// The level pack opens the Historic and Tourist scenes but no vehicle, which the Tank
		// stays locked to show.
		Assert.True(shop.IsLevelUnlocked(ShopItemHandler.Levels.Historic) && shop.IsLevelUnlocked(ShopItemHandler.Levels.Tourist));
		Assert.False(shop.IsVehicleUnlocked(Vehicles.Tank));
		World.Do("alert OK");
		Paid("PITapsplosions3");
		// The unlimited pack turns on UnlimitedTaps without setting UnlockAll.
		Assert.True(bombs.UnlimitedTaps && !shop.UnlockAll);
		World.Do("alert OK");
		// The unlock panel is opened first, so the purchase can be seen to close it and to hide
		// the Unlock All button.
		World.Do("press UIScript_Menu BringInShopFromMenu");
		World.Do("press UIScript_Menu BringInUnlock");
		Paid("PIUnlockAll1");
		Assert.True(shop.UnlockAll && shop.IsVehicleUnlocked(Vehicles.Tank));
		Assert.False(MenuNav.Instance.UnlockPanelShow);
		Assert.False(UIController_Menu.Instance.UnlockAllButton.active);
		Assert.StartsWith("Purchase Success / Your purchase of Unlock All Scenes and Vehicles was", Alert());
	}

	// The two cheaper tap-bomb buttons buy the bigger offer packs only while a bomb offer shows.
	[Fact]
	public void BombButtonsBuyTheOfferPacksOnlyWhileTheOfferShows()
	{
		if (World.Isolate(this)) return;
		StartMenu();
		foreach (ShopItemHandler.BombOfferState state in new[] { ShopItemHandler.BombOfferState.Waiting, ShopItemHandler.BombOfferState.Show })
		{
			// The offer state is set directly on the shop. The Waiting pass must buy the plain
			// packs and the Show pass the offer packs.
			ShopItemHandler.Instance.bombState = state;
			int mark = Host.Output.Count;
			World.Do("press UIScript_IAP TapsplosionOne");
			World.Do("alert OK");
			World.Do("press UIScript_IAP TapsplosionTwo");
			World.Do("alert OK");
			bool offer = state == ShopItemHandler.BombOfferState.Show;
			// The trailing colon ends the id, so an id that is a prefix of another cannot match
			// the wrong product.
			Assert.Contains("purchaseProduct " + Id(offer ? "PITapsplosionsOffer1" : "PITapsplosions1") + ":", Since(mark));
			Assert.Contains("purchaseProduct " + Id(offer ? "PITapsplosionsOffer2" : "PITapsplosions2") + ":", Since(mark));
		}
	}

	// Nothing in the game opens the alert UIScript_Menu.Unlock_All answers, so it is opened here as the game opens
	// the others: only its second button (index 1, found by its title) buys.
	[Fact]
	public void UnlockAllAlertBuysOnlyOnItsSecondButton()
	{
		if (World.Isolate(this)) return;
		StartMenu();
		UIScript_Menu menu = Commands.FindObject("UIScript_Menu").GetComponent<UIScript_Menu>();
		foreach (string button in new[] { "Cancel", "Unlock" })
		{
			// The delegate and alert are set up again on each pass, so the Unlock pass answers a
			// new alert after Cancel closed the first one.
			AlertManager.SetDelegate(menu.Unlock_All);
			AlertManager.ShowAlert("Unlock All", "Unlock everything?", "Cancel", "Unlock");
			// The mark is taken after the alert opens, so only output caused by the button answer
			// is checked.
			int mark = Host.Output.Count;
			World.Do("alert " + button);
			World.Do("wait 0.1");
			bool buys = button == "Unlock";
			Assert.Equal(buys, Since(mark).Contains("purchaseProduct " + Id("PIUnlockAll1") + ":"));
			// On Cancel no alert is open, so Alert() is null and the comparison gives false,
			// matching buys.
			Assert.Equal(buys, Alert() != null && Alert().StartsWith("Purchase Failed"));
			if (buys)
			{
				World.Do("alert OK");
			}
		}
	}

	[Fact]
	public void BusAndThreeWheelerUnlockOnReturnFromTheirPages()
	{
		if (World.Isolate(this)) return;
		StartMenu();
		World.Do("press UIScript_Menu BringInShopFromMenu");
		World.Do("press UIScript_Menu BringInVehicle");
		int mark = Host.Output.Count;
		// Each card opens its social page. The Facebook and Twitter URLs must both be printed,
		// while the cards only show CHECKING... and nothing unlocks yet.
		World.Do("press Shop_Bus Click_Main");
		World.Do("press Shop_ThreeWheeler Click_Main");
		Assert.Contains("[URL] " + CopyScript.Instance.GetFacebook.URL, Since(mark));
		Assert.Contains("[URL] " + CopyScript.Instance.GetTwitter.URL, Since(mark));
		foreach (string card in new[] { "Shop_Bus", "Shop_ThreeWheeler" })
		{
			Assert.Equal("CHECKING...", Commands.FindObject(card).GetComponent<UIScript_ShopItem>().socialText.Text);
		}
		Assert.False(ShopItemHandler.Instance.IsVehicleUnlocked(Vehicles.Bus));
		// Pausing and resuming stands for leaving the app for the page and coming back. On resume
		// both vehicles are selected, and LikedOnFacebook is stored as 1.
		World.Do("pause");
		World.Do("resume");
		Assert.True(ShopItemHandler.Instance.IsVehicleSelected(Vehicles.Bus) && ShopItemHandler.Instance.IsVehicleSelected(Vehicles.ThreeWheeler));
		Assert.Equal(1, PlayerPrefs.GetInt("LikedOnFacebook"));
	}

	// A return without having left unlocks nothing; having left, the next start does (AppController.Start).
	[Fact]
	public void SocialVehiclesUnlockOnlyAfterLeavingForThePage()
	{
		if (World.Isolate(this)) return;
		// The first start does the clicks and then calls Restart. The second start, with Starts at
		// 2, skips this block and checks the unlocks loaded from the saved prefs.
		if (World.Starts == 1)
		{
			StartMenu();
			World.Do("press UIScript_Menu BringInShopFromMenu");
			World.Do("press UIScript_Menu BringInVehicle");
			World.Do("pause");
			World.Do("resume");
			Assert.False(ShopItemHandler.Instance.IsVehicleUnlocked(Vehicles.Bus));
			World.Do("press Shop_Bus Click_Main");
			World.Do("press Shop_ThreeWheeler Click_Main");
			// Restart throws, so nothing after it in this pass runs; Isolate catches the throw and
			// starts the test again.
			World.Restart();
		}
		Assert.True(ShopItemHandler.Instance.IsVehicleUnlocked(Vehicles.Bus) && ShopItemHandler.Instance.IsVehicleUnlocked(Vehicles.ThreeWheeler));
	}

	[Fact]
	public void MenuSharesAndLinksReachTheirServicesWithTheGamesText()
	{
		if (World.Isolate(this)) return;
		StartMenu();
		CopyScript copy = CopyScript.Instance;
		int mark = Host.Output.Count;
		World.Do("press UIScript_Menu ShareFacebook");
		World.Do("press UIScript_Menu ShareTwitter");
		// The Twitter share waits in a popup that shows the status. RightButton sends it, which
		// the Twitter post check below relies on.
		Assert.Contains(copy.GetTwitter.androidMenuStatus, Commands.View.Take().Popup);
		World.Do("press RightButton RightButtonLogic");
		World.Do("press ExitButton ExitButtonLogic");
		World.Do("press UIScript_Menu BringInOptions");
		foreach (string method in new[] { "ShareEmail", "Feedback", "Review", "MoreGamesOptions", "MoreGamesMenu", "Tapjoy", "OpenPC", "OpenLeaderboards" })
		{
			World.Do("press UIScript_Menu " + method);
		}
		string said = Since(mark);
		Assert.Contains("[Facebook] post: " + copy.GetFacebook.androidMenuTitle + "\n" + copy.GetFacebook.androidMenuBody + "\n" + copy.GetFacebook.androidGameLink, said);
		Assert.Contains("[Twitter] post: " + copy.GetTwitter.androidMenuStatus + "\n", said);
		Assert.Contains("subject: " + copy.GetEmail.androidSubject + " / body: " + copy.GetEmail.androidBody, said);
		Assert.Contains("[Email] to: " + copy.GetFeedback.mailAddress + " / subject: " + string.Format(copy.GetFeedback.androidSubject, AppController.Instance.VersionName), said);
		Assert.Contains("[URL] market://details?id=" + AppController.Instance.AppID, said);
		// Splitting on the text and subtracting one counts its occurrences. For example, "a X b X
		// c" splits into three pieces, giving 2.
		Assert.Equal(2, said.Split("[Chartboost] DisplayMoreApps").Length - 1);
		Assert.Contains("[Tapjoy] ShowOffers", said);
		Assert.Contains("[PocketChange] OpenShop", said);
		Assert.Contains("[Leaderboards] show", said);
	}

	// A jammed first game with a new best score: the hiscore popup's posts, then the game-over mission tweet.
	[Fact]
	public void GameOverSharesTheHiscoreAndTheMissionTweet()
	{
		if (World.Isolate(this)) return;
		StartMenu();
		World.Do("press UIScript_Menu PlayGame");
		World.Do("wait 1");
		World.Do("press RightButton RightButtonLogic");
		World.Do("press RightButton RightButtonLogic");
		// Checks GameOver every two seconds for at most 60 checks, 120 seconds of play, and stops
		// as soon as it is set.
		for (int i = 0; i < 60 && !GameManager.Instance.GameOver; i++)
		{
			World.Do("wait 2");
		}
		World.Do("wait 5");
		World.Do("press RightButton RightButtonLogic");
		World.Do("wait 2");
		World.Do("press ContinueButton BringInGameOver");
		// N0 formats the best score with group separators, as the hiscore texts are checked; for
		// example, 12345 becomes "12,345".
		string score = ChallengeManager.Instance.BestScore.ToString("N0");
		CopyScript copy = CopyScript.Instance;
		int mark = Host.Output.Count;
		World.Do("press FacebookButton Facebook");
		World.Do("press TwitterButton Twitter");
		Assert.Contains("[Facebook] post: " + string.Format(copy.GetFacebook.hiScoreTitle, score) + "\n" + copy.GetFacebook.androidHiScoreBody, Since(mark));
		Assert.Contains("[Twitter] post: " + string.Format(copy.GetTwitter.androidHiScoreStatus, score), Since(mark));
		World.Do("press ExitButton ExitButtonLogic");
		World.Do("wait 6");
		World.Do("press ShareButton ShareTwitter");
		string tweet = string.Format(copy.GetTwitter.androidMissionStatus, MissionSystem.GetMissionDescription(0));
		Assert.Contains(tweet, Commands.View.Take().Popup);
		World.Do("press RightButton RightButtonLogic");
		// EndsWith requires the mission tweet to be the last line printed since the hiscore
		// shares.
		Assert.EndsWith("[Twitter] post: " + tweet, Since(mark));
	}

	[Fact]
	public void BannerFollowsPanelsAndPopupsAndAnInterstitialShowsOnReturn()
	{
		if (World.Isolate(this)) return;
		// StartMenu() is not used here, so the banner and the interstitial request can be checked
		// before the three-second wait. Since(0) covers everything printed since the app started.
		World.Do("press UIScript_Menu StartMenu");
		Assert.Contains("[MoPub] requestInterstitalAd", Since(0));
		Assert.Equal("[MoPub] banner shown", Banner());
		World.Do("wait 3");
		Assert.True(ADManager.Instance.InterstitialReady);
		World.Do("press UIScript_Menu BringInShopFromMenu");
		Assert.Equal("[MoPub] banner hidden", Banner());
		World.Do("press UIScript_Menu BringInMenuBackwards");
		Assert.Equal("[MoPub] banner shown", Banner());
		World.Do("press UIScript_Menu ShareTwitter");
		Assert.Equal("[MoPub] banner hidden", Banner());
		World.Do("press ExitButton ExitButtonLogic");
		// Back from the first game (in the shop): no ad.
		int mark = Host.Output.Count;
		FirstGame();
		Assert.DoesNotContain("DisplayInterstitial", Since(mark));
		Assert.DoesNotContain("showInterstitalAd", Since(mark));
		mark = Host.Output.Count;
		PlayAndLeave();
		Assert.Equal("Menu", World.Panel());
		// The second return, to the main menu, shows a Chartboost interstitial, while MoPub's
		// ready interstitial still stays unshown.
		Assert.Contains("[Chartboost] DisplayInterstitial", Since(mark));
		Assert.DoesNotContain("showInterstitalAd", Since(mark));
	}

	// After a purchase neither ad network shows an interstitial.
	[Fact]
	public void NoInterstitialsAfterAPurchase()
	{
		if (World.Isolate(this)) return;
		StartMenu();
		FirstGame();
		// The first paid purchase prints RemoveAdCampaign, as
		// PaidPurchasesGrantExactlyWhatTheyName shows.
		Paid("PICredits1");
		World.Do("alert OK");
		int mark = Host.Output.Count;
		PlayAndLeave();
		// The checks cover the return itself and the 121 seconds that follow it.
		World.Do("wait 121");
		// Chartboost is still asked for an interstitial but answers that it has no ad campaign,
		// and MoPub is not even asked.
		Assert.Contains("[Chartboost] DisplayInterstitial: no ad campaign", Since(mark));
		Assert.DoesNotContain("[MoPub] requestInterstitalAd", Since(mark));
		Assert.DoesNotContain("showInterstitalAd", Since(mark));
	}
}
