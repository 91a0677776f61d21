/*
 * Handlers for the in-game pause and game-over buttons, each forwarding to GameNav, GameManager or
 * a scene load, most after logging an analytics event. Leaving the game restores Time.timeScale,
 * shows the loading panel and advances completed missions before an asynchronous load. The menu
 * route picks one of four menu scenes at random and sets a static InitialMenuPanelController flag
 * naming the panel to open. While AppController reports FirstTime, every menu route goes to the
 * vehicle shop instead.
 */
using System.Collections;
using UnityEngine;

public class UIScript_Game : MonoBehaviour
{
	private void Pause()
	{
		GameNav.Instance.BringInPause();
	}
	
	private void Resume()
	{
		NPFlurryController.ReportPieChartEvent("Gameplay Pause", "Action", "Resume");
		GameNav.Instance.DismissPause();
	}
	private void GameOver()
	{
		GameNav.Instance.BringInGameOver();
	}

	private void Retry()
	{
		if(!GameManager.Instance.GameOver)
			NPFlurryController.ReportPieChartEvent("Gameplay Pause", "Action", "Retry");
		else
			NPFlurryController.ReportSingleEvent("GameEnd Retry");
		
		MissionController.Instance.AdvanceCompletedMissions();
		
		// Time.timeScale is global and survives the load, so a retry from pause would otherwise
		// start the reloaded scene frozen.
		Time.timeScale = 1;
		GameNav.Instance.BringInLoading();
		Application.LoadLevelAsync(Application.loadedLevelName);
	}

	private void Sound()
	{
		// A stored 0 means sound on: it flips to 1 and mutes, while a stored 1 flips to 0 and sets
		// volume 1.
		int sound =  Mathf.Abs(PlayerPrefs.GetInt("Sound") - 1);
		bool active = (sound == 0);
		AudioListener.volume = active ? 1 : 0;
		
		PlayerPrefs.SetInt("Sound", sound);
		
		if(active)
		{
      UIController_Game.Instance.GO_SoundOn.active = true;
      UIController_Game.Instance.GO_SoundOff.active = false;
		}
		else
		{
		    UIController_Game.Instance.GO_SoundOn.active = false;
      UIController_Game.Instance.GO_SoundOff.active = true;
    }
    NPFlurryController.ReportPieChartEvent("Gameplay Pause", "Action", "Sound " + (active ? "On" : "Off"));
	}
	
	private void Menu()
	{
		if(!AppController.Instance.FirstTime)
		{
			if(!GameManager.Instance.GameOver)
				NPFlurryController.ReportPieChartEvent("Gameplay Pause", "Action", "Main Menu");
			else
				NPFlurryController.ReportSingleEvent("GameEnd Home");
			// A static field keeps its value across the scene load.
			InitialMenuPanelController.mainActive = true;
			MenuLogic();
		}
		else
		{
			MenuVehicleShop();
		}
	}
	
	private void BringInGameOver()
	{
    UIController_Game.Instance.EnableAssets(UIController_Game.DisplayType.DelayedCrash, false);
    UIController_Game.Instance.EnableAssets(UIController_Game.DisplayType.Overlay, false);
    GameManager.Instance.GameOverLogic();
		ADManager.Instance.SetHidden(true);
	}
	
	private void MenuLogic()
	{
		Time.timeScale = 1;
		GameNav.Instance.BringInLoading();

		MissionController.Instance.AdvanceCompletedMissions();
		
		// Random.Range with ints excludes the upper bound, so roll is 0 to 100: 11 values give
		// Traditional, 10 Classic, 40 Historic and 40 Tourist, out of 101.
		int roll = Random.Range(0,101);
		string level = "Menu_Traditional";
		if(roll < 11)
			level = "Menu_Traditional";
		else if(roll < 21)
			level = "Menu_Classic";
		else if(roll < 61)//40% chance to show the historic level
			level = "Menu_Historic";
		else//40% chance to show the tourist level
			level = "Menu_Tourist";
			
		PowerupManager.Instance.SavePowerupData();
		NPFlurryManager.Instance.StartTimer(NPFlurryManager.TimerType.GameToMenu);
    Application.LoadLevelAsync(level);
	}

	private void MenuVehicleShop()
	{
		NPFlurryController.ReportSingleEvent("GameOver Continue");
		InitialMenuPanelController.shopVehicleActive = true;
		MenuLogic();
	}
	
	private void MenuCreditsShop()
	{ 
		if(!AppController.Instance.FirstTime)
		{
			NPFlurryController.ReportSingleEvent("GameOver Credits");
			InitialMenuPanelController.creditsActive = true;
			MenuLogic();
		}
		else
		{
			MenuVehicleShop();
		}
	}
	
	private void MenuBombShop()
	{
		if(!AppController.Instance.FirstTime)
		{
			NPFlurryController.ReportSingleEvent("GameOver Bombs");
			InitialMenuPanelController.shopBombActive = true;
			MenuLogic();
		}
		else
		{
			MenuVehicleShop();
		}
	}

	private IEnumerator WaitForScene(string scene, float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		Application.LoadLevel(scene);
	}
}
