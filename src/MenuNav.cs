/*
 * Drives the main menu. It moves panels through a UIPanelManager, fades the landing background and
 * loading sprites, slides a drop-down banner, and decides whether to show an interstitial ad.
 * Start branches on the static fromGame flag: coming from a game it hides the loading sprites at
 * once and snaps the background away, and otherwise it plays the landing panels. The drop-down is
 * a small state machine stepped in Update, going In, then Waiting for six seconds, then Out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuNav : MonoBehaviour 
{
	enum DropDownState
	{
		None,
		In,
		Out,
		Waiting
	}

	/// <summary>
	/// When true, Start skips the landing animation, and FadeBackground clears it 0.1 s later;
	/// ShopListController.Start also reads it.
	/// </summary>
	public static bool fromGame = false;

	[SerializeField]
	UIPanelManager pm;

	[SerializeField]
	UIPanelBase menuPanel;

	[SerializeField]
	UIPanelBase optionsPanel;
	
	[SerializeField]
	UIPanelBase shopPanel;
	
	[SerializeField]
	UIPanelBase loadingPanel;
	
	[SerializeField]
	UIPanelBase moneyPanel;

	[SerializeField]
	UIPanelBase missionsPanel;

	[SerializeField]
	UIPanelBase unlockPanel;

	[SerializeField]
	UIPanelBase landing_tyreTopPanel;

	[SerializeField]
	UIPanelBase landing_tyreBottomPanel;

	[SerializeField]
	UIPanelBase landing_leftLogoPanel;

	[SerializeField]
	UIPanelBase landing_rightLogoPanel;

	[SerializeField]
	UIPanelBase landing_startPanel;

	[SerializeField]
	GameObject go_dropDown;
	
	[SerializeField]
	Sprite backgroundSprite;
	
	[SerializeField]
	List<PackedSprite> Landing_LoadSprites;
	
	Animation menuCameraAnimation;
	/// <summary>
	/// None means hidden and idle; Update moves the banner only in In and Out.
	/// </summary>
	DropDownState dropDownState = DropDownState.None;
	
	bool dismissDropDown;
	
   	
    private static volatile MenuNav _instance;
    private static object _lock = new object();
    private MenuNav() {}
	bool unlockPanelShow = true;
	
    /// <summary>
    /// Returns the instance registered by Awake, or builds a new GameObject carrying a MenuNav and
    /// names it after the type.
    /// </summary>
    public static MenuNav Instance
    {
        get
        {
            if (_instance == null)
            {
                lock(_lock)
                {
                    GameObject singletonObj = new GameObject();
                    singletonObj.AddComponent("MenuNav");
                    _instance = singletonObj.GetComponent<MenuNav>();
                    singletonObj.name = _instance.GetType().ToString();
                }
            }
            return _instance;
        }
    }
    /// <summary>
    /// A second MenuNav destroys its whole GameObject, so the first registered one stays as
    /// Instance.
    /// </summary>
    void Awake()
    {
        if( _instance != null && _instance != this )
        {
            Destroy( this.gameObject );
            return;
        }
        
        if( _instance == null )
        {
            _instance = this.GetComponent<MenuNav>();
        }
    }

	public UIPanelBase LoadingPanel
	{
		get{ return loadingPanel; }
	}
	
	public UIPanelManager PanelManager
	{
		get{ return pm; }
	}
	
	public bool UnlockPanelShow
	{
		get{ return unlockPanelShow; }
	}

	// Use this for initialization
	void Start () 
	{
		// The Sound preference stores 0 for on and 1 for off, so |0-1| gives volume 1 and |1-1|
		// gives 0.
		AudioListener.volume = Mathf.Abs(PlayerPrefs.GetInt("Sound")-1);
		
		NPFlurryManager.Instance.EndTimer();
		menuCameraAnimation = GameObject.FindWithTag("MenuCameraAnim").GetComponent<Animation>();
		// Loading sprites vanish at once when coming from a game and fade out otherwise.
		StartCoroutine(FadeLoadingAssets(0f, fromGame));
		
		if(fromGame)
		{
			// show an ad when returning to the menu from the game
			StartCoroutine(SlightADDelay());
			StartCoroutine(FadeBackground(0, fromGame));
			
			if(pm.CurrentPanel == menuPanel)
			{
				// Returning to the menu panel puts both tyre panels at the origin directly rather
				// than animating them in.
				landing_tyreTopPanel.transform.position = landing_tyreBottomPanel.transform.position = Vector3.zero;
			}
		}
		else
		{
			BringIn_Sub_Landing();
		}
		
	}
	
	/// <summary>
	/// Waits one frame, then shows an interstitial only when no bomb offer is showing, no popup
	/// offer is eligible and this is not the first game; CBManager is tried first, and ADManager is
	/// used when it returns false.
	/// </summary>
	IEnumerator SlightADDelay()
	{
		yield return null;
		if(ShopItemHandler.Instance.bombState != ShopItemHandler.BombOfferState.Show)
		{
			if(!PopupEvaluation.Instance.Eligible)
			{
				if(!AppController.Instance.FirstTime) // don't show ad on first game
				{
					if(!CBManager.Instance.DisplayInterstitial())
					{
						ADManager.Instance.ShowInterstitial();
					}
				}
			}
		}
	}
	
	public void BringInMenu(bool forwards, bool start, bool tyres)
	{
		if(forwards)
		{
			// Forward moves bring the menu in after 0.2 s, or after 2 s from the start screen
			// while the landing panels leave and the background fades.
			float delay = 0.2f;
			if(start)
			{
				landing_leftLogoPanel.Dismiss();
				landing_rightLogoPanel.Dismiss();
				landing_startPanel.Dismiss();
				StartCoroutine(FadeBackground(1, false));
				delay = 2;
			}
			pm.Dismiss(UIPanelManager.MENU_DIRECTION.Forwards);
			StartCoroutine(BringInMenuWait(delay));
		}
		else
		{
			pm.Dismiss(UIPanelManager.MENU_DIRECTION.Forwards);
			pm.BringIn(menuPanel, UIPanelManager.MENU_DIRECTION.Backwards);
		}
		
		if(tyres)
		{
			StartCoroutine(BringInTyreWait(0));
		}
		
		ADManager.Instance.SetHidden(false);
	}
	
	IEnumerator BringInTyreWait(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		landing_tyreTopPanel.BringIn();
		landing_tyreBottomPanel.BringIn();
	}
	
	IEnumerator BringInMenuWait(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		pm.BringIn(menuPanel, UIPanelManager.MENU_DIRECTION.Forwards);
	}
	
	public void BringInOptions()
	{
		pm.Dismiss(UIPanelManager.MENU_DIRECTION.Forwards);
		pm.BringIn(optionsPanel, UIPanelManager.MENU_DIRECTION.Forwards);
	}
	
	public void BringInMissions()
	{
		landing_tyreBottomPanel.Dismiss();
		landing_tyreTopPanel.Dismiss();
		pm.Dismiss(UIPanelManager.MENU_DIRECTION.Forwards);
		pm.BringIn(missionsPanel, UIPanelManager.MENU_DIRECTION.Forwards);
	}

	public void BringInCredits()
	{
		// Freezes the menu camera animation; BringInShop(false) sets its speed back to 1.
		menuCameraAnimation[menuCameraAnimation.clip.name].speed = 0;
		pm.Dismiss(UIPanelManager.MENU_DIRECTION.Backwards);
		pm.BringIn(moneyPanel, UIPanelManager.MENU_DIRECTION.Forwards);
	}
	
	public void BringInShop(bool forwards)
	{
		// forwards
		if(forwards)
		{
			landing_tyreBottomPanel.Dismiss();
			landing_tyreTopPanel.Dismiss();
			pm.Dismiss(UIPanelManager.MENU_DIRECTION.Backwards);
			pm.BringIn(shopPanel, UIPanelManager.MENU_DIRECTION.Forwards);
		}
		else
		{
			menuCameraAnimation[menuCameraAnimation.clip.name].speed = 1;
			pm.Dismiss(UIPanelManager.MENU_DIRECTION.Forwards);
			pm.BringIn(shopPanel, UIPanelManager.MENU_DIRECTION.Backwards);
		}
		// Ads stay hidden while the shop shows; Last makes the shop reload its current tab.
		ADManager.Instance.SetHidden(true);
		ShopListController.Instance.ChangeShop(ShopListController.ShopType.Last);
	}
	
	public void BringInUnlock()
	{
		unlockPanelShow = true;
		unlockPanel.BringIn();
	}
	
	public void DismissUnlock()
	{
		unlockPanelShow = false;
		unlockPanel.Dismiss();
	}

	void BringIn_Sub_Landing()
	{
		landing_leftLogoPanel.BringIn();
		landing_rightLogoPanel.BringIn();
		landing_startPanel.BringIn();
		StartCoroutine(BringInTyreWait(1.5f));
	}

	
	/* drop down */
	public void BringInDropDown()
	{
		go_dropDown.GetComponent<DropDownController>().Evaluate();
		// The banner starts at Screen.height, at the top of the screen, so Update can slide it
		// down.
		go_dropDown.transform.position = new Vector3(0,Screen.height,go_dropDown.transform.position.z);
		dropDownState = DropDownState.In;
	}
	
	public void DismissDropDown()
	{
		// A banner that is not shown stays put; In or Waiting switches to Out.
		if(dropDownState != DropDownState.None)
		{
			dropDownState = DropDownState.Out;
		}
	}

	IEnumerator WaitToDismissDropDown()
	{
		yield return new WaitForSeconds(6);
		DismissDropDown();
	}
	void Update()
	{
		switch(dropDownState)
		{
			case DropDownState.None:
			break;
			
			case DropDownState.Waiting:
			break;
			
			// Slides down 200 units per second until it passes orthographicSize - 90, then pins it
			// there and starts the six-second timer that leads to Out.
			case DropDownState.In:
				go_dropDown.transform.Translate(Vector3.down * 200 * Time.deltaTime);
				if(go_dropDown.transform.position.y < UIController_Menu.Instance.UICamera.orthographicSize - 90)
				{
					go_dropDown.transform.position = new Vector3(go_dropDown.transform.position.x,
						UIController_Menu.Instance.UICamera.orthographicSize - 90, 
						go_dropDown.transform.position.z);
						
					dropDownState = DropDownState.Waiting;
					
					StartCoroutine(WaitToDismissDropDown());
				}
			break;
			
			// Slides up 400 units per second; once past orthographicSize it jumps 50 more units up
			// and goes idle.
			case DropDownState.Out:
				go_dropDown.transform.Translate(Vector3.up * 400 * Time.deltaTime);
				
				if(go_dropDown.transform.position.y > UIController_Menu.Instance.UICamera.orthographicSize)
				{
					go_dropDown.transform.position += Vector3.up * 50;
					dropDownState = DropDownState.None;
				}
			break;
			
			default:
			break;
		}
	}
	
	IEnumerator FadeBackground(float waitTime, bool instant)
	{
		// Instant mode clears the background, waits 0.1 s, then resets fromGame and starts the
		// menu camera animation.
		if(instant)
		{
			backgroundSprite.SetColor(new Color(1,1,1,0));
			yield return new WaitForSeconds(0.1f);
			fromGame = false;
            CameraManager.Instance.AnimateMenu();
		}
		else
		{
			yield return new WaitForSeconds(waitTime);
			// Each step lowers alpha by 0.02 and reschedules itself after 0.02 s, so from alpha 1
			// it takes 50 steps, at least one second of waits, before the camera animation starts.
			float currentAlpha = backgroundSprite.color.a;
			currentAlpha -= 0.02f;
			backgroundSprite.SetColor(new Color(1,1,1,currentAlpha));
			if(currentAlpha > 0)
			{
				StartCoroutine(FadeBackground(0.02f, false));
			}
			else
			{
                CameraManager.Instance.AnimateMenu();
			}
		}
	}
	
	IEnumerator FadeLoadingAssets(float waitTime, bool instant)
	{
		if(instant)
		{
			foreach(PackedSprite ps in Landing_LoadSprites)
			{
				ps.SetColor(new Color(1,1,1,0));
			}
		}
		else
		{
			yield return new WaitForSeconds(waitTime);
			// The first sprite's alpha stands for all of them, so the list must hold one; 0.05 per
			// step means 20 steps from alpha 1.
			float currentAlpha = Landing_LoadSprites[0].color.a;
			currentAlpha -= 0.05f;
			foreach(PackedSprite ps in Landing_LoadSprites)
			{
				ps.SetColor(new Color(1,1,1,currentAlpha));
			}
			if(currentAlpha > 0)
			{
				StartCoroutine(FadeLoadingAssets(0.02f, false));
			}
		}
	}
}
