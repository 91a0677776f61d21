/*
 * Drives Android ads through MoPub: a single persistent instance shows a banner and requests an
 * interstitial again every 120 seconds until PurchaseManager reports a purchase. MoPub load events
 * come in through MoPubAndroidManager and set local flags. ShowInterstitial only plays an ad that
 * has already loaded. The first banner load stores a PlayerPrefs flag that marks ads as switched
 * on for later sessions. Banners are hidden when a shop, money or unlock panel, a popup or the
 * game-over screen is showing.
 */
using UnityEngine;
using System.Collections;
using System;

public class ADManager : MonoBehaviour
{	
	/// <summary>
	/// Shared by the Instance getter and Awake; whichever of them runs first fixes the one instance
	/// that survives.
	/// </summary>
	private static volatile ADManager _instance;
    private static object _lock = new object();

    private bool hasInitialized;
	private bool interstitialLoaded;
	/// <summary>
	/// Loaded from PlayerPrefs in Start and set for good by the first banner load; a missing key
	/// reads as 0, which means off.
	/// </summary>
	private bool adSwitchedOn;
	
	public bool GetInit()
	{
		return hasInitialized;
	}
   
	public bool AdsSwitchedOn
	{
		get { return adSwitchedOn; }
	}
	
	public bool InterstitialReady
	{
		get { return interstitialLoaded; }
	}
	
	/// <summary>
	/// Of these ad unit IDs, only the Android banner and interstitial IDs are passed to MoPub in
	/// this class.
	/// </summary>
	private string bannerID = "YOUR_BANNER_AD_UNIT_ID";
	private string padBannerID = "YOUR_PAD_BANNER_AD_UNIT_ID";
	private string interstitialID = "YOUR_INTERSTITIAL_AD_UNIT_ID";
	private string interstitialID_pad = "YOUR_PAD_INTERSTITIAL_AD_UNIT_ID";
	private string bannerIDAndroid = "YOUR_ANDROID_BANNER_AD_UNIT_ID";
	private string interstitialIDAndroid = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";
	
	private ADManager() { }

    /// <summary>
    /// When no instance exists, this builds a new GameObject and adds the component to it; Unity
    /// runs Awake inside AddComponent, and Awake registers the new component as _instance.
    /// </summary>
    public static ADManager Instance
    {
		get 
        {
            if(_instance == null)
            {
                lock(_lock)
                {
                    GameObject singleton = new GameObject();
                    singleton.AddComponent("ADManager");
                     _instance = singleton.GetComponent<ADManager>();
                    // Naming the object after its type makes it easy to find in the scene
                    // hierarchy.
                    singleton.name = _instance.GetType().ToString();
                }
            }
            return _instance;
        }
    }
	
	void Awake()
	{
        // Keeps the ad manager alive across scene loads, so the event subscriptions and flags
        // persist.
        DontDestroyOnLoad(this);	
		// A second copy, for example one placed in a reloaded scene, destroys itself so only the
		// first instance stays.
		if(_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }
        
        if(_instance == null)
        {
            _instance = this;
        }
	}
	
	void Start()
	{	
		MoPubAndroid.reportApplicationOpen();
		MoPubAndroidManager.onAdLoadedEvent += adViewDidLoadAdEvent;
		MoPubAndroidManager.onInterstitialLoadedEvent += interstitialDidLoadAdEvent;
		
		adSwitchedOn = PlayerPrefs.GetInt("AdsSwitchedOn") == 0 ? false : true;
	}	
	
	/// <summary>
	/// Unsubscribes from the static MoPub events so they do not keep calling a destroyed component.
	/// </summary>
	void OnDestroy()
	{
		MoPubAndroidManager.onAdLoadedEvent -= adViewDidLoadAdEvent;
		MoPubAndroidManager.onInterstitialLoadedEvent -= interstitialDidLoadAdEvent;
	}
	
	void interstitialDidLoadAdEvent()
	{
		interstitialLoaded = true;
	}
	
	/// <summary>
	/// This only ever hides the banner: in a scene whose name contains Menu it checks the current
	/// panel's name and any open popup; in other scenes it checks the game-over screen and popups.
	/// </summary>
	void adViewDidLoadAdEvent()
	{		
		if(!adSwitchedOn)
		{
			PlayerPrefs.SetInt("AdsSwitchedOn", 1);
			adSwitchedOn = true;
		}
		
		
		if(Application.loadedLevelName.Contains("Menu"))
		{
			string panelName = MenuNav.Instance.PanelManager.CurrentPanel.name;
			
			if(panelName.Contains("Shop") || panelName.Contains("Money") || panelName.Contains("Unlock") || PopupManager.Instance.CurrentPopup)
			{
				SetHidden(true);
			}
		}
		else if(GameManager.Instance.GameOverScreen || PopupManager.Instance.CurrentPopup)
		{
			SetHidden(true);
		}
	}
	

	public void InitializeAds()
	{
        // The hasInitialized guard stops repeat calls from creating more banners or starting more
        // request loops.
        if (!PurchaseManager.Instance.PurchaseMade && !hasInitialized)
        {
            hasInitialized = true;
			CreateBanner();
			StartCoroutine(WaitForInterstitial(0));
        }
	}
	
    public void CreateBanner()
    {
		MoPubAndroid.createBanner(bannerIDAndroid, false);
    }
	
	public void SetHidden(bool _state)
	{
        // Once a purchase exists, the banner is destroyed rather than hidden or shown.
        if (PurchaseManager.Instance.PurchaseMade)
        {
            MoPubAndroid.destroyBanner();
        }
        else
        {
            MoPubAndroid.hideBanner(_state);
        }
	}
	
	public void DestroyBanner()
	{
		MoPubAndroid.destroyBanner();
	}
	
	public void ShowInterstitial()
	{
        if (!PurchaseManager.Instance.PurchaseMade && interstitialLoaded)
        {
            // The flag is cleared before the ad is shown, so a second call does nothing until the
            // next load event.
            interstitialLoaded = false;
			MoPubAndroid.showInterstitalAd();
        }
	}
	
	void RequestInterstitial()
	{
		MoPubAndroid.requestInterstitalAd(interstitialIDAndroid);
	}
	
	/// <summary>
	/// InitializeAds starts this with 0, so the first request goes out at once; after that it
	/// reschedules itself, giving requests at 0, 120 and 240 seconds, until a purchase ends the
	/// chain.
	/// </summary>
	IEnumerator WaitForInterstitial(float waitTime)
	{	
		yield return new WaitForSeconds(waitTime);
		
        if (!PurchaseManager.Instance.PurchaseMade)
        {
			RequestInterstitial();
			StartCoroutine(WaitForInterstitial(120.0f));
        }
	}
}
