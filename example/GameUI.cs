// The game's UI, at y = 800 above the junction, seen by an orthographic UI camera (one unit a pixel):
//  - in the scene: the HUD (UIController_Game with the score, the pause button, the crash "continue"
//    overlay, the traffic-light button, the lane scores, the mission banner, the white flash), the message
//    line (TextManager), the tip overlay, and GameNav with its UIPanelManager and panels (pause; game over
//    with Controller_GameOver, its stamps and MissionHandlers; loading). GameManager refers to the
//    game-over texts, so they are scene objects. The game-over panel's scripts are created
//    before the panel manager: it hides its panels when it starts, and Controller_GameOver and the record
//    badges must have started by then, so that showing the panel later plays the stamps (a clone's
//    components would start parent first, which is why this part is not in the prefab);
//  - in the prefab UI/Game/Lorez/LorezGame, which UILoad instantiates at y = 800: the touch layer, that is
//    the input routing (TouchManager, TouchHandler for the game scene, EZ GUI's UIManager), the
//    full-screen traffic-light button collider tagged "MainButton" that TouchHandler's ray from the UI
//    camera hits ("tap the screen anywhere to change the lights"), and the FPS counter.
// Buttons are named objects under a UIScript_Game (press <button> <method>, as an EZ GUI button Invokes it):
//   HUD: PauseButton Pause, ContinueButton BringInGameOver (on the CrashContinue overlay);
//   Pause panel: ResumeButton Resume, RetryButton Retry, MenuButton Menu, SoundButton Sound;
//   GameOver panel: RetryButton Retry, MenuButton Menu, ShopButton MenuVehicleShop, CreditsButton
//   MenuCreditsShop, BombsButton MenuBombShop; and ShareButton ShareTwitter (a UIScript_Menu: the mission tweet).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GameUI
{
	// Parts GameManager refers to, set by Build.
	public static SpriteText StampScore;
	public static SpriteText StampDamage;
	public static SpriteText StampCash;

	public static GameObject Build()
	{
		GameObject root = global::Build.Obj("GameUI", null);
		root.transform.position = new Vector3(0f, GameScenes.UIHeight, 0f);

		GameObject cameraObject = global::Build.Obj("UICamera", root);
		cameraObject.transform.localPosition = new Vector3(0f, 0f, -500f);
		Camera uiCamera = global::Build.Add<Camera>(cameraObject);
		uiCamera.orthographic = true;
		// Sized by ResizeCamera for the screen (320 on a phone).
		global::Build.Add<ResizeCamera>(cameraObject, "Landscape", true);

		Hud(root, uiCamera);
		BuildGameNav(root);
		return root;
	}

	//
	// The HUD
	//
	static void Hud(GameObject root, Camera uiCamera)
	{
		GameObject hud = global::Build.Obj("HUD", root);

		GameObject scoreBackground = Place(global::Build.Obj("ScoreBackground", hud), 0f, 290f);
		global::Build.Add<PackedSprite>(scoreBackground);
		SpriteText score = global::Build.Text(scoreBackground, "Score", "0");

		GameObject pause = Place(global::Build.Obj("PauseButton", hud), 440f, 290f);
		global::Build.Add<PackedSprite>(pause);

		// The traffic-light button; taps anywhere switch the lights.
		GameObject lights = Place(global::Build.Obj("TrafficLights", hud), -420f, -250f);
		UIStateToggleBtn lightsButton = global::Build.Add<UIStateToggleBtn>(lights);
		global::Build.Add<PackedSprite>(lights);

		// "Continue" after a crash or jam: an overlay hidden by its EnableHelper at start, shown by GameManager.
		GameObject continueOverlay = Place(global::Build.Obj("CrashContinue", hud), 0f, -220f);
		global::Build.Add<UIPanel>(continueOverlay);
		global::Build.Add<EnableHelper>(continueOverlay, "type", EnableHelper.Type.Game_Continue);
		GameObject continueButton = global::Build.Obj("ContinueButton", continueOverlay);
		global::Build.Add<PackedSprite>(continueButton);
		global::Build.Text(continueButton, "ContinueText", "CONTINUE");

		GameObject banner = global::Build.Obj("MissionPopup", hud);
		global::Build.Add<PackedSprite>(banner);
		global::Build.Add<MissionPopup>(banner,
			"txt_title", global::Build.Text(banner, "MissionTitle", ""),
			"txt_name", global::Build.Text(banner, "MissionName", ""),
			"txt_description", global::Build.Text(banner, "MissionDescription", ""),
			"ps_icon", global::Build.Sprite(banner, "MissionIcon"),
			"AS_complete", global::Build.Audio(banner, "MissionComplete"));

		List<LaneScore> laneScores = new List<LaneScore>();
		laneScores.Add(LaneScoreAt(hud, 0, -300f, 0f));
		laneScores.Add(LaneScoreAt(hud, 1, 0f, -120f));

		GameObject flash = global::Build.Obj("WhiteFlash", hud);
		PackedSprite whiteFlash = global::Build.Add<PackedSprite>(flash);
		whiteFlash.color = new Color(1f, 1f, 1f, 0f);

		GameObject message = Place(global::Build.Obj("Message", hud), 0f, 120f);
		global::Build.Add<TextManager>(message, "txt_message", global::Build.Text(message, "MessageText", ""));

		// Sounds on/off icons live on the pause panel (made there and handed back here).
		GameObject soundOn;
		GameObject soundOff;
		PausePanelSoundIcons(out soundOn, out soundOff);

		global::Build.Add<UIScript_Game>(hud);
		global::Build.Add<UIController_Game>(hud,
			"uiCamera", uiCamera,
			"btn_trafficLights", lightsButton,
			"go_crash_continue", continueOverlay,
			"go_pause", pause,
			"go_scoreBackground", scoreBackground,
			"go_missionPopup", banner,
			"go_pause_soundOn", soundOn,
			"go_pause_soundOff", soundOff,
			"laneScores", laneScores,
			"txt_mainScore", score,
			"ps_whiteFlash", whiteFlash,
			"AS_forward", global::Build.Audio(hud, "Forward"),
			"AS_backward", global::Build.Audio(hud, "Backward"));
	}

	static LaneScore LaneScoreAt(GameObject hud, int lane, float x, float y)
	{
		GameObject go = Place(global::Build.Obj("LaneScore_" + lane, hud), x, y);
		return global::Build.Add<LaneScore>(go, "laneIndex", lane, "txt_points", global::Build.Text(go, "Points", ""));
	}

	static GameObject Place(GameObject go, float x, float y)
	{
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	//
	// GameNav and its panels
	//

	static GameObject pausePanelObject;

	// The pause panel is made before the HUD's controller needs its sound icons.
	static void PausePanelSoundIcons(out GameObject soundOn, out GameObject soundOff)
	{
		pausePanelObject = global::Build.Obj("Pause", null);
		GameObject sound = Place(global::Build.Obj("SoundButton", pausePanelObject), 0f, -160f);
		soundOn = global::Build.Obj("SoundOn", sound);
		global::Build.Add<PackedSprite>(soundOn);
		global::Build.Add<EnableHelper>(soundOn, "type", EnableHelper.Type.SoundOn);
		soundOff = global::Build.Obj("SoundOff", sound);
		global::Build.Add<PackedSprite>(soundOff);
		global::Build.Add<EnableHelper>(soundOff, "type", EnableHelper.Type.SoundOff);
	}

	static void BuildGameNav(GameObject root)
	{
		GameObject nav = global::Build.Obj("GameNav", root);

		// Pause: resume, retry, menu, sound.
		GameObject pause = pausePanelObject;
		pause.transform.parent = nav.transform;
		pause.transform.localPosition = Vector3.zero;
		UIPanel pausePanel = global::Build.Add<UIPanel>(pause);
		global::Build.Add<UIScript_Game>(pause);
		global::Build.Text(pause, "PauseTitle", "PAUSED");
		Button(pause, "ResumeButton", "RESUME", 0f, 80f);
		Button(pause, "RetryButton", "RETRY", 0f, 0f);
		Button(pause, "MenuButton", "MAIN MENU", 0f, -80f);

		UIPanel gameoverPanel = GameOverPanel(nav);

		UIPanel loadingPanel = global::Build.Panel(nav, "Loading");
		global::Build.Text(loadingPanel.gameObject, "LoadingText", "LOADING...");
		GameObject bar = global::Build.Obj("LoadingBar", loadingPanel.gameObject);
		global::Build.Add<PackedSprite>(bar);
		global::Build.Add<AnimatedLoadingBar>(bar);

		// The tip is an overlay GameNav brings in and out itself, outside the panel manager: hidden until then.
		UIPanel tipPanel = global::Build.Panel(root, "Tip");
		global::Build.Text(tipPanel.gameObject, "TipText", "TAP ANYWHERE TO CHANGE THE LIGHTS");
		tipPanel.gameObject.SetActive(false);

		// Last: the panel manager hides the panels above when it starts.
		global::Build.Add<UIPanelManager>(nav);
		global::Build.Add<GameNav>(nav,
			"pausePanel", pausePanel,
			"gameoverPanel", gameoverPanel,
			"loadingPanel", loadingPanel,
			"tipPanel", tipPanel,
			"gameOverTitle", gameOverTitle);
	}

	static PackedSprite gameOverTitle;

	static UIPanel GameOverPanel(GameObject nav)
	{
		UIPanel panel = global::Build.Panel(nav, "GameOver");
		GameObject go = panel.gameObject;
		global::Build.Add<UIScript_Game>(go);

		gameOverTitle = global::Build.Sprite(go, "GameOverTitle");
		global::Build.Text(go, "GameOverText", "GAME OVER");

		// The three stamps (score, damage, cash), each with its label; the shake is the stamps' own.
		GameObject stamps = global::Build.Obj("Stamps", go);
		CameraShakeUI shake = global::Build.Add<CameraShakeUI>(stamps);
		global::Build.Text(stamps, "ScoreLabel", "SCORE");
		StampScore = global::Build.Text(stamps, "ScoreStamp", "");
		global::Build.Text(stamps, "DamageLabel", "DAMAGE");
		StampDamage = global::Build.Text(stamps, "DamageStamp", "");
		global::Build.Text(stamps, "CashLabel", "CASH");
		StampCash = global::Build.Text(stamps, "CashStamp", "");
		Place(StampScore.gameObject, -200f, 120f);
		Place(StampDamage.gameObject, 0f, 120f);
		Place(StampCash.gameObject, 200f, 120f);

		GameObject recordScore = global::Build.Obj("RecordScore", stamps);
		global::Build.Text(recordScore, "RecordScoreText", "NEW RECORD!");
		global::Build.Add<EnableHelper>(recordScore, "type", EnableHelper.Type.GameOver_Record_Score);
		GameObject recordDamage = global::Build.Obj("RecordDamage", stamps);
		global::Build.Text(recordDamage, "RecordDamageText", "NEW RECORD!");
		global::Build.Add<EnableHelper>(recordDamage, "type", EnableHelper.Type.GameOver_Record_Damage);

		// The three mission slots, updated once the stamps have landed.
		GameObject missions = global::Build.Obj("Missions", go);
		MissionHandler[] handlers = new MissionHandler[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject slot = Place(global::Build.Obj("Mission_" + (i + 1), missions), 0f, -20f - i * 60f);
			GameObject complete = global::Build.Obj("Complete", slot);
			global::Build.Text(complete, "CompleteText", "COMPLETE!");
			handlers[i] = global::Build.Add<MissionHandler>(slot,
				"missionIndex", i,
				"txt_name", global::Build.Text(slot, "Name", ""),
				"txt_description", global::Build.Text(slot, "Description", ""),
				"txt_progress", global::Build.Text(slot, "Progress", ""),
				"txt_credits", global::Build.Text(slot, "Credits", ""),
				"ps_icon", global::Build.Sprite(slot, "Icon"),
				"go_complete", complete,
				"AS_complete", global::Build.Audio(slot, "MissionDone"));
		}

		Button(go, "RetryButton", "RETRY", -300f, -260f);
		Button(go, "MenuButton", "MENU", -100f, -260f);
		Button(go, "ShopButton", "UPGRADES", 100f, -260f);
		Button(go, "CreditsButton", "GET CREDITS", 300f, -260f);
		// Share on Twitter: UIScript_Menu.ShareTwitter opens the Twitter popup with the mission tweet.
		global::Build.Add<UIScript_Menu>(Button(go, "ShareButton", "SHARE", -300f, -180f));

		// The tap bomb offer, shown when ShopItemHandler's bomb offer is due.
		GameObject bombOffer = Place(global::Build.Obj("BombOffer", go), 300f, -180f);
		global::Build.Add<EnableHelper>(bombOffer, "type", EnableHelper.Type.Bomb_Offer_GameOver);
		Button(bombOffer, "BombsButton", "GET TAP BOMBS", 0f, 0f);

		// The balance, brought in after the cash stamp.
		UIPanel credits = global::Build.Panel(go, "CreditsPanel");
		global::Build.Text(credits.gameObject, "CreditsTitle", "CREDITS");
		SpriteText balance = global::Build.Text(credits.gameObject, "Balance", "");
		global::Build.Add<EnableHelper>(balance.gameObject, "type", EnableHelper.Type.MONEY);
		credits.Dismiss();

		global::Build.Add<Controller_GameOver>(go,
			"go_score", StampScore.gameObject,
			"go_damage", StampDamage.gameObject,
			"go_cash", StampCash.gameObject,
			"particles_stamp", GameEffects.StampBurst,
			"particles_final", GameEffects.CreditsBurst,
			"missions", handlers,
			"AS_crash", global::Build.Audio(go, "StampCrash"),
			"AS_kerching", global::Build.Audio(go, "Kerching"),
			"shake", shake,
			"panel_credits", credits);
		return panel;
	}

	static GameObject Button(GameObject parent, string name, string label, float x, float y)
	{
		GameObject go = Place(global::Build.Obj(name, parent), x, y);
		global::Build.Add<PackedSprite>(go);
		global::Build.Text(go, name.Replace("Button", "Text"), label);
		return go;
	}

	//
	// UI/Game/Lorez/LorezGame: the touch layer
	//
	public static GameObject TouchLayerPrefab()
	{
		GameObject root = global::Build.Obj("LorezGame", null);

		GameObject input = global::Build.Obj("Input", root);
		UIManager uiManager = global::Build.Add<UIManager>(input);
		global::Build.Add<TouchManager>(input);
		global::Build.Add<TouchHandler>(input, "currentScene", TouchHandler.Scene.Game, "uiManager", uiManager);

		// The whole screen (960 x 640 at one unit a pixel), in front of the UI camera.
		GameObject button = global::Build.Obj("MainButton", root);
		button.tag = "MainButton";
		global::Build.Box(button, new Vector3(960f, 640f, 1f), false);

		GameObject fps = global::Build.Obj("FPS", root);
		global::Build.Add<HUDFPS>(fps);
		return root;
	}
}
