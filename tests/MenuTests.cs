using UnityEngine;
using Xunit;

public class MenuTests
{
	// What the menu's panel manager shows: the panel and its texts.
	static string Shows()
	{
		return Commands.View.Take().Panels["PanelManager"];
	}

	static string Popup()
	{
		return Commands.View.Take().Popup ?? "none";
	}

	static void Press(string method)
	{
		World.Do("press UIScript_Menu " + method);
		World.Do("wait 1");
	}

	static void StartMenu()
	{
		World.Do("press UIScript_Menu StartMenu");
		World.Do("wait 3");
	}

	// Plays from the menu until the round ends (a jam, if nobody taps), closing the first game's tutorials and the
	// one the end brings.
	static void PlayToTheEnd(bool firstGame)
	{
		Press("PlayGame");
		if (firstGame)
		{
			World.Do("press RightButton RightButtonLogic");
			World.Do("press RightButton RightButtonLogic");
		}
		World.Do("wait 60");
		Assert.True(GameManager.Instance.GameOver);
		if (Popup().StartsWith("Tutorial_"))
		{
			World.Do("press RightButton RightButtonLogic");
			World.Do("wait 1");
		}
	}

	static void GameOverPanel()
	{
		World.Do("press ContinueButton BringInGameOver");
		World.Do("wait 1");
		if (Popup().StartsWith("HiScore"))
		{
			World.Do("press ExitButton ExitButtonLogic");
		}
		World.Do("wait 5");
		Assert.StartsWith("GameOver", Commands.View.Take().Panels["GameNav"]);
	}

	[Fact]
	public void FirstStartSeedsPrefsAndStartMenuBringsInTheMenu()
	{
		if (World.Isolate(this, scene: "Loading")) return;
		Assert.StartsWith("Menu_", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("RealFirstTime"));
		Assert.Equal(5, PlayerPrefs.GetInt("Version"));
		Assert.Equal(3, PlayerPrefs.GetInt("showCanAffordCount"));
		Assert.Equal(20, PlayerPrefs.GetInt("showIAPCount"));
		string label = PlayerPrefs.GetString("AB_MoreGames");
		Assert.Contains(label, new[] { "MORE GAMES", "MORE FUN" });
		Assert.Contains(PowerupManager.Instance.GetUses(), new[] { 100, 250 });
		Assert.Equal(PowerupManager.Instance.GetUses(), PlayerPrefs.GetInt("Powerup_Uses_AfterTouch"));
		for (int i = 0; i < 3; i++)
		{
			Assert.Equal(i, PlayerPrefs.GetInt("ActiveMissionIndex" + (i + 1)));
		}
		Assert.Equal("Landing", World.Panel());
		Assert.Contains("Landing_Start", Commands.View.Take().Shown);
		StartMenu();
		Assert.Equal("Menu [MoreGamesSmall: " + label + "]", Shows());
		Assert.DoesNotContain("Landing_Start", Commands.View.Take().Shown);
		Assert.Contains(Host.Output, l => l.StartsWith("[MoPub] requestInterstitalAd"));
	}

	// The first-run seeding keeps what a saved store holds (a first start raises them from nothing).
	[Theory]
	[InlineData("Version", 4, 4)]
	[InlineData("showCanAffordCount", 2, 2)]
	[InlineData("showIAPCount", 2, 2)]
	public void SecondStartKeepsTheStoredCounters(string key, int stored, int expected)
	{
		if (World.Isolate(this, new object[] { key, stored, expected })) return;
		if (World.Starts == 1)
		{
			PlayerPrefs.SetInt(key, stored);
			World.Restart();
		}
		Assert.Equal(expected, PlayerPrefs.GetInt(key));
	}

	// Back from a game the landing is skipped: the first time to the vehicle shop and its tutorial, then to the
	// panel the game's button chose (the pause menu's MAIN MENU, the game over's GET CREDITS and UPGRADES).
	[Fact]
	public void BackFromAGameOpensOnTheChosenPanel()
	{
		if (World.Isolate(this)) return;
		StartMenu();
		Press("PlayGame");
		World.Do("press PauseButton Pause");
		World.Do("press MenuButton Menu");
		Assert.Equal("Shop", World.Panel());
		Assert.StartsWith("Shop_Tutorial", Popup());
		World.Do("press RightButton RightButtonLogic");
		Assert.Equal(1500, DallaVo.CurrencyManager.GetCurrency());
		Press("BringInMenuBackwards");

		Press("PlayGame");
		World.Do("press PauseButton Pause");
		World.Do("press MenuButton Menu");
		Assert.StartsWith("Menu_", Application.loadedLevelName);
		Assert.Equal("Menu", World.Panel());
		Assert.DoesNotContain("Landing_Start", Commands.View.Take().Shown);

		PlayToTheEnd(true);
		GameOverPanel();
		World.Do("press CreditsButton MenuCreditsShop");
		Assert.Equal("Money", World.Panel());

		Press("BringInShopFromCredits");
		Press("BringInMenuBackwards");
		PlayToTheEnd(false);
		GameOverPanel();
		World.Do("press ShopButton MenuVehicleShop");
		Assert.Equal("Shop", World.Panel());
	}

	[Fact]
	public void PanelButtonsNavigateAndTheBackKeyAsksToQuit()
	{
		if (World.Isolate(this)) return;
		StartMenu();
		string[,] walk = new string[,]
		{
			{ "BringInOptions", "Options" }, { "BringInMenuFromOptions", "Menu" },
			{ "BringInMissions", "Missions" }, { "BringInMenuFromMissions", "Menu" },
			{ "BringInShopFromMenu", "Shop" }, { "BringInCredits", "Money" }, { "BringInShopFromCredits", "Shop" },
			{ "DismissUnlock", "Shop" }, { "BringInUnlock", "Shop" }, { "BringInMenuBackwards", "Menu" }
		};
		for (int i = 0; i < walk.GetLength(0); i++)
		{
			Press(walk[i, 0]);
			Assert.Equal(walk[i, 1], World.Panel());
			if (walk[i, 0].EndsWith("Unlock"))
			{
				Assert.Equal(walk[i, 0] == "BringInUnlock", Commands.View.Take().Shown.Contains("Unlock"));
			}
		}
		World.Do("key escape");
		Assert.EndsWith(" / Are you sure you want to quit? [No] [Yes]", Commands.View.Take().Alert);
		World.Do("alert No");
		World.Do("wait 1");
		Assert.Null(Commands.View.Take().Alert);
		Press("BringInOptions");
		Assert.Equal("Options", World.Panel());
	}

	// AndroidMenuBack by panel: the landing ignores it; options and missions go to the menu; the shop first closes
	// its unlock-all panel, then goes to the menu; credits go back to the shop. None of them asks to quit.
	[Theory]
	[InlineData("", "Landing")]
	[InlineData("BringInOptions", "Menu")]
	[InlineData("BringInMissions", "Menu")]
	[InlineData("BringInShopFromMenu", "Shop")]
	[InlineData("BringInShopFromMenu DismissUnlock", "Menu")]
	[InlineData("BringInShopFromMenu BringInCredits", "Shop")]
	public void BackKeyGoesWhereThePanelSays(string presses, string expected)
	{
		if (World.Isolate(this, new object[] { presses, expected })) return;
		if (presses.Length > 0)
		{
			StartMenu();
			foreach (string method in presses.Split(' '))
			{
				Press(method);
			}
		}
		World.Do("key escape");
		World.Do("wait 1");
		Assert.Equal(expected, World.Panel());
		Assert.Null(Commands.View.Take().Alert);
		if (presses == "BringInShopFromMenu")
		{
			// The overlay the back key closed stays closed when the shop is brought in again.
			Assert.DoesNotContain("Unlock", Commands.View.Take().Shown);
			Press("BringInMenuBackwards");
			Press("BringInShopFromMenu");
			Assert.DoesNotContain("Unlock", Commands.View.Take().Shown);
			World.Do("key escape");
			World.Do("wait 1");
			Assert.Equal("Menu", World.Panel());
		}
	}

	[Fact]
	public void SoundSwitchesVolumePrefAndIconsAndARestartKeepsIt()
	{
		if (World.Isolate(this)) return;
		StartMenu();
		Press("BringInOptions");
		if (World.Starts == 1)
		{
			Assert.Equal(1f, AudioListener.volume);
			Assert.Equal("Options [SOUND ON]", Shows());
			Press("Sound");
			Assert.Equal(0f, AudioListener.volume);
			Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
			Assert.Equal("Options [SOUND OFF]", Shows());
			World.Restart();
		}
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal("Options [SOUND OFF]", Shows());
		Press("Sound");
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
		Assert.Equal("Options [SOUND ON]", Shows());
	}

	// One inverted "Sound" pref for the menu, the game's pause panel and the app's return from the background.
	[Fact]
	public void SoundChoiceHoldsInTheGameAndOverAppPause()
	{
		if (World.Isolate(this)) return;
		StartMenu();
		Press("BringInOptions");
		Press("Sound");
		World.Do("pause");
		World.Do("resume");
		Assert.Equal(0f, AudioListener.volume);

		Press("PlayGame");
		Assert.Equal(0f, AudioListener.volume);
		World.Do("press PauseButton Pause");
		Assert.True(UIController_Game.Instance.GO_SoundOff.active);
		Assert.False(UIController_Game.Instance.GO_SoundOn.active);
		World.Do("press SoundButton Sound");
		Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
		Assert.True(UIController_Game.Instance.GO_SoundOn.active);
		Assert.False(UIController_Game.Instance.GO_SoundOff.active);
		World.Do("press ResumeButton Resume");
		Assert.Equal(1f, AudioListener.volume);
		World.Do("pause");
		Assert.Equal(0f, AudioListener.volume);
		World.Do("resume");
		Assert.Equal(1f, AudioListener.volume);

		World.Do("press PauseButton Pause");
		World.Do("press MenuButton Menu");
		World.Do("press RightButton RightButtonLogic");
		Press("BringInMenuBackwards");
		Press("BringInOptions");
		Assert.Equal("Options [SOUND ON]", Shows());
		Assert.Equal(1f, AudioListener.volume);
	}

	[Fact]
	public void MissionsPanelShowsTheActiveMissions()
	{
		if (World.Isolate(this)) return;
		StartMenu();
		Press("BringInMissions");
		Assert.Equal("Missions"
			+ " [Name: Rush Hour] [Description: Let 15 vehicles cross the junction] [Progress: 0 / 15] [Credits: 250]"
			+ " [Name: Fender Bender] [Description: Crash 5 vehicles] [Progress: 0 / 5] [Credits: 250]"
			+ " [Name: Tap Happy] [Description: Set off 3 tap bombs in one game] [Progress: 0 / 3] [Credits: 250]", Shows());
	}

	// Three tap bombs after the round complete "Tap Happy": the game-over panel marks it; leaving pays its 250 credits
	// and brings in the next mission; a second start reads missions, credits and bombs back without new draws.
	[Fact]
	public void MissionCompletedInAGameIsPaidAndReplacedAndKeptOverARestart()
	{
		if (World.Isolate(this)) return;
		StartMenu();
		if (World.Starts == 1)
		{
			PlayToTheEnd(true);
			for (int i = 0; i < 3; i++)
			{
				World.Do("tap");
				World.Do("wait 1");
			}
			Assert.True(MissionSystem.GetMissionComplete(2));
			GameOverPanel();
			string gameOver = Commands.View.Take().Panels["GameNav"];
			Assert.Contains("[CompleteText: COMPLETE!] [Name: Tap Happy] [Description: Set off 3 tap bombs in one game] [Progress: COMPLETE]", gameOver);
			int credits = DallaVo.CurrencyManager.GetCurrency();
			World.Do("press MenuButton Menu");
			Assert.Equal(credits + 250, DallaVo.CurrencyManager.GetCurrency());
			Assert.Equal("Lights Out", MissionSystem.GetMissionName(2));
			World.Do("press RightButton RightButtonLogic");
			Press("BringInMenuBackwards");
			World.Restart();
		}
		Assert.DoesNotContain(Host.Output, l => l.Contains("logEvent AB_"));
		Assert.Equal(PlayerPrefs.GetInt("Powerup_Uses_AfterTouch"), PowerupManager.Instance.GetUses());
		Assert.Contains(PowerupManager.Instance.GetUses(), new[] { 97, 247 });
		Assert.Equal(PlayerPrefs.GetInt("CurrencyManager_Currency"), DallaVo.CurrencyManager.GetCurrency());
		Assert.True(DallaVo.CurrencyManager.GetCurrency() > 1750);
		Press("BringInMissions");
		Assert.Contains("[Name: Lights Out] [Description: Knock over 2 traffic lights] [Progress: 0 / 2] [Credits: 500]", Shows());
		Assert.DoesNotContain("Tap Happy", Shows());
	}
}
