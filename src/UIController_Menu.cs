/*
 * Holds the menu's UI references and the sound toggle, reached through the Instance singleton. On
 * Awake it loads the Sound preference, moves the small more-games button when ads may show, and
 * destroys the object tagged Landing; setting SoundOn writes the preference back and swaps the on
 * and off icons.
 */
using UnityEngine;

public class UIController_Menu : MonoBehaviour 
{
	/// <summary>
	/// Setting this always calls ToggleSound, which stores the choice and updates the volume and
	/// icons.
	/// </summary>
	public bool SoundOn
	{
		get{ return soundOn; }
		set
		{
			soundOn = value;
			ToggleSound();
		}
	}
	
	public GameObject UnlockAllButton
	{
		get{ return go_unlockAllButton; }
	}
	
	public SpriteText ShopCurrencyText
	{
		get{ return shopCurrencyText; }
		set{ shopCurrencyText = value; }
	}

	public SpriteText CreditsCurrencyText
	{
		get{ return creditsCurrencyText; }
		set{ creditsCurrencyText = value; }
	}
	
	public PackedSprite TabHighlight
	{
		get{ return tabHighlight; }
	}
	
	public Camera UICamera
	{
		get{ return uiCamera; }
	}
	
	public UIManager UIManager_Menu
	{
		get{ return uiManager; }
	}

	[SerializeField]
	Camera uiCamera;

	[SerializeField]
	UIManager uiManager;
	
	[SerializeField]
	GameObject go_soundOn;
	
	[SerializeField]
	GameObject go_soundOff;
				
	[SerializeField]
	GameObject go_unlockAllButton;
	
	[SerializeField]
	SpriteText shopCurrencyText;
	
	[SerializeField]
	SpriteText creditsCurrencyText;
	
	[SerializeField]
	PackedSprite tabHighlight;

	[SerializeField]
	GameObject go_moreGamesSmall;
	
	
	bool soundOn = true;
	
	
    private static volatile UIController_Menu _instance;
    private static object _lock = new object();
    private UIController_Menu() { }
    public static UIController_Menu Instance
    {
        get
        {
            if (_instance == null)
            {
                lock(_lock)
                {
                    GameObject singletonObj = new GameObject();
                    singletonObj.AddComponent("UIController_Menu");
                    _instance = singletonObj.GetComponent<UIController_Menu>();
                    singletonObj.name = _instance.GetType().ToString();
                }
            }
            return _instance;
        }
    }
    void Awake()
    {
        // Duplicates destroy their GameObject before MyAwake, so only the registered instance
        // loads settings.
        if( _instance != null && _instance != this )
        {
            Destroy( this.gameObject );
            return;
        }
        
        if( _instance == null )
        {
            _instance = this.GetComponent<UIController_Menu>();
        }
        MyAwake();
    }
	
	// Use this for initialization
	void MyAwake () 
	{
		int soundFX = PlayerPrefs.GetInt("Sound");
		// A stored 0 means sound on; volume |0-1| is 1 and |1-1| is 0.
		soundOn = soundFX == 0 ? true : false;
		AudioListener.volume = Mathf.Abs(soundFX-1);
		
		TouchManager _touchManager = TouchManager.Instance;
		
		// Moves the button 30 units down in its screen placement when no purchase was made or ads
		// are on.
		if(!PurchaseManager.Instance.PurchaseMade || ADManager.Instance.AdsSwitchedOn)
		{
			go_moreGamesSmall.GetComponent<EZScreenPlacement>().screenPos.y -= 30;
		}
		
		// Removes the landing object once the menu controller wakes.
		Destroy(GameObject.FindWithTag("Landing"));
	}
	
	void ToggleSound()
	{
		AudioListener.volume = soundOn ? 1 : 0;
		
		// Writes 0 for on and 1 for off, the encoding that MenuNav.Start and MyAwake read back.
		int soundFX = soundOn ? 0 : 1;
		PlayerPrefs.SetInt("Sound", soundFX);
		
		if(soundOn)
		{
			go_soundOff.active = false;
			go_soundOn.active = true;
		}
		else
		{
			go_soundOn.active = false;
			go_soundOff.active = true;
		}
	}
}
