/*
 * Keeps one AppController alive across scene loads and holds app-wide settings read from
 * PlayerPrefs: the market, the app ID, first-run flags, the visit count and an A/B button label.
 * Instance builds a new GameObject with this component when none is set. Awake keeps the first
 * instance, destroys any later duplicate, then runs MyAwake, which loads the stored values and
 * sets up powerups and missions. Start applies vehicle unlocks. OnApplicationPause mutes audio and
 * ends the analytics session on pause, and restores both on resume.
 */
using UnityEngine;
using DallaVo;

// This monoBehaviour should be on it's own GameObject in the first level of the game
// On first level building additional object a check to see if this Gameobject exists in the scene, if so destroy the new one
// This will allow this object to persist through each level load

public class AppController : MonoBehaviour 
{
	#region singleton setup
	
	private static volatile AppController _instance;
	private static object _lock = new object();
	
	private AppController(){}
	
	public static AppController Instance 
	{
	  get 
		{	
		if(_instance == null) 
			{
				lock(_lock) 
				{
					GameObject go = new GameObject();
					// AddComponent runs this component's Awake at once, which already stores
					// _instance and calls MyAwake, so the next line finds the same component.
					go.AddComponent<AppController>();	
					_instance = go.GetComponent<AppController>();
					// The object is named after the type, "AppController".
					go.name = _instance.GetType().ToString(); 
				}
			}
   			
			return _instance;
		}
	}
	 
	void Awake()
	{
		//mark this to be persistent
		DontDestroyOnLoad(this);
		// A second copy, such as one placed in a reloaded first level, is destroyed with its
		// GameObject and returns before MyAwake, so the stored settings load only once.
		if (_instance != null && _instance != this) 
        {
            Destroy(this.gameObject);
            return;
        }
		
		if(_instance == null)
			_instance = GetComponent<AppController>();

		MyAwake();
	}
	#endregion
	
	public enum Market{ Google, Amazon }
	private Market market = Market.Google;
	
	/// <summary>
	/// This is written to the "Version" key only when no version is stored yet, because GetInt
	/// returns 0 for a missing key.
	/// </summary>
	private int currentVersion = 5;
	
	private string versionName = "1.2.2";
	public Market GetMarket {
		get { return market; }
	}
	public string VersionName {
        get { return versionName; }
    }
	
	private bool first;
	public bool FirstTime {
        get { return first; }
        set { first = value; }
    }
	private bool firstCrash;
	public bool FirstCrash {
        get { return firstCrash; }
        set { firstCrash = value; }
    }
	private bool firstJam;
	public bool FirstJam {
        get { return firstJam; }
        set { firstJam = value; }
    }
	
	
	private bool liked;
	public bool HasLiked {
        get { return liked; }
        set { liked = value; }
    }
	
	
	
	
	private string appID;
	public string AppID {
        get { return appID; }
    }
	private string moreGamesText;
	public string MoreGamesText {
        get { return moreGamesText; }
    }
	
	private string adReminderText;
	public string ADReminderText {
        get { return adReminderText; }
    }
	
	
	
	private int gameVisits;
	/// <summary>
    /// How many times the game has been visited
    /// </summary>
    public int GameVisits
    {
        get { return gameVisits; }
        // Every assignment is saved to PlayerPrefs at once, and MyAwake reads it back on the next
        // launch.
        set { gameVisits = value; PlayerPrefs.SetInt("GameVisits", gameVisits); }
    }
	



	
	void MyAwake()
	{
		Screen.orientation = ScreenOrientation.AutoRotation;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToPortraitUpsideDown = false;
        Screen.autorotateToPortrait = false;

        NPFlurryController.Init();

        // Only Google and Amazon exist, so any market other than Google gets the Amazon ID.
        if (market == Market.Google)
        {
            appID = "YOUR_GOOGLE_PLAY_APP_ID"; //Google
        }
        else
        {
            appID = "YOUR_AMAZON_APP_ID"; //Amazon
        }
        moreGamesText = PlayerPrefs.GetString("AB_MoreGames");
        // A missing key reads as an empty string, so the label is chosen only on first launch.
        // Random.Range(0, 2) on ints returns 0 or 1, which gives each label an even chance. The
        // choice is stored and reported once, so the player keeps the same label afterwards.
        if (moreGamesText == string.Empty)
        {
            int rand = Random.Range(0, 2);
            if (rand == 0)
                moreGamesText = "MORE GAMES";
            else
                moreGamesText = "MORE FUN";
            PlayerPrefs.SetString("AB_MoreGames", moreGamesText);
            NPFlurryController.ReportSingleEvent("AB_MoreGames_" + moreGamesText);
        }
		
		//Check if first time playing this game
        if (PlayerPrefs.GetInt("FirstTime") == 0)
        {
            // A missing FirstTime key reads as 0, and nothing here writes that key, so the flag
            // stays true until some other code stores a nonzero value.
            first = true;
        }

        if (PlayerPrefs.GetInt("RealFirstTime") == 0)
        {
            PlayerPrefs.SetInt("RealFirstTime", 1);
        }
		
		if (PlayerPrefs.GetInt("FirstCrash") == 0)
        {
            firstCrash = true;
        }
		
		if (PlayerPrefs.GetInt("FirstJam") == 0)
        {
            firstJam = true;
        }
        if (PlayerPrefs.GetInt("LikedOnFacebook") != 0)
        {
            // Any nonzero stored value counts as liked.
            liked = true;
        }
		
		
		gameVisits = PlayerPrefs.GetInt("GameVisits");
		
		 // A stored version of 0 means none was saved, and it is replaced by currentVersion; any
		 // other stored version is left as it is.
		 int tempVersion = PlayerPrefs.GetInt("Version");
        //Check if this is a new version
        if (tempVersion == 0)
        {
            PlayerPrefs.SetInt("Version", currentVersion);
            tempVersion = currentVersion;
        }
		
		// Counts below 2 are reset to 3, so a missing key (0) or a 1 becomes 3, while 2 or more is
		// kept. The count is always written back.
		int tempVisitOnCount =  PlayerPrefs.GetInt("showCanAffordCount");
		if(tempVisitOnCount < 2)
			tempVisitOnCount = 3;
		PlayerPrefs.SetInt("showCanAffordCount", tempVisitOnCount);
		
		// Counts of 1 or less become 20, so a fresh install stores 20; larger values are kept.
		int tempIAPOnCount =  PlayerPrefs.GetInt("showIAPCount");
		if(tempIAPOnCount <= 1)
			tempIAPOnCount = 20;
		PlayerPrefs.SetInt("showIAPCount", tempIAPOnCount);

        // This runs as the last step of setup, after all stored values are loaded.
        PowerupManager.Instance.SetUpPowerups();
        MissionSystem.Initialize();
	}
	
	
	/// <summary>
	/// Runs after Awake, so MyAwake has finished. A vehicle is unlocked only when its exit flag
	/// equals 1 and it is not unlocked yet.
	/// </summary>
	void Start ()
    {
		//If exited to facebook == 1, unlock the bus
        if (PlayerPrefs.GetInt("ExitToFacebook") == 1 && !ShopItemHandler.Instance.IsVehicleUnlocked(ShopItemHandler.Vehicles.Bus))
        {
            ShopItemHandler.Instance.UnlockVehicle(ShopItemHandler.Vehicles.Bus);
        }
		
		//If exited to twitter == 1, unlock the three wheeler
        if (PlayerPrefs.GetInt("ExitToTwitter") == 1 && !ShopItemHandler.Instance.IsVehicleUnlocked(ShopItemHandler.Vehicles.ThreeWheeler))
        {
            ShopItemHandler.Instance.UnlockVehicle(ShopItemHandler.Vehicles.ThreeWheeler);
        }


        if (market == Market.Google)
        {
            PocketChangeAndroid.DisplayReward();
        }		
	}
	
	void OnApplicationPause (bool paused) 
	{
        if (paused)
        {
            // Pausing sets the global volume to 0 and ends the analytics session.
            AudioListener.volume = 0;
            NPFlurryController.ReportSingleEvent("App Paused");
            FlurryAndroid.onEndSession();
        }
        else
        {
            // Volume returns to 1 only when the stored Sound value is 0; otherwise it stays at 0
            // from the pause.
            if (PlayerPrefs.GetInt("Sound") == 0)
            {
                AudioListener.volume = 1;
            }
            FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
            if (market == Market.Google)
            {
                PocketChangeAndroid.DisplayReward();
            }
            NPFlurryController.ReportSingleEvent("App Resumed");
        }
    }
}
