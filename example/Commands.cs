// The example's command loop: what a player's fingers and the phone do (EZ GUI buttons, taps, the back key,
// alert buttons, leaving and returning to the app, time passing), turned into input for the stand-in engine,
// and after each command what a player would see that changed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using DallaVo;

public static class Commands
{
	const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	// The handlers the scenes' buttons call, by script; nothing else can be pressed.
	static readonly Dictionary<string, string[]> ButtonHandlers = new Dictionary<string, string[]>
	{
		{ "UIScript_Menu", new string[] { "BringInMenuFromOptions", "BringInMenuFromMissions", "BringInMenuBackwards",
			"BringInMissions", "BringInOptions", "BringInCredits", "BringInShopFromCredits", "BringInShopFromMenu",
			"BringInVehicle", "BringInCity", "BringInBomb", "BringInUnlock", "DismissUnlock", "DismissDropDown", "PlayGame",
			"StartMenu", "OpenLeaderboards", "OpenPC", "Sound", "Feedback", "Review", "ShareEmail", "ShareFacebook",
			"ShareTwitter", "Tapjoy", "RestoreTransactions", "MoreGamesMenu", "MoreGamesOptions" } },
		{ "UIScript_Game", new string[] { "Pause", "Resume", "GameOver", "Retry", "Sound", "Menu", "BringInGameOver",
			"MenuVehicleShop", "MenuCreditsShop", "MenuBombShop" } },
		{ "UIScript_IAP", new string[] { "UnlockAll", "UnlockAllWithTap", "UnlockLevels", "TapsplosionOne", "TapsplosionTwo",
			"TapsplosionThree", "CreditsOne", "CreditsTwo", "CreditsThree", "CreditsFour", "CreditsFive" } },
		{ "UIScript_ShopItem", new string[] { "Click_Main", "Click_Credits", "Click_IAP" } },
		{ "PopupController", new string[] { "LeftButtonLogic", "RightButtonLogic", "ExitButtonLogic", "Facebook", "Twitter" } }
	};

	// Set by "quit"; the program stops reading.
	public static bool Quit { get; private set; }

	// The last exception a command raised (null when the last command ran cleanly).
	public static Exception LastError { get; private set; }

	public const string Help =
		"commands: press <object> <method> | tap [x y] | key escape | alert <button title> | pause | resume | wait <seconds> | state | quit";

	// A fresh app start: scenes registered, engine and game reset, prefs read from prefsFile (null: memory only),
	// the first scene loaded (a build's is Loading, which loads a menu scene); prints it and the landing screen.
	public static void Start(string prefsFile, string firstScene)
	{
		Quit = false;
		LastError = null;
		Scenes.RegisterAll();
		Host.Reset(prefsFile);
		View before = new View();
		int output = Host.Output.Count;
		Host.LoadLevel(firstScene);
		View first = View.Take();
		Report(before, first);
		for (int i = 0; i < 100 && Application.loadedLevelName == "Loading"; i++)
		{
			Host.Frame();
		}
		NoteScriptErrors(output);
		Report(first, View.Take());
		Host.Log(Help);
	}

	// One command line; unknown commands print the help.
	public static void Run(string line)
	{
		if (line == null)
		{
			return;
		}
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#"))
		{
			return;
		}
		string[] words = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		string verb = words[0].ToLowerInvariant();
		string rest = line.Substring(words[0].Length).Trim();
		LastError = null;
		View before = View.Take();
		int output = Host.Output.Count;
		try
		{
			if ((verb == "press" || verb == "tap" || verb == "key") && EtceteraAndroidManager.OpenAlertButtons != null)
			{
				// A native alert is modal: the game behind it gets no input until it is answered.
				Host.Log("an alert is open: answer it first (alert <button title>)");
				return;
			}
			switch (verb)
			{
				case "press":
					if (words.Length != 3)
					{
						Host.Log("usage: press <object> <method>");
						return;
					}
					Press(words[1], words[2]);
					break;
				case "tap":
					if (words.Length >= 3)
					{
						Tap(new Vector2(Number(words[1]), Number(words[2])));
					}
					else
					{
						TapMainButton();
					}
					break;
				case "key":
					if (rest.ToLowerInvariant() != "escape" && rest.ToLowerInvariant() != "back")
					{
						Host.Log("usage: key escape");
						return;
					}
					Host.Key(KeyCode.Escape);
					Host.Frame();
					break;
				case "alert":
					Alert(rest);
					break;
				case "pause":
					Host.Pause(true);
					Host.Frame();
					break;
				case "resume":
					Host.Pause(false);
					Host.Frame();
					break;
				case "wait":
					Host.Run(words.Length > 1 ? Number(words[1]) : 1f);
					break;
				case "state":
					State();
					break;
				case "quit":
				case "exit":
					Quit = true;
					PlayerPrefs.Save();
					Host.Log("bye");
					return;
				default:
					Host.Log("unknown command: " + words[0]);
					Host.Log(Help);
					return;
			}
		}
		catch (Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null)
			{
				e = e.InnerException;
			}
			LastError = e;
			Host.Log("error: " + e.GetType().Name + ": " + e.Message);
			string trace = e.StackTrace;
			if (trace != null)
			{
				string[] lines = trace.Split('\n');
				for (int i = 0; i < lines.Length && i < 4; i++)
				{
					Host.Log("  " + lines[i].Trim());
				}
			}
		}
		NoteScriptErrors(output);
		Report(before, View.Take());
	}

	// A script exception the engine caught during the frames (it logs "[Exception] ...") counts as the command's error.
	static void NoteScriptErrors(int from)
	{
		for (int i = from; i < Host.Output.Count && LastError == null; i++)
		{
			if (Host.Output[i].StartsWith("[Exception]"))
			{
				LastError = new Exception(Host.Output[i]);
			}
		}
	}

	static float Number(string word)
	{
		return float.Parse(word, NumberStyles.Float, CultureInfo.InvariantCulture);
	}

	//
	// press: what an EZ GUI button does, Invoke on the named object's script
	//

	// The named object (a clone's "(Clone)" suffix may be left off), shown ones first.
	public static GameObject FindObject(string name)
	{
		GameObject hidden = null;
		foreach (GameObject go in Host.Objects)
		{
			if (go == null || (go.name != name && go.name != name + "(Clone)"))
			{
				continue;
			}
			if (Shown(go))
			{
				return go;
			}
			if (hidden == null)
			{
				hidden = go;
			}
		}
		if (hidden == null)
		{
			hidden = Host.Find(name);
		}
		return hidden;
	}

	// Active, and every parent active.
	public static bool Shown(GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			if (!t.gameObject.active)
			{
				return false;
			}
		}
		return true;
	}

	public static void Press(string objectName, string method)
	{
		GameObject go = FindObject(objectName);
		if (go == null)
		{
			Host.Log("no object named " + objectName);
			return;
		}
		if (!Shown(go))
		{
			Host.Log(objectName + " is not showing");
			return;
		}
		MonoBehaviour target;
		MethodInfo info = FindMethod(go, method, out target);
		if (info == null)
		{
			Host.Log("refused: no button of " + objectName + " calls " + method);
			return;
		}
		string before = PanelView.Texts(go);
		// As EZ GUI's button: its handler by name, public or not, with no arguments; then a frame.
		info.Invoke(target, null);
		Host.Frame();
		// What the pressed control itself now shows (a shop card's price, lock and selection).
		if (go != null && Shown(go) && !InPopup(go))
		{
			string after = PanelView.Texts(go);
			if (after != before)
			{
				Host.Log(go.name.Replace("(Clone)", "") + ":" + (after.Length > 0 ? after : " -"));
			}
		}
	}

	// Part of a popup (reported as the popup).
	static bool InPopup(GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			if (t.GetComponent<PopupController>() != null)
			{
				return true;
			}
		}
		return false;
	}

	// The button handler on the object's scripts, else on its parents' (a button under the panel whose script it
	// calls), else on its children's.
	static MethodInfo FindMethod(GameObject go, string method, out MonoBehaviour target)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			MethodInfo info = MethodOn(t.gameObject, method, out target);
			if (info != null)
			{
				return info;
			}
		}
		foreach (Transform t in Build.InChildren<Transform>(go))
		{
			MethodInfo info = MethodOn(t.gameObject, method, out target);
			if (info != null)
			{
				return info;
			}
		}
		target = null;
		return null;
	}

	static MethodInfo MethodOn(GameObject go, string method, out MonoBehaviour target)
	{
		foreach (MonoBehaviour mb in Build.Scripts(go))
		{
			MethodInfo info = Method(mb, method);
			if (info != null)
			{
				target = mb;
				return info;
			}
		}
		target = null;
		return null;
	}

	static MethodInfo Method(MonoBehaviour mb, string method)
	{
		string[] handlers;
		if (mb == null || !ButtonHandlers.TryGetValue(mb.GetType().Name, out handlers) || Array.IndexOf(handlers, method) < 0)
		{
			return null;
		}
		return mb.GetType().GetMethod(method, AnyInstance, null, Type.EmptyTypes, null);
	}

	//
	// tap
	//

	public static void Tap(Vector2 screenPos)
	{
		Host.Touch(screenPos);
		Host.Frame();
		Host.Frame();
	}

	// The traffic-light button: the collider tagged "MainButton", at its screen position through the camera that
	// sees it (the game UI camera TouchHandler casts from, else the current game camera).
	public static void TapMainButton()
	{
		GameObject button = GameObject.FindWithTag("MainButton");
		if (button == null)
		{
			Host.Log("no traffic-light button here (tap x y taps the screen)");
			return;
		}
		Vector3 screen = Vector3.zero;
		bool found = false;
		foreach (Camera cam in GameCameras())
		{
			Vector3 p = cam.WorldToScreenPoint(button.transform.position);
			if (p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height)
			{
				screen = p;
				found = true;
				break;
			}
		}
		if (!found)
		{
			Host.Log("the traffic-light button is off screen");
			return;
		}
		Tap(new Vector2(screen.x, screen.y));
	}

	static List<Camera> GameCameras()
	{
		List<Camera> cameras = new List<Camera>();
		UIController_Game ui = (UIController_Game)Static(typeof(UIController_Game), "_instance");
		if (ui != null && ui.UICamera != null)
		{
			cameras.Add(ui.UICamera);
		}
		CameraController controller = CameraManager.Instance.Controller;
		if (controller != null && controller.currentCamera != null)
		{
			cameras.Add(controller.currentCamera);
		}
		return cameras;
	}

	//
	// alert
	//

	public static void Alert(string buttonTitle)
	{
		if (EtceteraAndroidManager.OpenAlertButtons == null)
		{
			Host.Log("no alert is open");
			return;
		}
		EtceteraAndroidManager.AnswerAlert(buttonTitle);
		Host.Frame();
	}

	//
	// state
	//

	public static void State()
	{
		View v = View.Take();
		Host.Log("scene: " + v.Scene);
		foreach (KeyValuePair<string, string> panel in v.Panels)
		{
			Host.Log("panel " + panel.Key + ": " + panel.Value);
		}
		if (v.Shown.Count > 0)
		{
			Host.Log("showing: " + string.Join(", ", v.Shown.ToArray()));
		}
		Host.Log(v.Popup == null ? "popup: none" : "popup " + v.Popup);
		if (v.Popup != null)
		{
			Host.Log("popup buttons: " + View.PopupButtons());
		}
		Host.Log(v.Alert == null ? "alert: none" : "alert: " + v.Alert);
		Host.Log("credits: " + v.Credits);
		if (v.Score != null)
		{
			Host.Log("score: " + v.Score);
		}
		if (v.Lights != null)
		{
			Host.Log("lights: " + v.Lights);
		}
		Host.Log("tap bombs: " + v.Bombs);
		for (int i = 0; i < 3; i++)
		{
			Host.Log("mission " + (i + 1) + ": " + v.Missions[i]);
		}
		foreach (string text in v.Messages)
		{
			Host.Log("message: " + text);
		}
	}

	//
	// what changed
	//

	static void Report(View before, View after)
	{
		if (after.Scene != before.Scene)
		{
			Host.Log("scene: " + after.Scene);
		}
		foreach (KeyValuePair<string, string> panel in after.Panels)
		{
			string old;
			if (!before.Panels.TryGetValue(panel.Key, out old) || old != panel.Value || after.Scene != before.Scene)
			{
				Host.Log("panel " + panel.Key + ": " + panel.Value);
			}
		}
		string shown = string.Join(", ", after.Shown.ToArray());
		if (shown != string.Join(", ", before.Shown.ToArray()))
		{
			Host.Log("showing: " + (shown.Length > 0 ? shown : "-"));
		}
		if (after.Popup != before.Popup)
		{
			Host.Log(after.Popup == null ? "popup closed" : "popup " + after.Popup);
		}
		if (after.Alert != before.Alert)
		{
			Host.Log(after.Alert == null ? "alert closed" : "alert: " + after.Alert);
		}
		if (after.Credits != before.Credits)
		{
			Host.Log("credits: " + after.Credits);
		}
		if (after.Score != before.Score && after.Score != null)
		{
			Host.Log("score: " + after.Score);
		}
		if (after.Lights != before.Lights && after.Lights != null)
		{
			Host.Log("lights: " + after.Lights);
		}
		if (after.Bombs != before.Bombs)
		{
			Host.Log("tap bombs: " + after.Bombs);
		}
		for (int i = 0; i < 3; i++)
		{
			if (after.Missions[i] != before.Missions[i])
			{
				Host.Log("mission " + (i + 1) + ": " + after.Missions[i]);
			}
		}
		foreach (string text in after.Messages)
		{
			if (!before.Messages.Contains(text))
			{
				Host.Log("message: " + text);
			}
		}
	}

	// A static field by reflection (a singleton's backing field, read without creating it).
	public static object Static(Type type, string field)
	{
		FieldInfo info = type.GetField(field, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
		return info == null ? null : info.GetValue(null);
	}

	// What the player sees, in words.
	public class View
	{
		public string Scene = "";
		public Dictionary<string, string> Panels = new Dictionary<string, string>();
		public List<string> Shown = new List<string>();
		public string Popup;
		public string Alert;
		public string Credits = "";
		public string Score;
		public string Lights;
		public string Bombs = "";
		public string[] Missions = new string[] { "", "", "" };
		public List<string> Messages = new List<string>();

		public static View Take()
		{
			View v = new View();
			v.Scene = Application.loadedLevelName;
			foreach (GameObject go in Host.Objects)
			{
				if (go == null)
				{
					continue;
				}
				UIPanelManager pm = go.GetComponent<UIPanelManager>();
				if (pm != null)
				{
					UIPanelBase current = pm.CurrentPanel;
					v.Panels[go.name] = current != null ? current.name + PanelView.Texts(current.gameObject) : "-";
				}
			}
			v.Shown = PluginView.ShownPanels();
			v.Popup = PopupText();
			v.Alert = PluginView.OpenAlert();
			v.Credits = CurrencyManager.GetCurrency().ToString("N0", CultureInfo.InvariantCulture);
			v.Score = GameView.Score();
			v.Lights = GameView.Lights();
			PowerupManager powerups = (PowerupManager)Static(typeof(PowerupManager), "_instance");
			if (powerups != null)
			{
				v.Bombs = powerups.UnlimitedTaps ? "unlimited" : powerups.GetUses().ToString(CultureInfo.InvariantCulture);
			}
			for (int i = 0; i < 3; i++)
			{
				v.Missions[i] = Mission(i);
			}
			v.Messages = GameView.Messages();
			return v;
		}

		static string Mission(int i)
		{
			if (!MissionSystem.GetMissionActive(i))
			{
				return "-";
			}
			string name = MissionSystem.GetMissionName(i);
			if (string.IsNullOrEmpty(name))
			{
				return "-";
			}
			string text = name + " - " + MissionSystem.GetMissionDescription(i) + " (" +
				MissionSystem.GetMissionProgress(i).ToString("0.##", CultureInfo.InvariantCulture) + "/" +
				MissionSystem.GetMissionParam1(i).ToString("0.##", CultureInfo.InvariantCulture) + ")";
			if (MissionSystem.GetMissionComplete(i))
			{
				text += " COMPLETE";
			}
			return text;
		}

		// The popup's buttons showing, each with the PopupController method it invokes.
		public static string PopupButtons()
		{
			PopupManager manager = (PopupManager)Static(typeof(PopupManager), "_instance");
			GameObject popup = manager == null ? null : (GameObject)Build.Get(manager, "currentPopup");
			if (popup == null)
			{
				return "-";
			}
			List<string> buttons = new List<string>();
			string[,] methods = new string[,]
			{
				{ "LeftButton", "LeftButtonLogic" }, { "RightButton", "RightButtonLogic" }, { "ExitButton", "ExitButtonLogic" },
				{ "OffersLeftButton", "LeftButtonLogic" }, { "OffersRightButton", "RightButtonLogic" },
				{ "FacebookButton", "Facebook" }, { "TwitterButton", "Twitter" }
			};
			foreach (Transform t in Build.InChildren<Transform>(popup))
			{
				for (int i = 0; i < methods.GetLength(0); i++)
				{
					if (t.gameObject.name == methods[i, 0] && Shown(t.gameObject))
					{
						buttons.Add(methods[i, 0] + " " + methods[i, 1]);
					}
				}
			}
			return buttons.Count == 0 ? "-" : string.Join(", ", buttons.ToArray());
		}

		// The open popup: its type and the texts it shows.
		static string PopupText()
		{
			PopupManager manager = (PopupManager)Static(typeof(PopupManager), "_instance");
			if (manager == null)
			{
				return null;
			}
			GameObject popup = (GameObject)Build.Get(manager, "currentPopup");
			if (popup == null || !popup.active)
			{
				return null;
			}
			PopupController controller = popup.GetComponentInChildren<PopupController>();
			StringBuilder text = new StringBuilder();
			text.Append(controller != null ? controller.Type.ToString() : popup.name);
			text.Append(":");
			foreach (SpriteText st in Build.InChildren<SpriteText>(popup))
			{
				if (!string.IsNullOrEmpty(st.Text) && Shown(st.gameObject))
				{
					text.Append(" [" + PanelView.Label(st) + "]");
				}
			}
			return text.ToString();
		}
	}
}
