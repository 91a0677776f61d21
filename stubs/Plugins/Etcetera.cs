// Stand-in for Prime31's Etcetera plugin for Android: native alert dialogs and the e-mail composer.
// The alert stays open until the host answers it (EtceteraAndroidManager.AnswerAlert), as a player would.
using UnityEngine;
using System;

public static class EtceteraAndroid
{
	public static void showAlert(string title, string message, string button)
	{
		Open(title, message, new string[] { button });
	}

	public static void showAlert(string title, string message, string button0, string button1)
	{
		Open(title, message, new string[] { button0, button1 });
	}

	static void Open(string title, string message, string[] buttons)
	{
		PluginMessages native = PluginMessages.Current;
		native.alertButtons = buttons;
		string line = "[Alert] " + title + " / " + message;
		foreach(string button in buttons)
		{
			line += " [" + button + "]";
		}
		Host.Log(line);
	}

	public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
	{
		Host.Log("[Email] to: " + toAddress + " / subject: " + subject + " / body: " + text + (isHTML ? " (html)" : ""));
	}
}

public static class EtceteraAndroidManager
{
	/// <summary>
	/// Raised with the title of the button pressed on an alert.
	/// </summary>
	public static event Action<string> alertButtonClickedEvent;

	/// <summary>
	/// Host only: the buttons of the alert on screen, or null when none is open.
	/// </summary>
	public static string[] OpenAlertButtons
	{
		get
		{
			PluginMessages native = PluginMessages.Existing;
			if(native == null || native.alertButtons == null)
			{
				return null;
			}
			return (string[])native.alertButtons.Clone();
		}
	}

	/// <summary>
	/// Host only: presses the open alert's button with that title (case is ignored). The alert closes,
	/// then alertButtonClickedEvent is raised with the button's own title. Nothing happens when no alert
	/// is open or it has no such button.
	/// </summary>
	public static void AnswerAlert(string buttonTitle)
	{
		PluginMessages native = PluginMessages.Existing;
		if(native == null || native.alertButtons == null)
		{
			Host.Log("[Alert] no alert is open");
			return;
		}
		string pressed = null;
		foreach(string button in native.alertButtons)
		{
			if(string.Equals(button, buttonTitle, StringComparison.OrdinalIgnoreCase))
			{
				pressed = button;
				break;
			}
		}
		if(pressed == null)
		{
			Host.Log("[Alert] the alert has no button \"" + buttonTitle + "\"");
			return;
		}
		// Closed before the game hears of it, so an alert the handler opens stays open.
		native.alertButtons = null;
		Host.Log("[Alert] pressed [" + pressed + "]");
		PluginMessages.Raise(alertButtonClickedEvent, pressed);
	}
}
