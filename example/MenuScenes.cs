// The menu scenes (Menu_Traditional, Menu_Classic, Menu_Historic, Menu_Tourist) and the UI prefabs the menu
// loads (UI/Landing, UI/Menu, UI/Popup), built in code as Unity's editor would have saved them: the real
// scripts of src/, named as the scripts look them up, serialized fields set before Awake; art is a blank
// placeholder.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class MenuScenes
{
	public static readonly string[] Levels = new string[] { "Traditional", "Classic", "Historic", "Tourist" };

	public static void Register()
	{
		Host.RegisterResource("UI/Landing/Lorez/LorezLanding", Host.Asset(LandingPrefab));
		Host.RegisterResource("UI/Menu/Lorez/LorezMenu", Host.Asset(MenuPrefab));
		Host.RegisterResource("UI/Popup/Lorez/LorezPopup", Host.Asset(PopupPrefab));
		foreach (string level in Levels)
		{
			string l = level;
			Host.RegisterScene("Menu_" + l, delegate { BuildMenu(l); });
		}
	}

	//
	// The scene: the app controller, the level's set seen behind the menu, the menu camera's fly-over,
	// and the two UILoad objects that bring in the landing and menu UI.
	//
	static void BuildMenu(string level)
	{

		// First object of the first scene: a second copy loaded with a later scene removes itself.
		GameObject app = Build.Obj("AppController", null);
		Build.Add<AppController>(app);

		// The level's set, a blank placeholder for the menu's backdrop.
		GameObject set = Build.Obj("Set_" + level, null);
		Build.Obj("Backdrop_" + level, set);

		// The fly-over: an animated rig holding the menu camera (CameraManager.AnimateMenu plays the rig's animation).
		GameObject rig = Build.Obj("MenuCameraRig", null);
		rig.tag = "MenuCameraAnim";
		Animation flyOver = Build.Add<Animation>(rig);
		Clip(flyOver, "MenuFlyOver_" + level);
		GameObject cameraObject = Build.Obj("MenuCamera", rig);
		cameraObject.transform.localPosition = new Vector3(0, 40, -60);
		Camera menuCamera = Build.Add<Camera>(cameraObject);
		menuCamera.fov = 60;

		// The aim point CameraController looks at in game; in the menu only its renderer is switched off.
		GameObject cube = Build.Obj("CollisionCube", null);
		Build.Add<Renderer>(cube);
		Build.Box(cube, new Vector3(1, 1, 1), true);
		Build.Add<CollisionCube>(cube);

		GameObject cameras = Build.Obj("CameraController", null);
		Build.Add<CameraController>(cameras,
			"cameraList", new List<Camera> { menuCamera },
			"collisionCube", cube);

		GameObject landing = Build.Obj("UILoad_Landing", null);
		Build.Add<UILoad>(landing, "TypeToLoad", UILoad.Type.Landing);
		GameObject menu = Build.Obj("UILoad_Menu", null);
		Build.Add<UILoad>(menu, "TypeToLoad", UILoad.Type.Menu);
	}

	//
	// UI/Landing: the splash shown while the menu UI loads; UIController_Menu destroys it (tag "Landing").
	//
	static GameObject LandingPrefab()
	{
		GameObject root = Build.Obj("LorezLanding", null);
		root.tag = "Landing";
		GameObject splash = Build.Obj("Splash", root);
		Build.Add<PackedSprite>(splash);
		Build.Text(root, "LoadingText", "LOADING...");
		return root;
	}

	//
	// UI/Menu: the menu UI, its panels and controllers.
	//
	static GameObject MenuPrefab()
	{
		GameObject root = Build.Obj("LorezMenu", null);

		// UI camera: orthographic, one unit a pixel (640 pixels high).
		GameObject uiCameraObject = Build.Obj("UICamera", root);
		uiCameraObject.transform.localPosition = new Vector3(0, 0, -500);
		Camera uiCamera = Build.Add<Camera>(uiCameraObject);
		Orthographic(uiCamera, 320);
		UIManager uiManager = Build.Add<UIManager>(uiCameraObject);

		// Menu sounds.
		GameObject sounds = Build.Obj("Sounds", root);
		AudioSource forward = Build.Audio(sounds, "Forward");
		AudioSource backward = Build.Audio(sounds, "Backward");
		AudioSource intro = Build.Audio(sounds, "Intro");
		AudioSource mainTheme = Build.Audio(sounds, "MainTheme");
		AudioSource acceleration = Build.Audio(sounds, "Acceleration");
		AudioSource purchaseSuccess = Build.Audio(sounds, "PurchaseSuccess");
		AudioSource purchaseFail = Build.Audio(sounds, "PurchaseFail");
		mainTheme.loop = true;

		// Background faded away after START.
		GameObject background = Build.Obj("Background", root);
		Sprite backgroundSprite = Build.Add<Sprite>(background);

		// The panels UIPanelManager moves between, named as AndroidMenuBack and ADManager test them.
		GameObject panels = Build.Obj("PanelManager", root);
		UIPanelManager pm = Build.Add<UIPanelManager>(panels);

		UIPanel landingPanel = Build.Panel(panels, "Landing");
		Build.Text(landingPanel.gameObject, "TapToStart", "TAP TO START");

		UIPanel menuPanel = Build.Panel(panels, "Menu");
		GameObject moreGamesSmall = Build.Obj("MoreGamesSmall", menuPanel.gameObject);
		Build.Add<EZScreenPlacement>(moreGamesSmall);
		Build.Add<SpriteText>(moreGamesSmall);
		Build.Add<EnableHelper>(moreGamesSmall, "type", EnableHelper.Type.More_Games_Text);
		GameObject shopBadge = Build.Obj("ShopBadge", menuPanel.gameObject);
		Helper(Build.Text(shopBadge, "AffordableCount", ""), EnableHelper.Type.Affordable_Shop_Items);
		Helper(Build.Text(menuPanel.gameObject, "ADReminder", ""), EnableHelper.Type.ADReminder);
		Helper(Build.Obj("Facebook", menuPanel.gameObject), EnableHelper.Type.Menu_Facebook);
		Helper(Build.Obj("Twitter", menuPanel.gameObject), EnableHelper.Type.Menu_Twitter);
		Helper(Build.Obj("PocketChange", menuPanel.gameObject), EnableHelper.Type.Android_Amazon_Disable);

		UIPanel shopPanel = Build.Panel(panels, "Shop");
		UIPanel moneyPanel = Build.Panel(panels, "Money");
		UIPanel missionsPanel = Build.Panel(panels, "Missions");
		UIPanel optionsPanel = Build.Panel(panels, "Options");

		// Options: the sound icons and the "more games" buttons.
		GameObject soundOn = Build.Obj("SoundOn", optionsPanel.gameObject);
		Build.Add<EnableHelper>(soundOn, "type", EnableHelper.Type.SoundOn);
		Build.Text(soundOn, "Text", "SOUND ON");
		GameObject soundOff = Build.Obj("SoundOff", optionsPanel.gameObject);
		Build.Add<EnableHelper>(soundOff, "type", EnableHelper.Type.SoundOff);
		Build.Text(soundOff, "Text", "SOUND OFF");
		Helper(Build.Obj("MoreGames_iPhone", optionsPanel.gameObject), EnableHelper.Type.Options_MoreGames_iPhone);
		Helper(Build.Obj("MoreGames_Android", optionsPanel.gameObject), EnableHelper.Type.Options_MoreGames_Android);
		Helper(Build.Obj("GameCenter", optionsPanel.gameObject), EnableHelper.Type.Android_Disable);

		// Shop: the scrolling list of cards, its tabs and arrows, the unlock-all overlay and the balance.
		GameObject tabHighlight = Build.Obj("TabHighlight", shopPanel.gameObject);
		PackedSprite tabHighlightSprite = Build.Add<PackedSprite>(tabHighlight);
		PackedSprite vehiclesTab = Build.Sprite(shopPanel.gameObject, "Tab_Vehicles");
		PackedSprite scenesTab = Build.Sprite(shopPanel.gameObject, "Tab_Scenes");
		PackedSprite bombsTab = Build.Sprite(shopPanel.gameObject, "Tab_Bombs");
		GameObject left = Build.Obj("ArrowLeft", shopPanel.gameObject);
		UIActionBtn leftButton = Build.Add<UIActionBtn>(left);
		GameObject right = Build.Obj("ArrowRight", shopPanel.gameObject);
		UIActionBtn rightButton = Build.Add<UIActionBtn>(right);
		SpriteText shopCurrency = Build.Text(shopPanel.gameObject, "ShopCurrency", "");
		Helper(shopCurrency, EnableHelper.Type.MONEY);
		GameObject unlockAllButton = Build.Obj("UnlockAllButton", shopPanel.gameObject);
		Build.Add<EnableHelper>(unlockAllButton, "type", EnableHelper.Type.Shop_UnlockAll);
		GameObject bombAlert = Build.Obj("BombAlert", shopPanel.gameObject);
		Helper(Build.Text(bombAlert, "BombCount", ""), EnableHelper.Type.Bomb_Alert);
		SpriteText allLevelText = Build.Text(shopPanel.gameObject, "AllLevelText", "UNLOCK ALL SCENES");

		UIPanel unlockPanel = Build.Panel(shopPanel.gameObject, "Unlock");
		GameObject unlockPrices = Build.Obj("UnlockPrices", unlockPanel.gameObject);
		Build.Add<UnlockController>(unlockPrices,
			"txt_unlockAllPrice", Build.Text(unlockPrices, "UnlockAllPrice", ""),
			"txt_unlockAllPriceWithTap", Build.Text(unlockPrices, "UnlockAllPriceWithTap", ""));
		Build.Text(unlockPanel.gameObject, "UnlockAllText", "UNLOCK EVERYTHING");

		UIPanel currencyPanel = Build.Panel(shopPanel.gameObject, "Currency");
		Helper(Build.Text(currencyPanel.gameObject, "CurrencyText", ""), EnableHelper.Type.MONEY);
		currencyPanel.gameObject.SetActive(false);

		GameObject bombPrices = Build.Obj("BombPrices", shopPanel.gameObject);
		GameObject list = Build.Obj("ShopList", shopPanel.gameObject);
		Build.Add<UIScrollList>(list);
		Build.Add<ShopListController>(list,
			"vehicleItemPrefabs", VehicleCards(),
			"cityItemPrefabs", CityCards(),
			"bombItemPrefabs", BombCards(),
			"allLevelText", allLevelText,
			"PS_vehiclesTab", vehiclesTab,
			"PS_scenesTab", scenesTab,
			"PS_bombsTab", bombsTab,
			"left", leftButton,
			"right", rightButton,
			"txt_bombOne", Build.Text(bombPrices, "BombPriceOne", ""),
			"txt_bombTwo", Build.Text(bombPrices, "BombPriceTwo", ""),
			"txt_bombThree", Build.Text(bombPrices, "BombPriceThree", ""),
			"panel_currency", currencyPanel);

		// Money: the credits packs (UIScript_IAP.CreditsOne..Five) and the balance.
		SpriteText creditsCurrency = Build.Text(moneyPanel.gameObject, "CreditsCurrency", "");
		Helper(creditsCurrency, EnableHelper.Type.MONEY);
		GameObject moneyController = Build.Obj("MoneyController", moneyPanel.gameObject);
		Build.Add<MoneyController>(moneyController,
			"currencyTxt", creditsCurrency,
			"itemTextOne", Build.Text(moneyPanel.gameObject, "CreditsPriceOne", ""),
			"itemTextTwo", Build.Text(moneyPanel.gameObject, "CreditsPriceTwo", ""),
			"itemTextThree", Build.Text(moneyPanel.gameObject, "CreditsPriceThree", ""),
			"itemTextFour", Build.Text(moneyPanel.gameObject, "CreditsPriceFour", ""),
			"itemTextFive", Build.Text(moneyPanel.gameObject, "CreditsPriceFive", ""));

		// Missions: one handler for each active mission slot.
		for (int i = 0; i < 3; i++)
		{
			MissionSlot(missionsPanel.gameObject, i);
		}

		// The panel manager's own scripts: the first panel by where the player comes from, and the back key.
		Build.Add<InitialMenuPanelController>(panels,
			"landingPanel", landingPanel,
			"mainPanel", menuPanel,
			"shopPanel", shopPanel,
			"creditsPanel", moneyPanel);
		Build.Add<AndroidMenuBack>(panels);

		// The landing pieces outside the panel manager, and the loading screen.
		GameObject landingParts = Build.Obj("LandingParts", root);
		UIPanel tyreTop = Build.Panel(landingParts, "Landing_TyreTop");
		UIPanel tyreBottom = Build.Panel(landingParts, "Landing_TyreBottom");
		UIPanel leftLogo = Build.Panel(landingParts, "Landing_LeftLogo");
		UIPanel rightLogo = Build.Panel(landingParts, "Landing_RightLogo");
		UIPanel startPanel = Build.Panel(landingParts, "Landing_Start");
		Build.Text(startPanel.gameObject, "StartText", "START");
		// Brought in by MenuNav (the logos and START at once, the tyres 1.5 s later), so saved hidden.
		tyreTop.gameObject.SetActive(false);
		tyreBottom.gameObject.SetActive(false);
		leftLogo.gameObject.SetActive(false);
		rightLogo.gameObject.SetActive(false);
		startPanel.gameObject.SetActive(false);
		List<PackedSprite> loadSprites = new List<PackedSprite>();
		loadSprites.Add(Build.Sprite(startPanel.gameObject, "LoadSprite_Bar"));
		loadSprites.Add(Build.Sprite(startPanel.gameObject, "LoadSprite_Text"));

		UIPanel loadingPanel = Build.Panel(root, "Loading");
		GameObject loadingBar = Build.Obj("LoadingBar", loadingPanel.gameObject);
		Build.Add<PackedSprite>(loadingBar);
		Build.Add<AnimatedLoadingBar>(loadingBar);
		Build.Text(loadingPanel.gameObject, "LoadingText", "LOADING...");
		loadingPanel.gameObject.SetActive(false);

		// The drop-down notice that slides in over the shop.
		GameObject dropDown = Build.Obj("DropDown", root);
		dropDown.transform.localPosition = new Vector3(0, 400, 0);
		Build.Add<DropDownController>(dropDown, "txt_Message", Build.Text(dropDown, "Message", ""));

		// The controllers.
		GameObject controller = Build.Obj("MenuController", root);
		Build.Add<UIController_Menu>(controller,
			"uiCamera", uiCamera,
			"uiManager", uiManager,
			"go_soundOn", soundOn,
			"go_soundOff", soundOff,
			"go_unlockAllButton", unlockAllButton,
			"shopCurrencyText", shopCurrency,
			"creditsCurrencyText", creditsCurrency,
			"tabHighlight", tabHighlightSprite,
			"go_moreGamesSmall", moreGamesSmall);
		Build.Add<MenuNav>(controller,
			"pm", pm,
			"menuPanel", menuPanel,
			"optionsPanel", optionsPanel,
			"shopPanel", shopPanel,
			"loadingPanel", loadingPanel,
			"moneyPanel", moneyPanel,
			"missionsPanel", missionsPanel,
			"unlockPanel", unlockPanel,
			"landing_tyreTopPanel", tyreTop,
			"landing_tyreBottomPanel", tyreBottom,
			"landing_leftLogoPanel", leftLogo,
			"landing_rightLogoPanel", rightLogo,
			"landing_startPanel", startPanel,
			"go_dropDown", dropDown,
			"backgroundSprite", backgroundSprite,
			"Landing_LoadSprites", loadSprites);
		Build.Add<Controller_Menu>(controller,
			"forward", forward,
			"backward", backward,
			"intro", intro,
			"mainTheme", mainTheme,
			"acceleration", acceleration,
			"purchaseSuccess", purchaseSuccess,
			"purchaseFail", purchaseFail);

		// What the buttons invoke: EZ GUI buttons call these scripts by method name.
		GameObject menuScript = Build.Obj("UIScript_Menu", root);
		Build.Add<UIScript_Menu>(menuScript);
		GameObject iapScript = Build.Obj("UIScript_IAP", root);
		Build.Add<UIScript_IAP>(iapScript);

		// Touches on the menu (NPButtons) go through the UI camera.
		GameObject touch = Build.Obj("TouchHandler", root);
		Build.Add<TouchHandler>(touch, "currentScene", TouchHandler.Scene.Menu, "uiManager", uiManager);

		return root;
	}

	// One card per vehicle, in the order of ShopItemHandler.Vehicles.
	static List<GameObject> VehicleCards()
	{
		List<GameObject> cards = new List<GameObject>();
		for (int i = 0; i < (int)ShopItemHandler.Vehicles.MAX; i++)
		{
			ShopItemHandler.Vehicles v = (ShopItemHandler.Vehicles)i;
			cards.Add(Card("Shop_" + v, v, ShopItemHandler.Levels.MAX));
		}
		return cards;
	}

	// One card per scene (RandomLevel first), then the "unlock all scenes" card, which must stay last.
	static List<GameObject> CityCards()
	{
		List<GameObject> cards = new List<GameObject>();
		for (int i = 0; i < (int)ShopItemHandler.Levels.MAX; i++)
		{
			ShopItemHandler.Levels l = (ShopItemHandler.Levels)i;
			cards.Add(Card("Shop_" + l, ShopItemHandler.Vehicles.MAX, l));
		}
		cards.Add(Host.Asset(delegate
		{
			GameObject card = Build.Obj("Shop_UnlockAllLevels", null);
			Build.Add<UIScript_IAP>(card);
			Build.Text(card, "Title", "UNLOCK ALL SCENES");
			return card;
		}));
		return cards;
	}

	// The tap-bomb packs: UIScript_IAP.TapsplosionOne/Two/Three.
	static List<GameObject> BombCards()
	{
		List<GameObject> cards = new List<GameObject>();
		cards.Add(BombCard("Bomb_500", "500 TAP BOMBS", EnableHelper.Type.Bomb_Offer_500));
		cards.Add(BombCard("Bomb_2500", "2,500 TAP BOMBS", EnableHelper.Type.Bomb_Offer_2500));
		cards.Add(BombCard("Bomb_Unlimited", "UNLIMITED TAP BOMBS", null));
		return cards;
	}

	// offer: the badge that marks the discounted pack while a bomb offer is due (none for unlimited).
	static GameObject BombCard(string name, string title, EnableHelper.Type? offer)
	{
		return Host.Asset(delegate
		{
			GameObject card = Build.Obj(name, null);
			Build.Add<UIScript_IAP>(card);
			Build.Text(card, "Title", title);
			if (offer.HasValue)
			{
				GameObject badge = Build.Obj("OfferBadge", card);
				Build.Add<PackedSprite>(badge);
				Build.Add<EnableHelper>(badge, "type", offer.Value);
			}
			return card;
		});
	}

	// A shop card (a prefab the scroll list clones): UIScript_ShopItem with its locked and unlocked faces.
	static GameObject Card(string name, ShopItemHandler.Vehicles vehicle, ShopItemHandler.Levels level)
	{
		return Host.Asset(delegate
		{
			GameObject card = Build.Obj(name, null);
			UIScript_ShopItem item = Build.Add<UIScript_ShopItem>(card);
			Build.Sprite(card, "Polaroid");

			GameObject locked = Build.Obj("Locked", card);
			SpriteText price = Build.Text(locked, "Price", "");
			SpriteText iap = Build.Text(locked, "IAP", "");
			SpriteText social = Build.Text(locked, "Social", SocialLabel(vehicle));

			GameObject unlocked = Build.Obj("Unlocked", card);
			GameObject selection = Build.Obj("Selection", unlocked);
			PackedSprite selectionSprite = Build.Add<PackedSprite>(selection);
			SpriteText selectionText = Build.Text(unlocked, "SelectionText", "AVAILABLE");

			Build.SetAll(item,
				"lockedParent", locked,
				"unlockedParent", unlocked,
				"VehicleType", vehicle,
				"LevelType", level,
				"priceText", price,
				"iapText", iap,
				"selectionText", selectionText,
				"socialText", social,
				"selectionSprite", selectionSprite);

			// Added after the card's script, so the faces read its state when they are enabled.
			Build.Add<EnableHelper>(locked, "type", EnableHelper.Type.Locked_Shop_Parent);
			Build.Add<EnableHelper>(unlocked, "type", EnableHelper.Type.Unlocked_Shop_Parent);
			return card;
		});
	}

	// A mission slot of the missions panel: name, description, progress, reward, icon and the done mark.
	static void MissionSlot(GameObject panel, int index)
	{
		GameObject slot = Build.Obj("Mission_" + (index + 1), panel);
		GameObject complete = Build.Obj("Complete", slot);
		Build.Add<MissionHandler>(slot,
			"missionIndex", index,
			"txt_name", Build.Text(slot, "Name", ""),
			"txt_description", Build.Text(slot, "Description", ""),
			"txt_progress", Build.Text(slot, "Progress", ""),
			"txt_credits", Build.Text(slot, "Credits", ""),
			"ps_icon", Build.Sprite(slot, "Icon"),
			"go_complete", complete,
			"AS_complete", Build.Audio(slot, "CompleteSound"));
	}

	static string SocialLabel(ShopItemHandler.Vehicles vehicle)
	{
		if (vehicle == ShopItemHandler.Vehicles.Bus)
		{
			return "LIKE US TO UNLOCK";
		}
		if (vehicle == ShopItemHandler.Vehicles.ThreeWheeler)
		{
			return "FOLLOW US TO UNLOCK";
		}
		return "";
	}

	//
	// UI/Popup: one layout PopupManager fills per popup type.
	//
	static GameObject PopupPrefab()
	{
		GameObject root = Build.Obj("LorezPopup", null);
		Build.Add<UIPanel>(root);

		GameObject popup = Build.Obj("Popup", root);
		PackedSprite fading = Build.Sprite(popup, "FadingBackground");
		PackedSprite mainBackground = Build.Sprite(popup, "MainBackground");

		// The standard layout holds the title and the two text buttons: the offers hide it, and CreatePopup
		// showing it again brings back a button an earlier type hid.
		GameObject standard = Build.Obj("Standard", popup);
		SpriteText title = Build.Text(standard, "Title", "");
		GameObject imageFrame = Build.Obj("MainImageFrame", standard);
		PackedSprite mainImage = Build.Sprite(imageFrame, "MainImage");
		SpriteText mainImageText = Build.Text(imageFrame, "MainImageText", "");
		SpriteText fullDescription = Build.Text(standard, "FullDescription", "");
		SpriteText quaterDescription = Build.Text(standard, "QuaterDescription", "");
		SpriteText halfDescription = Build.Text(standard, "HalfDescription", "");
		PackedSprite icon = Build.Sprite(standard, "Icon");

		GameObject hiscore = Build.Obj("Hiscore", popup);
		SpriteText hiDescription = Build.Text(hiscore, "HiDescription", "");
		SpriteText hiScore = Build.Text(hiscore, "HiScore", "");
		Build.Obj("FacebookButton", hiscore);
		Build.Obj("TwitterButton", hiscore);

		GameObject offers = Build.Obj("Offers", popup);
		PackedSprite shopImageOne = Build.Sprite(offers, "ShopImageOne");
		PackedSprite shopImageTwo = Build.Sprite(offers, "ShopImageTwo");
		PackedSprite shopImageThree = Build.Sprite(offers, "ShopImageThree");
		GameObject missionTextParent = Build.Obj("MissionText", offers);
		SpriteText missionText = Build.Text(missionTextParent, "Text", "");
		GameObject hiscoreTextParent = Build.Obj("HiscoreText", offers);
		SpriteText hiscoreText = Build.Text(hiscoreTextParent, "Text", "");
		GameObject randomTextParent = Build.Obj("RandomText", offers);
		SpriteText randomText = Build.Text(randomTextParent, "Text", "");
		SpriteText wasText = Build.Text(offers, "Was", "");
		SpriteText nowText = Build.Text(offers, "Now", "");
		PackedSprite wasStrike = Build.Sprite(offers, "WasStrike");
		GameObject offersLeft = Build.Obj("OffersLeftButton", offers);
		SpriteText offersLeftText = Build.Text(offersLeft, "Text", "");
		GameObject offersRight = Build.Obj("OffersRightButton", offers);
		SpriteText offersRightText = Build.Text(offersRight, "Text", "");

		// "Not enough credits": the credit packs, bought through UIScript_IAP.CreditsOne..Five.
		GameObject currency = Build.Obj("Currency", popup);
		Build.Add<UIScript_IAP>(currency);
		SpriteText moneyOne = Build.Text(currency, "CreditsPriceOne", "");
		SpriteText moneyTwo = Build.Text(currency, "CreditsPriceTwo", "");
		SpriteText moneyThree = Build.Text(currency, "CreditsPriceThree", "");
		SpriteText moneyFour = Build.Text(currency, "CreditsPriceFour", "");
		SpriteText moneyFive = Build.Text(currency, "CreditsPriceFive", "");

		GameObject leftButton = Build.Obj("LeftButton", standard);
		SpriteText leftText = Build.Text(leftButton, "Text", "");
		SpriteText leftHelvetica = Build.Text(leftButton, "Helvetica", "");
		GameObject rightButton = Build.Obj("RightButton", standard);
		SpriteText rightText = Build.Text(rightButton, "Text", "");
		SpriteText rightHelvetica = Build.Text(rightButton, "Helvetica", "");
		GameObject exitButton = Build.Obj("ExitButton", popup);

		AudioSource forward = Build.Audio(popup, "Forward");
		AudioSource backward = Build.Audio(popup, "Backward");

		Build.Add<PopupController>(popup,
			"standardParent", standard,
			"hiscoreParent", hiscore,
			"offersParent", offers,
			"currencyParent", currency,
			"leftButton", leftButton,
			"rightButton", rightButton,
			"exitButton", exitButton,
			"title", title,
			"fullDescription", fullDescription,
			"quaterDescription", quaterDescription,
			"halfDescription", halfDescription,
			"leftButtonText", leftText,
			"rightButtonText", rightText,
			"leftButtonHelveticaText", leftHelvetica,
			"rightButtonHelveticaText", rightHelvetica,
			"mainImageText", mainImageText,
			"hiDescriptionText", hiDescription,
			"hiScoreText", hiScore,
			"fadingBackground", fading,
			"mainBackground", mainBackground,
			"mainImage", mainImage,
			"shopImageOne", shopImageOne,
			"shopImageTwo", shopImageTwo,
			"shopImageThree", shopImageThree,
			"iconImage", icon,
			"AS_Forward", forward,
			"AS_Backward", backward,
			"txt_moneyOne", moneyOne,
			"txt_moneyTwo", moneyTwo,
			"txt_moneyThree", moneyThree,
			"txt_moneyFour", moneyFour,
			"txt_moneyFive", moneyFive,
			"offers_missionTextParent", missionTextParent,
			"offers_hiscoreTextParent", hiscoreTextParent,
			"offers_randomTextParent", randomTextParent,
			"offers_missionText", missionText,
			"offers_hiscoreText", hiscoreText,
			"offers_randomText", randomText,
			"offers_wasText", wasText,
			"offers_nowText", nowText,
			"offers_leftButtonText", offersLeftText,
			"offers_rightButtonText", offersRightText,
			"ps_offersWasStrike", wasStrike);
		return root;
	}

	static void Helper(Component target, EnableHelper.Type type)
	{
		Build.Add<EnableHelper>(target.gameObject, "type", type);
	}

	static void Helper(GameObject target, EnableHelper.Type type)
	{
		Build.Add<EnableHelper>(target, "type", type);
	}

	// A camera that maps one world unit to one screen pixel (half of the screen's height is size).
	public static void Orthographic(Camera camera, float size)
	{
		camera.orthographic = true;
		camera.orthographicSize = size;
	}

	// An animation's default clip (blank placeholder).
	public static void Clip(Animation animation, string name)
	{
		AnimationClip clip = new AnimationClip(8f);
		clip.name = name;
		animation.clip = clip;
	}
}
