// The game round: lights and scoring, crash, jam, tap bombs, game over, pause, tutorials.
using System.Collections.Generic;
using System.Reflection;
using DallaVo;
using UnityEngine;
using Xunit;

public class RoundTests
{
	/// <summary>
	/// Read fresh on each use, so after Retry reloads the scene it returns the new manager.
	/// </summary>
	static GameManager Game { get { return GameManager.Instance; } }

	static void Do(params string[] lines)
	{
		foreach (string line in lines)
		{
			World.Do(line);
		}
	}

	/// <summary>
	/// Reads a fresh view snapshot and gives an empty string when no popup is open, so StartsWith
	/// never meets null.
	/// </summary>
	static string Popup() { return Commands.View.Take().Popup ?? ""; }

	static bool Showing(string name) { return Commands.Shown(Commands.FindObject(name)); }

	static void Menu() { Do("press UIScript_Menu StartMenu", "wait 3"); }

	// Into a game of the selected scene; the first game's tutorial is closed with NEXT and START.
	static void Play()
	{
		Do("press UIScript_Menu PlayGame", "wait 1");
		// Tutorial_1 shows only in the first game. Its two RightButton presses are NEXT and then
		// START.
		if (Popup().StartsWith("Tutorial_1"))
		{
			Do("press RightButton RightButtonLogic", "press RightButton RightButtonLogic");
		}
	}

	static string Panel()
	{
		// Gives "-" when GameNav's panel manager has no current panel.
		UIPanelBase panel = Host.Find("GameNav").GetComponent<UIPanelManager>().CurrentPanel;
		return panel == null ? "-" : panel.name;
	}

	// The vehicles a player lane drives (or once drove, thrown off it), the foremost first.
	static List<VehicleController> Lane(int lane, bool driven = true)
	{
		List<VehicleController> list = new List<VehicleController>();
		foreach (GameObject go in Host.Objects)
		{
			VehicleController v = go.GetComponent<VehicleController>();
			// With driven false, this picks vehicles no longer under lane control, such as a
			// crashed pair.
			if (v != null && v.laneIndex == lane && v.isUnderLaneControl == driven)
			{
				list.Add(v);
			}
		}
		// Sorts in descending order of position, so positions 40, 75 and 10 come out as 75, 40,
		// 10.
		list.Sort((a, b) => b.position.CompareTo(a.position));
		return list;
	}

	/// <summary>
	/// ShouldStop on lane 0 means lane 0 is red, so lane 1 is green (1); otherwise lane 0 is green
	/// (0).
	/// </summary>
	static int Green { get { return Game.ShouldStop(Game.playerLanes[0]) ? 1 : 0; } }

	// Switches the lights while no vehicle of the green lane is near the junction.
	static void SafeTap()
	{
		// Polls in 0.1-second waits, with no upper bound, until no green-lane vehicle lies between
		// 60 and 90.
		while (Lane(Green).Exists(v => v.position > 60f && v.position < 90f))
		{
			World.Do("wait 0.1");
		}
		World.Do("tap");
	}

	/// <summary>
	/// Crash sets this just before the crashing tap, so a test can separate the crash pair's cash
	/// from earlier earnings.
	/// </summary>
	static int cashBeforeCrash;

	// Taps as a vehicle of the green lane enters the junction while the other lane waits at its light.
	static void Crash()
	{
		// Up to 900 iterations. The 0.03-second waits give about 27 seconds when no tap happens.
		for (int i = 0; i < 900 && !Game.GameOver; i++)
		{
			// A green-lane vehicle between 70.5 and 72.5 is just entering the junction. A stopped
			// vehicle in the other lane starts across it once the tap turns its light green.
			if (Lane(Green).Exists(v => v.position > 70.5f && v.position < 72.5f) && Lane(1 - Green).Exists(v => v.stoppedForLight))
			{
				cashBeforeCrash = Game.iCashEarned;
				Do("tap", "wait 0.5");
			}
			else
			{
				World.Do("wait 0.03");
			}
		}
		// The round must end as a crash, not as a jam.
		Assert.True(Game.GameOver);
		Assert.False(Game.TrafficJam);
	}

	// Never switching the lights: the red lane backs up to its spawn.
	static void Jam()
	{
		// At most 240 waits of 0.25 seconds, which is 60 seconds.
		for (int i = 0; i < 240 && !Game.GameOver; i++)
		{
			World.Do("wait 0.25");
		}
		Assert.True(Game.TrafficJam);
	}

	// After a crash: the first crash's tutorial closed (and gone), the continue button up.
	static void AfterCrash()
	{
		// After 2.5 seconds the first-crash or first-jam tutorial is up. RightButton plus a
		// 1.1-second wait closes it.
		World.Do("wait 2.5");
		if (Popup().StartsWith("Tutorial_"))
		{
			Do("press RightButton RightButtonLogic", "wait 1.1");
		}
		Assert.True(Showing("ContinueButton"));
	}

	// Continue, through the hi-score popup when there is one, to the game-over panel.
	static void GameOver()
	{
		Do("press ContinueButton BringInGameOver", "wait 0.1");
		// The hi-score popup appears only on a new best.
		if (Popup().StartsWith("HiScore"))
		{
			World.Do("press ExitButton ExitButtonLogic");
		}
		Assert.Equal("GameOver", Panel());
	}

	/// <summary>
	/// Names seen per lane, with "(Clone)" stripped. The field is static, so it accumulates over
	/// every Watch call.
	/// </summary>
	static HashSet<string>[] seen = { new HashSet<string>(), new HashSet<string>() };

	static void Watch(float seconds)
	{
		// Steps of 0.5 seconds: Watch(6.5f) makes 13 waits and Watch(4f) makes 8.
		for (float t = 0f; t < seconds; t += 0.5f)
		{
			World.Do("wait 0.5");
			for (int lane = 0; lane < 2; lane++)
			{
				Lane(lane).ForEach(v => seen[lane].Add(v.name.Replace("(Clone)", "")));
			}
		}
	}

	[Fact]
	public void LightsStopOneLaneAtATimeAndVehiclesThroughScoreAndEarnCash()
	{
		if (World.Isolate(this)) return;
		// The credits pay for the Micro bought in the shop, so that Micro can join the traffic.
		CurrencyManager.AddCurrency(5000);
		Menu();
		Do("press UIScript_Menu BringInShopFromMenu", "wait 1", "press UIScript_Menu BringInVehicle", "press Shop_Micro Click_Main");
		Play();
		Watch(6.5f);
		VehicleController waiting = Lane(1)[0];
		Assert.True(waiting.stoppedForLight && waiting.currentSpeed == 0f);
		// The waiting vehicle's front, its position plus the forward half length, is held short of
		// StopPoint minus the stopping distance, with 0.5 of tolerance.
		Assert.True(waiting.position + waiting.GetHalfLength(true) < GameScenes.StopPoint - Game.stoppingDistance + 0.5f);
		List<VehicleController> queue = Lane(1);
		for (int i = 1; i < queue.Count; i++)
		{
			// The gap from the rear of each vehicle to the front of the one behind it exceeds 3.
			Assert.True(queue[i - 1].position - queue[i - 1].GetHalfLength(false) - queue[i].position - queue[i].GetHalfLength(true) > 3f);
		}
		Assert.Contains(Lane(0), v => v.currentSpeed == 30f);
		Assert.True(Game.Score > 0 && Game.iCashEarned > 0 && MissionSystem.GetMissionProgress(0) > 0);
		Assert.Equal(Game.Score.ToString("N0"), UIController_Game.Instance.Txt_MainScore.Text);

		SafeTap();
		Assert.Equal(1, Green);
		Watch(8f);
		// The waiting vehicle has either been removed (it compares equal to null) or moved past
		// 80.
		Assert.True(waiting == null || waiting.position > 80f);
		Assert.Contains(Lane(0), v => v.stoppedForLight);
		// Up to 10 more switch-and-watch rounds, until a Micro has appeared in both lanes.
		for (int i = 0; i < 10 && !(seen[0].Contains("Micro") && seen[1].Contains("Micro")); i++)
		{
			SafeTap();
			Watch(4f);
		}
		for (int lane = 0; lane < 2; lane++)
		{
			// Every name seen must be one of the five vehicle types.
			Assert.Subset(new HashSet<string> { "Hatchback", "Estate", "Truck", "Coach", "Micro" }, seen[lane]);
			Assert.Contains("Micro", seen[lane]);
		}
	}

	[Fact]
	public void CrossingVehiclesCrashEndTheRoundPayTheirCashAndSteam()
	{
		if (World.Isolate(this)) return;
		Menu();
		Play();
		Crash();
		List<VehicleController> pair = Lane(0, false);
		pair.AddRange(Lane(1, false));
		Assert.Equal(2, pair.Count);
		// The earned cash rose by exactly the two crashed vehicles' PlayValues after the crashing
		// tap.
		Assert.Equal(cashBeforeCrash + pair[0].PlayValue + pair[1].PlayValue, Game.iCashEarned);
		Assert.Equal(2f, MissionSystem.GetMissionProgress(1));
		// The damage score is the truncated sum of the pair's damage.
		Assert.Equal((int)(pair[0].damage + pair[1].damage), Game.DamageScore);
		Assert.False(UIController_Game.Instance.Btn_TrafficLights.gameObject.active);
		World.Do("wait 0.5");
		foreach (VehicleController v in pair)
		{
			// Each vehicle's steam is expected 2.5 units along its up axis and half a length
			// forward, to within 0.01.
			Vector3 over = v.transform.position + v.transform.up * 2.5f + v.transform.forward * v.GetHalfLength(true);
			Assert.Contains(Host.Objects, go => go.name == "Steam(Clone)" && Vector3.Distance(go.transform.position, over) < 0.01f);
		}
	}

	[Fact]
	public void ABlockedSpawnEndsTheRoundAsAJam()
	{
		if (World.Isolate(this)) return;
		Menu();
		Play();
		Jam();
		// The rearmost lane-1 vehicle sits below 10, backed up to its spawn. JamFinished follows
		// about 1.1 seconds later.
		Assert.True(Lane(1)[Lane(1).Count - 1].position < 10f);
		Assert.False(Game.JamFinished);
		World.Do("wait 1.1");
		Assert.True(Game.JamFinished);
		AfterCrash();
		GameOver();
	}

	[Fact]
	public void ATapAfterTheRoundSetsOffABombThatThrowsTheVehiclesNearIt()
	{
		if (World.Isolate(this)) return;
		Menu();
		Play();
		Crash();
		// On a crashed vehicle, where the player sees it.
		VehicleController target = Lane(0, false)[0];
		Vector3 at = CameraManager.Instance.Controller.currentCamera.WorldToScreenPoint(target.transform.position);
		// Keeps the tap inside a 960 by 640 view, so that it lands on the wreck.
		Assert.True(at.x > 0 && at.x < 960 && at.y > 0 && at.y < 640);
		Vector3 velocity = target.rigidbody.velocity;
		int uses = PowerupManager.Instance.GetUses();
		World.Do("tap " + at.x + " " + at.y);
		World.Do("wait 0.1");
		// One bomb is spent, the wreck's velocity changes by more than 1, and slot 2's mission
		// counts 1.
		Assert.Equal(uses - 1, PowerupManager.Instance.GetUses());
		Assert.True((target.rigidbody.velocity - velocity).magnitude > 1f);
		Assert.False(target.isUnderLaneControl);
		Assert.Equal(1f, MissionSystem.GetMissionProgress(2));
	}

	[Fact]
	public void ContinueBringsInTheGameOverPanelPaysTheCashAndKeepsTheBest()
	{
		if (World.Isolate(this)) return;
		Menu();
		Play();
		Crash();
		AfterCrash();
		// The bombs set off here can add damage, so cash and damage are read only after them.
		Do("tap", "tap", "tap");
		int cash = Game.iCashEarned;
		int damage = Game.DamageScore;
		World.Do("press ContinueButton BringInGameOver");
		Assert.Equal(cash, CurrencyManager.GetCurrency());
		Assert.Equal(damage, PlayerPrefs.GetInt("BestDamage"));
		Assert.StartsWith("HiScore", Popup());
		// The popup shows the damage in N0 format after "@".
		Assert.Contains("@" + damage.ToString("N0"), Popup());
		World.Do("press ExitButton ExitButtonLogic");
		Assert.Equal("GameOver", Panel());
		// The balance comes in only after the stamps.
		Assert.DoesNotContain("CreditsPanel", Commands.View.Take().Shown);
		Assert.Equal(Game.Score.ToString("N0"), GameUI.StampScore.Text);
		Assert.Equal(damage.ToString("N0"), GameUI.StampDamage.Text);
		Assert.Equal(cash.ToString("N0"), GameUI.StampCash.Text);
		// Build.Get reads the handler's go_complete object. It turns on only after a 3-second
		// wait.
		GameObject tapHappy = (GameObject)Build.Get(Host.Find("Mission_3").GetComponent<MissionHandler>(), "go_complete");
		Assert.False(tapHappy.active);
		World.Do("wait 3");
		Assert.True(tapHappy.active);
		Assert.Contains("CreditsPanel", Commands.View.Take().Shown);
		Assert.Equal(1f, GameUI.StampCash.transform.localScale.x);
	}

	[Fact]
	public void PauseStopsTimeAndSoundResumeRestoresThemRetryReloadsAndMenuLeaves()
	{
		if (World.Isolate(this)) return;
		Menu();
		Play();
		Do("wait 2", "press PauseButton Pause");
		Assert.Equal("Pause", Panel());
		// Pause zeroes both time scale and volume, so the front vehicle holds its position over
		// the 2-second wait.
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0f, AudioListener.volume);
		float at = Lane(0)[0].position;
		World.Do("wait 2");
		Assert.Equal(at, Lane(0)[0].position);
		World.Do("press SoundButton Sound");
		// A Sound value of 1 means off, with SoundOff shown. Pressing again sets it back to 0.
		Assert.True(PlayerPrefs.GetInt("Sound") == 1 && Showing("SoundOff") && !Showing("SoundOn"));
		World.Do("press SoundButton Sound");
		Assert.True(PlayerPrefs.GetInt("Sound") == 0 && !Showing("SoundOff") && Showing("SoundOn"));
		World.Do("press ResumeButton Resume");
		Assert.True(Time.timeScale == 1f && AudioListener.volume == 1f);
		Assert.True(Lane(0)[0].position > at);

		GameManager first = Game;
		Do("press PauseButton Pause", "press RetryButton Retry", "wait 1");
		Assert.Equal("Game_Traditional", Application.loadedLevelName);
		// The old manager compares equal to null after the reload, and the new round starts at
		// score 0.
		Assert.True(first == null && Game.Score == 0 && Time.timeScale == 1f);
		Do("press PauseButton Pause", "press MenuButton Menu", "wait 2");
		Assert.StartsWith("Menu_", Application.loadedLevelName);
		Assert.Equal("Shop", World.Panel());
	}

	[Fact]
	public void TutorialsOpenOnTheFirstGameCrashAndJamAndCloseForGood()
	{
		if (World.Isolate(this)) return;
		Menu();
		Do("press UIScript_Menu PlayGame", "wait 2");
		Assert.StartsWith("Tutorial_1", Popup());
		// No traffic runs while the first tutorial is open.
		Assert.Empty(Lane(0));
		World.Do("press RightButton RightButtonLogic");
		Assert.StartsWith("Tutorial_2", Popup());
		World.Do("press RightButton RightButtonLogic");
		Assert.Equal("", Popup());
		Assert.True(Showing("Tip"));
		Assert.Equal(1, PlayerPrefs.GetInt("FirstTime"));
		Crash();
		Assert.False(Showing("Tip"));
		World.Do("wait 2.5");
		Assert.StartsWith("Tutorial_Crash", Popup());
		AfterCrash();
		Assert.Equal(1, PlayerPrefs.GetInt("FirstCrash"));
		GameOver();
		Do("press RetryButton Retry", "wait 1");
		// FirstTime is already set, so the retried game opens with no tutorial.
		Assert.Equal("", Popup());
		Jam();
		World.Do("wait 2.5");
		Assert.StartsWith("Tutorial_Jam", Popup());
		AfterCrash();
		Assert.Equal(1, PlayerPrefs.GetInt("FirstJam"));
		GameOver();
		Do("press RetryButton Retry", "wait 1");
		Crash();
		World.Do("wait 2.5");
		// FirstCrash is set, so the third round's crash opens no tutorial.
		Assert.Equal("", Popup());
		Assert.True(Showing("ContinueButton"));
	}

	[Fact]
	public void Scoring_AVehicleThroughScoresByItsWaitDoubleIfNoneAndEarnsItsCash()
	{
		if (World.Isolate(this)) return;
		Menu();
		Play();
		HashSet<VehicleController> through = new HashSet<VehicleController>();
		bool doubled = false, waited = false;
		// Up to 1799 waits of 0.03 seconds, with a switch every 120.
		for (int f = 1; f < 1800 && !(doubled && waited); f++)
		{
			if (f % 120 == 0) SafeTap();
			int score = Game.Score, cash = Game.iCashEarned;
			World.Do("wait 0.03");
			for (int lane = 0; lane < 2; lane++)
			{
				// through.Add is true only the first time, so each vehicle that made it through is
				// checked once.
				foreach (VehicleController v in Lane(lane).FindAll(v => v.survived && through.Add(v)))
				{
					// left is the share of maxWaitTime not spent waiting. With a limit of 10 and a
					// wait of 4, left is 0.6, and maxPoints 100 with minPoints 20 gives max(60,
					// 20) = 60. A wait of 0 gives left 1 and doubles the result to 200.
					float left = 1f - Mathf.Min(Game.maxWaitTime, v.waited) / Game.maxWaitTime;
					int points = (int)(Mathf.Max(left * v.maxPoints, v.minPoints) * (left == 1f ? 2f : 1f));
					Assert.Equal(score + points, Game.Score);
					Assert.Equal(cash + v.PlayValue, Game.iCashEarned);
					Assert.Equal((left == 1f ? "2X +" : "+") + points.ToString("N0"), UIController_Game.Instance.LaneScores[lane].GetComponentInChildren<SpriteText>().Text);
					doubled |= left == 1f;
					waited |= left < 1f;
				}
			}
		}
		Assert.True(doubled && waited);
		// Slot 0's mission counts each vehicle that made it through.
		Assert.Equal(through.Count, (int)MissionSystem.GetMissionProgress(0));
	}

	[Fact]
	public void Taps_SwitchTheLightsOnlyInPlayThenSetOffBombsOnlyBeforeTheGameOverScreen()
	{
		if (World.Isolate(this)) return;
		Menu();
		Do("press UIScript_Menu PlayGame", "tap");
		// Neither a tap during the tutorial nor a tap while paused switches the lights.
		Assert.Equal(0, Green);
		Do("press RightButton RightButtonLogic", "press RightButton RightButtonLogic", "wait 1.1");
		Do("press PauseButton Pause", "tap");
		Assert.Equal(0, Green);
		Do("press ResumeButton Resume", "tap");
		Assert.Equal(1, Green);
		// A touch whose end never comes in (its frame's input lost), then the same finger again: each switches.
		Host.Touch(new Vector2(Screen.width / 2, Screen.height / 2));
		Host.Frame();
		((System.Collections.IList)typeof(Input).GetField("s_Queue", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
		Assert.Equal(0, Green);
		Do("tap");
		Assert.Equal(1, Green);
		Crash();
		int green = Green;
		World.Do("tap");
		// Taps after the crash leave the lights as they were.
		Assert.Equal(green, Green);
		AfterCrash();
		int uses = PowerupManager.Instance.GetUses();
		// Taps after the continue, and after the hi-score popup closes, spend no bombs.
		Do("press ContinueButton BringInGameOver", "tap", "press ExitButton ExitButtonLogic", "tap");
		Assert.Equal(uses, PowerupManager.Instance.GetUses());
	}

	[Fact]
	public void GameOver_WaitsForAnOpenTutorialAndGoesStraightToThePanelWithoutANewBest()
	{
		if (World.Isolate(this)) return;
		Menu();
		Play();
		// Six switches 3 seconds apart build a score higher than the later round reaches.
		for (int i = 0; i < 6; i++)
		{
			SafeTap();
			World.Do("wait 3");
		}
		Crash();
		Do("wait 2.5", "press ContinueButton BringInGameOver");
		Assert.StartsWith("Tutorial_Crash", Popup());
		Do("press RightButton RightButtonLogic", "wait 1.2");
		// The hi-score popup waits until the crash tutorial has closed.
		Assert.StartsWith("HiScore", Popup());
		Assert.Contains("AWESOME SCORE!", Popup());
		int best = Game.Score;
		Assert.Equal(best, PlayerPrefs.GetInt("BestScore"));
		Do("press ExitButton ExitButtonLogic", "press RetryButton Retry", "wait 1");
		// A damage record no plain crash reaches: traffic running into the wreck adds a varying damage.
		PlayerPrefs.SetInt("BestDamage", 1000);
		Crash();
		Assert.True(Game.Score < best);
		AfterCrash();
		World.Do("press ContinueButton BringInGameOver");
		// With no new best, continue goes straight to the panel and leaves BestScore unchanged.
		Assert.Equal("", Popup());
		Assert.Equal("GameOver", Panel());
		Assert.Equal(best, PlayerPrefs.GetInt("BestScore"));
	}

	[Fact]
	public void Bombs_RunOutWithAThreeSecondMessageCountTheOfferAndNeverRunOutWhenUnlimited()
	{
		if (World.Isolate(this)) return;
		Menu();
		Play();
		Crash();
		AfterCrash();
		// Spends every bomb before the tap that runs out.
		while (PowerupManager.Instance.GetUses() > 0)
		{
			World.Do("tap");
		}
		System.Func<bool> outOfBombs = () => Commands.View.Take().Messages.Contains("OUT OF TAP EXPLOSIONS!");
		World.Do("tap");
		Assert.True(outOfBombs());
		World.Do("wait 2.5");
		// The message is still up at 2.5 seconds and gone by 3.5 seconds.
		Assert.True(outOfBombs());
		World.Do("wait 1");
		Assert.False(outOfBombs());
		GameOver();
		Assert.Equal(1, PlayerPrefs.GetInt("GamesSinceBombOffer"));

		// Unlimited bombs bought: a tap sets one off with none left.
		typeof(PurchaseManager).GetMethod("purchaseSuccessfulGoogle", BindingFlags.Instance | BindingFlags.NonPublic)
			.Invoke(PurchaseManager.Instance, new object[] { PurchaseManager.Instance.PITapsplosions3 });
		Do("alert OK", "press RetryButton Retry", "wait 1");
		Crash();
		int bombs = Host.Objects.FindAll(go => go.name == "Hit point").Count;
		World.Do("tap");
		// The tap adds one "Hit point" object even with zero uses left.
		Assert.Equal(bombs + 1, Host.Objects.FindAll(go => go.name == "Hit point").Count);
		Assert.Equal(0, PowerupManager.Instance.GetUses());
	}

	[Theory]
	[InlineData("MenuButton Menu", "Menu")]
	[InlineData("ShopButton MenuVehicleShop", "Shop")]
	[InlineData("CreditsButton MenuCreditsShop", "Money")]
	[InlineData("GameOver MenuBombShop", "Shop")]
	public void GameOverButtons_LoadAMenuSceneOnTheChosenPanelAfterTheFirstGame(string press, string panel)
	{
		if (World.Isolate(this, new object[] { press, panel })) return;
		Menu();
		Play();
		// The first start restarts, so the round played after it is not the first game.
		if (World.Starts == 1)
		{
			World.Restart();
		}
		Crash();
		AfterCrash();
		GameOver();
		// The bomb offer's button shows only when the offer is due: its panel's method is pressed.
		World.Do("press " + press);
		World.Do("wait 2");
		Assert.StartsWith("Menu_", Application.loadedLevelName);
		Assert.Equal(panel, World.Panel());
		// The bomb shop type is set only for the bomb-offer press.
		Assert.Equal(press.Contains("Bomb"), ShopListController.Instance.Type == ShopListController.ShopType.Bomb);
	}
}
