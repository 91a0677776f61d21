// What the player sees beyond the panels, read for the example's reports: the open alert, the panels shown
// outside a panel manager, the game's score and its message line, the menu's drop-down notice.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class PluginView
{
	// The open alert as Etcetera's stand-in showed it ("title / message [buttons]"), or null.
	public static string OpenAlert()
	{
		string[] buttons = EtceteraAndroidManager.OpenAlertButtons;
		if (buttons == null)
		{
			return null;
		}
		for (int i = Host.Output.Count - 1; i >= 0; i--)
		{
			string line = Host.Output[i];
			if (line.StartsWith("[Alert] ") && line.Contains(" / "))
			{
				return line.Substring("[Alert] ".Length);
			}
		}
		return "[" + string.Join("] [", buttons) + "]";
	}

	// Panels showing that no panel manager moves (landing pieces, loading screen, shop overlays).
	public static List<string> ShownPanels()
	{
		List<string> shown = new List<string>();
		foreach (GameObject go in Host.Objects)
		{
			if (go == null || go.GetComponent<UIPanelBase>() == null || !go.active)
			{
				continue;
			}
			Transform parent = go.transform.parent;
			if (parent == null || parent.GetComponent<UIPanelManager>() != null || go.GetComponent<UIPanelManager>() != null)
			{
				// Root panels are popups (reported as the popup); a manager's own panels are reported as its panel.
				continue;
			}
			shown.Add(go.name);
		}
		return shown;
	}
}

public static class PanelView
{
	// "Name: text", or the text alone for a line named "Text" (a button's label).
	public static string Label(SpriteText text)
	{
		string line = text.Text.Replace("\n", " / ");
		string name = text.gameObject.name;
		return name == "Text" ? line : name + ": " + line;
	}

	// The texts a panel shows, in order: of a scroll list only the item it rests on.
	public static string Texts(GameObject panel)
	{
		List<string> texts = new List<string>();
		Collect(panel, texts);
		return texts.Count == 0 ? "" : " [" + string.Join("] [", texts.ToArray()) + "]";
	}

	static void Collect(GameObject go, List<string> texts)
	{
		if (!go.active)
		{
			return;
		}
		SpriteText text = go.GetComponent<SpriteText>();
		if (text != null && !string.IsNullOrEmpty(text.Text))
		{
			texts.Add(Label(text));
		}
		UIScrollList list = go.GetComponent<UIScrollList>();
		if (list != null)
		{
			if (list.SnappedItem != null)
			{
				texts.Add(list.SnappedItem.gameObject.name.Replace("(Clone)", "") + " (" + (list.SnappedItem.Index + 1) + " of " + list.Count + ")");
				Collect(list.SnappedItem.gameObject, texts);
			}
			return;
		}
		foreach (Transform child in go.transform)
		{
			Collect(child.gameObject, texts);
		}
	}
}

public static class GameView
{
	// The round's score while a game scene runs (with the damage score once there is one), else null.
	public static string Score()
	{
		GameManager game = (GameManager)Commands.Static(typeof(GameManager), "_instance");
		if (game == null)
		{
			return null;
		}
		string score = game.Score.ToString("N0", CultureInfo.InvariantCulture);
		if (game.DamageScore > 0)
		{
			score += ", damage " + game.DamageScore.ToString("N0", CultureInfo.InvariantCulture);
		}
		if (game.GameOver)
		{
			score += game.TrafficJam ? " (traffic jam)" : " (crash)";
		}
		return score;
	}

	// Which player lane has the green light (the lane its traffic does not stop for), while a game scene runs.
	public static string Lights()
	{
		GameManager game = (GameManager)Commands.Static(typeof(GameManager), "_instance");
		if (game == null || game.playerLanes.Length == 0)
		{
			return null;
		}
		return game.ShouldStop(game.playerLanes[0]) ? "lane 0 red, lane 1 green" : "lane 0 green, lane 1 red";
	}

	// Text lines the game shows over the play: the game's message line, the menu's drop-down notice.
	public static List<string> Messages()
	{
		List<string> messages = new List<string>();
		TextManager text = (TextManager)Commands.Static(typeof(TextManager), "_instance");
		SpriteText message = text == null ? null : (SpriteText)Build.Get(text, "txt_message");
		if (message != null && Commands.Shown(message.gameObject) && message.Text.Length > 0)
		{
			messages.Add(message.Text);
		}
		UIController_Game game = (UIController_Game)Commands.Static(typeof(UIController_Game), "_instance");
		// The mission-complete banner while it is below its place at the top edge (dropped in, or on its way).
		GameObject banner = game == null ? null : game.GO_MissionPopup;
		if (banner != null && banner.active && banner.transform.position.y < game.UICamera.orthographicSize - 1f)
		{
			messages.Add("mission banner:" + PanelView.Texts(banner));
		}
		foreach (GameObject go in Host.Objects)
		{
			if (go == null || !go.active || go.GetComponent<DropDownController>() == null)
			{
				continue;
			}
			UIController_Menu ui = (UIController_Menu)Commands.Static(typeof(UIController_Menu), "_instance");
			float top = ui != null && ui.UICamera != null ? ui.UICamera.orthographicSize : Screen.height * 0.5f;
			if (go.transform.position.y < top)
			{
				SpriteText line = go.GetComponentInChildren<SpriteText>();
				if (line != null && !string.IsNullOrEmpty(line.Text))
				{
					messages.Add("drop-down: " + line.Text);
				}
			}
		}
		return messages;
	}
}
