/*
 * Carries the clicked alert button's title and its index, 0 or 1.
 */
using System;
using UnityEngine;

public class AlertEventArgs : System.EventArgs
{
	public string buttonTitle;
	public int buttonIndex;
	
	
	public AlertEventArgs(string buttonTitle, int buttonIndex)
	{
		this.buttonTitle = buttonTitle;
		this.buttonIndex = buttonIndex;
	}
}
