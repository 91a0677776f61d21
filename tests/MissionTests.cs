/*
 * Checks mission progress, completion, payouts and slot advancement, partly by playing through the
 * scripted command interface and partly by calling the mission classes directly. The helpers chain
 * into one round: Play enters a game, RoundEnd waits for the crash continue button, ToGameOver
 * presses it, and GameOverPanel gets past the hi-score popup to the retry button. Tests call them
 * in that order. SetSlots writes the three active mission indices into static fields through
 * reflection, and Banner searches the view's messages for a mission banner. One test spans a
 * restart and uses World.Starts to tell the first run from the second.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using DallaVo;
using UnityEngine;
using Xunit;

public class MissionTests
{
	/// <summary>
	/// SetSlots uses these flags to reach the static active-slot fields whether or not they are
	/// public.
	/// </summary>
	const BindingFlags AnyStatic = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

	// Runs "wait 1" until the condition holds (at most the given seconds); true if it held.
	static bool WaitFor(Func<bool> done, int seconds, int tapEvery = 0)
	{
		// done is checked before each wait, so a condition that already holds costs no wait. With
		// tapEvery 3 and the condition false, taps follow waits 3, 6, 9 and so on.
		for (int i = 1; i <= seconds && !done(); i++)
		{
			World.Do("wait 1");
			// This skips the tap once the wait has already met the condition, so the tap does not
			// disturb the state being waited for.
			if (tapEvery > 0 && i % tapEvery == 0 && !done())
			{
				World.Do("tap");
			}
		}
		// Checked again after the loop, so a timeout returns false and the result reflects the
		// state after the last wait.
		return done();
	}

	// From the landing into the first game, its tutorial closed.
	static void Play()
	{
		World.Do("press UIScript_Menu StartMenu");
		World.Do("wait 3");
		World.Do("press UIScript_Menu PlayGame");
		World.Do("wait 1");
		World.Do("press ExitButton ExitButtonLogic");
	}

	// Waits for the round's end, closes its tutorial and presses the crash "continue".
	static void ToGameOver()
	{
		RoundEnd();
		World.Do("press ContinueButton BringInGameOver");
		Assert.True(GameManager.Instance.GameOverScreen);
	}

	// Waits for the crash "continue" and closes the tutorial over it.
	static void RoundEnd()
	{
		// At most 90 one-second waits.
		Assert.True(WaitFor(() => Shown("ContinueButton"), 90));
		World.Do("press ExitButton ExitButtonLogic");
		World.Do("wait 1");
	}

	// Closes the hi-score popup the continue brings and waits for the game-over panel.
	static void GameOverPanel()
	{
		Assert.True(WaitFor(() => Shown("ExitButton"), 5));
		World.Do("press ExitButton ExitButtonLogic");
		Assert.True(WaitFor(() => Shown("RetryButton"), 5));
		// The trailing wait lets the panel run for five seconds before the caller reads the
		// balance or presses Retry.
		World.Do("wait 5");
	}

	/// <summary>
	/// A missing object counts as not shown; FindObject's null result is never passed to
	/// Commands.Shown.
	/// </summary>
	static bool Shown(string name)
	{
		GameObject go = Commands.FindObject(name);
		return go != null && Commands.Shown(go);
	}

	static string Mission(int slot)
	{
		// Gives "name progress/target", e.g. "Rush Hour 15/15". Progress is a float and prints
		// without decimals when it is a whole number.
		return MissionSystem.GetMissionName(slot) + " " + MissionSystem.GetMissionProgress(slot) + "/" + MissionSystem.GetMissionParam1(slot);
	}

	static void SetSlots(int a, int b, int c)
	{
		// The target is null because the fields are static. Values index MissionData.Data, and -1
		// marks an empty slot.
		typeof(MissionSystem).GetField("activeMissionIndex1", AnyStatic).SetValue(null, a);
		typeof(MissionSystem).GetField("activeMissionIndex2", AnyStatic).SetValue(null, b);
		typeof(MissionSystem).GetField("activeMissionIndex3", AnyStatic).SetValue(null, c);
	}

	static bool Banner(string name)
	{
		// A banner counts only if it starts with "mission banner:" and carries the exact bracketed
		// mission name.
		return GameView.Messages().Exists(m => m.StartsWith("mission banner:") && m.Contains("[MissionName: " + name + "]"));
	}

	[Fact]
	public void PlayProgressBannerThenRetryPaysAndAdvances()
	{
		// A true result from Isolate ends the test body here.
		if (World.Isolate(this)) return;
		Play();
		// Taps every third second to keep switching the lights until the first slot's mission
		// completes, for up to 90 seconds.
		Assert.True(WaitFor(() => MissionSystem.GetMissionComplete(0), 90, 3));
		Assert.Equal("Rush Hour 15/15", Mission(0));
		Assert.True(Banner("Rush Hour"));
		ToGameOver();
		GameOverPanel();
		int credits = CurrencyManager.GetCurrency();
		// Retry pays 250 for the completed mission and moves slot 0 to the mission at index 3,
		// saved under ActiveMissionIndex1, while slot 1 keeps its mission.
		World.Do("press RetryButton Retry");
		Assert.Equal(credits + 250, CurrencyManager.GetCurrency());
		Assert.Equal("Lights Out 0/2", Mission(0));
		Assert.Equal(3, PlayerPrefs.GetInt("ActiveMissionIndex1"));
		Assert.Equal("Fender Bender", MissionSystem.GetMissionName(1));
	}

	[Fact]
	public void GlobalProgressSurvivesRestartPerGameProgressDoesNot()
	{
		if (World.Isolate(this)) return;
		// On the first start the test plays and then restarts. After the restart Starts is no
		// longer 1, so only the checks below run.
		if (World.Starts == 1)
		{
			Play();
			RoundEnd();
			// A tap after the round ends counts once toward Tap Happy.
			World.Do("tap");
			Assert.Equal("Tap Happy 1/3", Mission(2));
			World.Do("wait 2");
			World.Do("press ContinueButton BringInGameOver");
			GameOverPanel();
			World.Do("press MenuButton Menu");
			World.Do("wait 3");
			// Rush Hour's range of 1 to 14 means vehicles were counted but the mission is not
			// complete.
			Assert.InRange(MissionSystem.GetMissionProgress(0), 1f, 14f);
			Assert.Equal("Tap Happy 1/3", Mission(2));
			World.Restart();
		}
		// A fresh start: the Rush Hour count can only come from the saved prefs.
		Assert.InRange(MissionSystem.GetMissionProgress(0), 1f, 14f);
		Assert.Equal(PlayerPrefs.GetFloat("ActiveMissionProgress1"), MissionSystem.GetMissionProgress(0));
		// Tap Happy is back to zero after the restart, unlike Rush Hour.
		Assert.Equal("Tap Happy 0/3", Mission(2));
	}

	[Fact]
	public void MissionKinds_CompleteAsMissionsCodeSays()
	{
		if (World.Isolate(this)) return;
		// The fifth argument is the target (Param1), here 3.
		Mission single = new Mission("", "", "G", "SINGLE", 3, 0, 0, 0);
		single.IncrementProgression(2);
		Assert.False(single.Complete);
		single.IncrementProgression(1);
		Assert.True(single.Complete);
		single.Reset();
		Assert.Equal(0f, single.GenericProgress);

		Mission global = new Mission("", "", "G", "GLOBAL", 3, 0, 0, 0);
		// GLOBAL keeps both its progress and its completion across Reset.
		global.IncrementProgression(3);
		global.Reset();
		Assert.True(global.Complete);
		Assert.Equal(3f, global.GenericProgress);

		// TIMED: more than Param1 occurrences, each no older than Param2 seconds; kept over Reset.
		Mission timed = new Mission("", "", "G", "TIMED", 1, 30, 0, 0);
		// The first occurrence is aged exactly 30 seconds (29 + 1). That is not older than 30, so
		// it still counts, and the second report makes two, which is more than one. TIMED leaves
		// GenericProgress at 0.
		timed.ReportTimedOccurance();
		timed.UpdateTimer(29f);
		timed.UpdateTimer(1f);
		timed.ReportTimedOccurance();
		Assert.True(timed.Complete);
		Assert.Equal(0f, timed.GenericProgress);
		timed = new Mission("", "", "G", "TIMED", 1, 30, 0, 0);
		timed.ReportTimedOccurance();
		// At 31.1 seconds the first occurrence has aged out, so only one counts.
		timed.UpdateTimer(31f);
		timed.UpdateTimer(0.1f);
		timed.ReportTimedOccurance();
		Assert.False(timed.Complete);
		timed.Reset();
		// Reset keeps the occurrence reported at 31.1 seconds, so one more report makes two inside
		// the window.
		timed.ReportTimedOccurance();
		Assert.True(timed.Complete);

		// CONSECUTIVE: the kills of the last Param2 shots add up to Param1; older shots drop out.
		Mission consecutive = new Mission("", "", "G", "CONSECUTIVE", 3, 2, 0, 0);
		// Param1 is 3 and Param2 is 2. The sums are: 2 then 0 gives 2; 0 then 1 gives 1; 1 then 2
		// gives 3, which completes.
		consecutive.ReportConsecutive(2);
		consecutive.ReportConsecutive(0);
		consecutive.ReportConsecutive(1);
		Assert.False(consecutive.Complete);
		consecutive.ReportConsecutive(2);
		Assert.True(consecutive.Complete);
	}

	[Fact]
	public void Timed_FuelTankersCountOnlyInsideTheWindowInPlay()
	{
		if (World.Isolate(this)) return;
		// Puts mission 49 in slot 0 and missions 1 and 2 in the other slots.
		SetSlots(49, 1, 2);
		Play();
		Assert.Equal("Blow up 2 fuel tankers within 30 seconds", MissionSystem.GetMissionDescription(0));
		MissionController.Instance.Exploded_FuelTanker();
		// The first tanker has aged 32 seconds, past the 30-second window, when the second
		// explodes.
		World.Do("wait 32");
		MissionController.Instance.Exploded_FuelTanker();
		Assert.False(MissionSystem.GetMissionComplete(0));
		World.Do("wait 20");
		// The second tanker is 20 seconds old, so two fall within the window.
		MissionController.Instance.Exploded_FuelTanker();
		Assert.True(MissionSystem.GetMissionComplete(0));
		World.Do("wait 1");
		Assert.True(Banner("Chain Reaction"));
	}

	[Fact]
	public void MultiHit_EveryFourthBuildingCountsForTheScenesMissionOnly()
	{
		if (World.Isolate(this)) return;
		string[] gids = { "MULTI_CLASSIC", "MULTI_HISTORIC", "MULTI_TOURIST" };
		// Each MULTI mission goes into its own slot, in the order of gids. FindIndex gives -1 when
		// a GID is absent.
		SetSlots(Array.FindIndex(MissionData.Data, d => d.GID == gids[0]), Array.FindIndex(MissionData.Data, d => d.GID == gids[1]),
			Array.FindIndex(MissionData.Data, d => d.GID == gids[2]));
		// Game_Traditional matches none of the slotted missions. Scene s from 1 to 3 matches slot
		// s-1.
		string[] scenes = { "Game_Traditional", "Game_Classic", "Game_Historic", "Game_Tourist" };
		for (int s = 0; s < scenes.Length; s++)
		{
			Host.LoadLevel(scenes[s]);
			World.Do("wait 1");
			// 3 plus 1 makes four hits, which count once and reset the counter to 0. Four more
			// count again, giving 2.
			MissionController.Instance.BuildingsHit += 3;
			World.Do("wait 1");
			MissionController.Instance.BuildingsHit += 1;
			World.Do("wait 1");
			Assert.Equal(0, MissionController.Instance.BuildingsHit);
			MissionController.Instance.BuildingsHit += 4;
			World.Do("wait 1");
			for (int i = 0; i < 3; i++)
			{
				// Slot s-1 reaches 2 in this scene, earlier slots keep the 2 from their own
				// scenes, and later slots stay at 0.
				Assert.Equal(i < s ? 2f : 0f, MissionSystem.GetMissionProgress(i));
			}
		}
	}

	[Fact]
	public void CompletedCountAndAdvanceMission_FollowTheOrderAndStopAtTheEnd()
	{
		if (World.Isolate(this)) return;
		Mission[] data = MissionData.Data;
		int last = data.Length - 1;
		Assert.Equal(0, MissionSystem.CompletedCount);
		// Two complete: each pays and takes the next mission in order.
		data[0].IncrementProgression(15);
		data[2].IncrementProgression(3);
		Assert.Equal(1, MissionSystem.CompletedCount);
		// Two payouts of 250 give 500. Each completed slot takes the next index above the highest
		// active one, in slot order: slot 1 goes 0→3 and slot 3 goes 2→4.
		MissionController.Instance.AdvanceCompletedMissions();
		Assert.Equal(500, CurrencyManager.GetCurrency());
		Assert.Equal(new[] { 3, 1, 4 }, new[] { PlayerPrefs.GetInt("ActiveMissionIndex1"), PlayerPrefs.GetInt("ActiveMissionIndex2"), PlayerPrefs.GetInt("ActiveMissionIndex3") });
		Assert.Equal(2, MissionSystem.CompletedCount);
		// The fifth completion is reported once the replacement is in.
		SetSlots(4, 5, 6);
		data[4].IncrementProgression(data[4].Param1);
		// With slots 4, 5 and 6, the replacement is index 7, and the completion log reports the
		// count of 5.
		MissionSystem.AdvanceMission(0);
		Assert.Equal(data[7].Name, MissionSystem.GetMissionName(0));
		Assert.Contains(Host.Output, l => l.Contains("logEvent Missions 5 Complete"));
		// At the end of the list the slot keeps its mission.
		SetSlots(last - 2, last - 1, last);
		data[last].IncrementProgression(data[last].Param1);
		Assert.Equal(last - 1, MissionSystem.CompletedCount);
		// No index follows the last one, so slot 3 stays on it.
		MissionSystem.AdvanceMission(2);
		Assert.Equal(last, PlayerPrefs.GetInt("ActiveMissionIndex3"));
		// An empty slot counts from the list's length.
		SetSlots(-1, last - 1, last);
		Assert.Equal(data.Length - 2, MissionSystem.CompletedCount);
		// An empty slot has an empty name.
		Assert.Equal("", MissionSystem.GetMissionName(0));
	}
}
