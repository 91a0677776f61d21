/*
 * Shows native Android alerts through EtceteraAndroid and turns the plugin's click callback into
 * an EventHandler notification with AlertEventArgs. Callers register with SetDelegate, then call
 * ShowAlert. After the first click, both the handlers and the plugin subscription are cleared, so
 * each handler fires for one alert only.
 */
using UnityEngine;
using DallaVo;
using System;

sealed public class AlertManager : SingletonBase<AlertManager>
{
	public string actionTitle;
	
	public event EventHandler alertButtonClicked;
	
	private AlertManager() { }
	
	public static void SetDelegate(EventHandler ehandler)
	{
        Instance.alertButtonClicked += ehandler;
	}
	
	public static void ShowAlert(string title, string message, string buttonTitle1)
	{	
		Instance.actionTitle = null;
		
		EtceteraAndroidManager.alertButtonClickedEvent += Instance.alertViewClickedButton;
		
		 EtceteraAndroid.showAlert(title, message, buttonTitle1);
	}
	
	public static void ShowAlert(string title, string message, string buttonTitle0, string buttonTitle1)
	{	
		// The second button's title is remembered so the click handler can tell which button was
		// pressed.
		Instance.actionTitle = buttonTitle1;
		
		EtceteraAndroidManager.alertButtonClickedEvent += Instance.alertViewClickedButton;
		EtceteraAndroid.showAlert(title, message, buttonTitle0, buttonTitle1);
	}
	
	public void alertViewClickedButton(string buttonTitle)
	{
        if(alertButtonClicked != null)
        {
			int index = 0;
			
			// With buttons "No" and "Yes", clicking "Yes" gives index 1 and "No" gives 0; the
			// one-button form sets actionTitle to null, so its button always gives 0.
			if(actionTitle != null && actionTitle == buttonTitle)
			{
				index = 1;
			}

			AlertEventArgs args = new AlertEventArgs(buttonTitle, index);
			alertButtonClicked(this, args);
        }

        EtceteraAndroidManager.alertButtonClickedEvent -= alertViewClickedButton;
        alertButtonClicked = null;
	}
}
