/*
 * Refreshes the currency label after a successful purchase. It uses the same lazily created,
 * persistent singleton setup as the ad manager. Update polls PurchaseManager's success flag every
 * frame and clears it after each refresh, so each purchase triggers one label update.
 */
using UnityEngine;
using DallaVo;

public class MoneyController : MonoBehaviour 
{
	public SpriteText currencyTxt;

	public SpriteText itemTextOne;
	public SpriteText itemTextTwo;
	public SpriteText itemTextThree;
	public SpriteText itemTextFour;
	public SpriteText itemTextFive;
	
	bool pricesRetrieved;
	
	/// <summary>
	/// Set either by the Instance getter or by the first Awake; any later copy destroys itself.
	/// </summary>
	private static volatile MoneyController _instance;
    private static object _lock = new object();
	
    private MoneyController() { }

    public static MoneyController Instance
    {
		get 
        {
            if(_instance == null)
            {
                lock(_lock)
                {
                    GameObject singleton = new GameObject();
                    singleton.AddComponent("MoneyController");
                     _instance = singleton.GetComponent<MoneyController>();
                    singleton.name = _instance.GetType().ToString();
                }
            }
            return _instance;
        }
    }
	
	void Awake()
	{
        // Keeps this object alive across scene loads.
        DontDestroyOnLoad(this);	
		if(_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }
        
        if(_instance == null)
        {
            _instance = this.GetComponent<MoneyController>();
        }
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Clearing the flag consumes it, so if another component also polls PurchaseSuccess, only
		// the first one to see it acts.
		if(PurchaseManager.Instance.PurchaseSuccess)
		{
			// Formatted with N0, so the label shows the whole amount with group separators.
			currencyTxt.Text = CurrencyManager.GetCurrency().ToString("N0");
			
			PurchaseManager.Instance.PurchaseSuccess = false;
		}
	}
	
	
}
