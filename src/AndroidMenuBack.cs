using UnityEngine;
using System.Diagnostics;
using System;

public class AndroidMenuBack : MonoBehaviour {
	
	UIPanelManager pm;
	
	void Start () {
		pm = GetComponent<UIPanelManager>();
	}

	// Update is called once per frame
	void Update () 
	{
#if !UNITY_IPHONE
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			string panelName = pm.CurrentPanel.name;
			switch(panelName)
			{
				case "Menu":
					AlertManager.SetDelegate(Alert_AndroidBack);
					AlertManager.ShowAlert("Quit Traffic Panic London", "Are you sure you want to quit?", "No", "Yes");
					break;
				case "Shop":
					if(MenuNav.Instance.UnlockPanelShow)
						MenuNav.Instance.DismissUnlock();
                    else
                        MenuNav.Instance.BringInMenu(false, false, true);
					break;
				case "Money":
					MenuNav.Instance.BringInShop(false);
					break;
                case "Missions":
                    MenuNav.Instance.BringInMenu(true, false, true);
                    break;
				case "Options":
					MenuNav.Instance.BringInMenu(true, false, false);
					break;
				default:
					break;
			}
		}

#endif
	}
	
	void Alert_AndroidBack(object sender, EventArgs e)
	{
		AlertEventArgs args = (AlertEventArgs)e;
		
		if(args.buttonIndex == 1)
		{
            PlayerPrefs.Save();
			Process.GetCurrentProcess().Kill();	
		}
    }
}
