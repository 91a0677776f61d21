/*
 * Runs in-app billing for the Google and Amazon markets as a singleton that survives scene loads.
 * Start subscribes that market's plugin events to this class's handlers and registers product
 * display names. Purchase sends a request, and the plugin later reports back through
 * purchaseSuccessfulGoogle or purchaseSuccessfulAmazon. Both funnel into PurchaseSuccessful, which
 * grants the item, records analytics, persists the first-purchase flag and shows an alert. Google
 * purchases depend on IABavailable, which only the billing-availability events set. The Instance
 * getter creates the object on first use, and Awake destroys any later duplicate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PurchaseManager : MonoBehaviour {

	/// <summary>
	/// Set by Awake of the first instance or by the Instance getter; volatile so the null check
	/// reads the latest value across threads.
	/// </summary>
	private static volatile PurchaseManager _instance;
	private static object _lock = new object();

	/// <summary>
	/// Billing availability reported by the plugin through billingAvailable; false until then, and
	/// Purchase skips Google requests while it is false.
	/// </summary>
	bool IABavailable;
	
	
	/// <summary>
	/// Whether any purchase has ever succeeded; restored from PlayerPrefs in Awake and set once in
	/// PurchaseSuccessful.
	/// </summary>
	bool purchaseMade = false;
	bool purchaseSuccess = false;
	/// <summary>
	/// Purchase does nothing while this is true; nothing in this class sets it, only callers
	/// through InPurchase.
	/// </summary>
	bool inPurchase = false;
	
	/* BEGIN IN-APP PURCAHSE VARIABLES */
	public string PICredits1 = "com.dallavo.trafficpanic4.credits1";
	public string PICredits2 = "com.dallavo.trafficpanic4.credits2";
	public string PICredits3 = "com.dallavo.trafficpanic4.credits3";
	public string PICredits4 = "com.dallavo.trafficpanic4.credits4";
	public string PICredits5 = "com.dallavo.trafficpanic4.credits5";
	public string PITapsplosions1 = "com.dallavo.trafficpanic4.tapsplosions";
	public string PITapsplosions2 = "com.dallavo.trafficpanic4.tapsplosions1";
	public string PITapsplosions3 = "com.dallavo.trafficpanic4.tapsplosions2";
	public string PITapsplosionsOffer1 = "com.dallavo.trafficpanic4.tapsplosionsoffer1";
	public string PITapsplosionsOffer2 = "com.dallavo.trafficpanic4.tapsplosionsoffer2";
	public string PILevelAll = "com.dallavo.trafficpanic4.levelall";
	public string PIUnlockAll1 = "com.dallavo.trafficpanic4.unlockall";
    public string PIUnlockAll2 = "com.dallavo.trafficpanic4.unlockall1";

    /// <summary>
    /// Maps product ids to the names shown in the success alert; filled by RetrieveProducts.
    /// </summary>
    private Dictionary<string, string> presentableNames = new Dictionary<string, string>();
	
	/* END IN-APP PURCAHSE VARIABLES */
	#region Singleton stuff
	
	private PurchaseManager() {}
	
	public bool PurchaseMade {
		get { return purchaseMade; }
	}
	
	public bool PurchaseSuccess {
		get { return purchaseSuccess; }
		set { purchaseSuccess = value; }
	}
	
	public bool InPurchase {
		get {return inPurchase; }
		set {inPurchase = value; }
	}

    /// <summary>
    /// Must run only once per instance, because Dictionary.Add throws on a repeated key. Start
    /// calls it for both markets, but only Amazon also requests item data here.
    /// </summary>
    private void RetrieveProducts() {
		
		string[] productIds = new string[13];
		productIds[0] = PICredits1;
		productIds[1] = PICredits2;
		productIds[2] = PICredits3;
		productIds[3] = PICredits4;
		productIds[4] = PICredits5;
		productIds[5] = PITapsplosions1;
		productIds[6] = PITapsplosions2;
		productIds[7] = PITapsplosions3;
		productIds[8] = PITapsplosionsOffer1;
		productIds[9] = PITapsplosionsOffer2;
		productIds[10] = PILevelAll;
		productIds[11] = PIUnlockAll1;
        productIds[12] = PIUnlockAll2;

        presentableNames.Add(PICredits1, "65,000 Credits");
        presentableNames.Add(PICredits2, "225,000 Credits");
        presentableNames.Add(PICredits3, "400,000 Credits");
        presentableNames.Add(PICredits4, "850,000 Credits");
        presentableNames.Add(PICredits5, "2,500,000 Credits");
        presentableNames.Add(PITapsplosions1, "500 Tap Bombs");
        presentableNames.Add(PITapsplosions2, "2,500 Tap Bombs");
        presentableNames.Add(PITapsplosions3, "Unlimited Tap Bombs");
        presentableNames.Add(PITapsplosionsOffer1, "750 Tap Bombs");
        presentableNames.Add(PITapsplosionsOffer2, "3,750 Tap Bombs");
        presentableNames.Add(PILevelAll, "Unlock All Scenes");
        presentableNames.Add(PIUnlockAll1, "Unlock All Scenes and Vehicles");
        presentableNames.Add(PIUnlockAll2, "Unlock All Scenes, Vehicles + Unlimited Tap Bombs");

		if (AppController.Instance.GetMarket == AppController.Market.Amazon)
		{
            AmazonIAP.initiateItemDataRequest(productIds);
		}
	}
	

	
	
	public void StartSpinnerCoroutine() {
		StartCoroutine(ShowSpinner());
	}
	
	IEnumerator ShowSpinner() {

		yield return new WaitForSeconds (0.2f);
	}
	
	

	void purchaseSuccessfulGoogle(string productIdentifier)
	{	

		
		PurchaseSuccessful(productIdentifier);

	}
	
	/// <summary>
	/// Amazon hands back a receipt; its sku is the product id that PurchaseSuccessful compares.
	/// </summary>
	void purchaseSuccessfulAmazon(AmazonReceipt receipt)
	{
		PurchaseSuccessful(receipt.sku);
	}
	
	/// <summary>
	/// Grants at most one item per call by matching the id against each product field in turn. An
	/// unknown id grants nothing but still runs the common tail below, so it sets the purchase
	/// flag, shows the alert with an empty item name and reports analytics.
	/// </summary>
	private void PurchaseSuccessful(string productIdentifier)
	{
		if (productIdentifier == PICredits1)
		{
            // An open popup routes the analytics to the separate FoL category, the same choice
            // made when the buy button was tapped.
            if (PopupManager.Instance.CurrentPopup)
            {
                NPFlurryController.ReportPieChartEvent("CoinShop FoL Actions", "Purchase Success", Instance.PICredits1);
            }
            else
            {
                NPFlurryController.ReportPieChartEvent("CoinShop Actions", "Purchase Success", PICredits1);
            }

            NPFlurryController.ReportPieChartEvent("PurchaseSuccess", "Credits", PICredits1);
            // Credit packs map to fixed amounts: 65,000, 225,000, 400,000, 850,000 and 2,500,000
            // for packs one to five.
            DallaVo.CurrencyManager.AddCurrency(65000);
		}
		else if (productIdentifier == PICredits2)
		{
            if (PopupManager.Instance.CurrentPopup)
            {
                NPFlurryController.ReportPieChartEvent("CoinShop FoL Actions", "Purchase Success", Instance.PICredits2);
            }
            else
            {
    			NPFlurryController.ReportPieChartEvent("CoinShop Actions", "Purchase Success", PICredits2);
            }
            NPFlurryController.ReportPieChartEvent("PurchaseSuccess", "Credits", PICredits2);
            DallaVo.CurrencyManager.AddCurrency(225000);
		}
		else if (productIdentifier == PICredits3)
		{
            if (PopupManager.Instance.CurrentPopup)
            {
                NPFlurryController.ReportPieChartEvent("CoinShop FoL Actions", "Purchase Success", Instance.PICredits3);
            }
            else
            {
                NPFlurryController.ReportPieChartEvent("CoinShop Actions", "Purchase Success", PICredits3);
            }
            NPFlurryController.ReportPieChartEvent("PurchaseSuccess", "Credits", PICredits3);
			DallaVo.CurrencyManager.AddCurrency(400000);
		}
		else if (productIdentifier == PICredits4)
		{
            if (PopupManager.Instance.CurrentPopup)
            {
                NPFlurryController.ReportPieChartEvent("CoinShop FoL Actions", "Purchase Success", Instance.PICredits4);
            }
            else
            {
			    NPFlurryController.ReportPieChartEvent("CoinShop Actions", "Purchase Success", PICredits4);
            }
            NPFlurryController.ReportPieChartEvent("PurchaseSuccess", "Credits", PICredits4);
            DallaVo.CurrencyManager.AddCurrency(850000);
		}
		else if (productIdentifier == PICredits5)
		{
            if (PopupManager.Instance.CurrentPopup)
            {
                NPFlurryController.ReportPieChartEvent("CoinShop FoL Actions", "Purchase Success", Instance.PICredits5);
            }
            else
            {
                NPFlurryController.ReportPieChartEvent("CoinShop Actions", "Purchase Success", PICredits5);
            }
            NPFlurryController.ReportPieChartEvent("PurchaseSuccess", "Credits", PICredits5);
			DallaVo.CurrencyManager.AddCurrency(2500000);
		}
		else if (productIdentifier == PITapsplosions1)
		{
			// Bomb packs add uses: 500 and 2,500 for the standard ids, 750 and 3,750 for the offer
			// ids; the third standard pack unlocks unlimited taps instead of adding uses.
			PowerupManager.Instance.AddUses(500);

			NPFlurryController.ReportPieChartEvent("BombShop Actions", "Purchase Success", PITapsplosions1);
            NPFlurryController.ReportPieChartEvent("PurchaseSuccess", "Taplosives", PITapsplosions1);
		}
		else if (productIdentifier == PITapsplosions2)
		{
			PowerupManager.Instance.AddUses(2500);

			NPFlurryController.ReportPieChartEvent("BombShop Actions", "Purchase Success", PITapsplosions2);
            NPFlurryController.ReportPieChartEvent("PurchaseSuccess", "Taplosives", PITapsplosions2);
		}
		else if (productIdentifier == PITapsplosions3)
		{
			ShopItemHandler.Instance.SetUnlockTaps();

			NPFlurryController.ReportPieChartEvent("BombShop Actions", "Purchase Success", PITapsplosions3);
            NPFlurryController.ReportPieChartEvent("PurchaseSuccess", "Taplosives", PITapsplosions3);
		}
		else if (productIdentifier == PITapsplosionsOffer1)
		{
			PowerupManager.Instance.AddUses(750);

			NPFlurryController.ReportPieChartEvent("BombShop FoL Actions", "Purchase Success", PITapsplosionsOffer1);
            NPFlurryController.ReportPieChartEvent("PurchaseSuccess", "Taplosives", PITapsplosionsOffer1);
		}
		else if (productIdentifier == PITapsplosionsOffer2)
		{
			PowerupManager.Instance.AddUses(3750);

			NPFlurryController.ReportPieChartEvent("BombShop FoL Actions", "Purchase Success", PITapsplosionsOffer2);
            NPFlurryController.ReportPieChartEvent("PurchaseSuccess", "Taplosives", PITapsplosionsOffer2);
		}
		else if (productIdentifier == PILevelAll)
		{
            NPFlurryController.ReportPieChartEvent("PurchaseSuccess", "Scene", "All");

			ShopItemHandler.Instance.UnlockLevels();
		}
        else if (productIdentifier == PIUnlockAll1)
        {
            NPFlurryController.ReportPieChartEvent("PurchaseSuccess", "UnlockAll", "Amount");

            ShopItemHandler.Instance.SetUnlockAll();
            // Both unlock-all products also dismiss the menu's unlock prompt after applying the
            // unlock.
            MenuNav.Instance.DismissUnlock();
        }
        else if (productIdentifier == PIUnlockAll2)
        {
            NPFlurryController.ReportPieChartEvent("PurchaseSuccess", "UnlockAllWithTap", "Amount");

            ShopItemHandler.Instance.SetUnlockAllWithTaps();
            MenuNav.Instance.DismissUnlock();
        }

		// Only the first successful purchase writes the PlayerPrefs flag and removes the ad
		// campaign; Awake reloads the flag, so later sessions skip this too.
		if (!this.purchaseMade)
		{
			PlayerPrefs.SetInt("PurchaseMade", 1);
			purchaseMade = true;
			CBManager.Instance.RemoveAdCampaign();
		}

        // Writes PlayerPrefs to disk right away so the flag survives the app being killed before
        // it quits normally.
        PlayerPrefs.Save();

		// Left true for callers to read through PurchaseSuccess; only they can reset it.
		purchaseSuccess = true;
		
		ADManager.Instance.SetHidden(true);
        string itemName = string.Empty;
        // If the id has no registered name, itemName stays empty and the alert reads "Your
        // purchase of  was successful".
        if (presentableNames.ContainsKey(productIdentifier))
        {
            presentableNames.TryGetValue(productIdentifier, out itemName);
        }
		AlertManager.ShowAlert("Purchase Success", "Your purchase of " + itemName + " was successful. Now go have some fun!", "OK");

		// After the alert, a shop offer popup may follow when the evaluation marks the player
		// eligible.
		if (PopupEvaluation.Instance.Eligible)
		{
			PopupManager.Instance.CreatePopup(PopupManager.PopupType.Shop_Offer, true, true);
		}
		
		NPFlurryManager.Instance.ReportFlurryOnPurchase(productIdentifier);
	}
	
	/// <summary>
	/// Shared by both markets' failure events; shows the plugin's error text in an alert.
	/// </summary>
	void purchaseFailed(string error)
	{
		string alertText = "Unsuccessful purchase : " + error;
		AlertManager.ShowAlert("Purchase Failed", alertText, "OK");
	}
	
	void purchaseCancelled(string error)
	{
	}
	
	void Start ()
	{	
		
		// Each market subscribes only its own plugin events, so handlers for the other market
		// never fire; any other market value subscribes nothing and registers no names.
		if (AppController.Instance.GetMarket == AppController.Market.Google)
		{
            string publicKey = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";
            IABAndroid.init(publicKey);
            // Availability arrives later through billingSupportedEvent, which sets IABavailable
            // via billingAvailable.
            IABAndroid.startCheckBillingAvailableRequest();

			IABAndroidManager.purchaseSucceededEvent += purchaseSuccessfulGoogle;
			IABAndroidManager.purchaseFailedEvent += purchaseFailed;
			IABAndroidManager.purchaseCancelledEvent += purchaseCancelled;

			IABAndroidManager.transactionsRestoredEvent += restoreTransactionsFinished;
			IABAndroidManager.transactionRestoreFailedEvent += restoreTransactionsFailed;

			IABAndroidManager.billingSupportedEvent += billingAvailable;
			RetrieveProducts();
		}
		else if (AppController.Instance.GetMarket == AppController.Market.Amazon)
		{
            AmazonIAPManager.purchaseSuccessfulEvent += purchaseSuccessfulAmazon;
            AmazonIAPManager.purchaseFailedEvent += purchaseFailed;

            // Amazon SDK availability also sets IABavailable, though Purchase does not consult it
            // for Amazon.
            AmazonIAPManager.onSdkAvailableEvent += billingAvailable;

            RetrieveProducts();	
		}
	}
	
	void Update()
	{
		
	}

	public string Price(string productIdentifier)
	{

        return string.Empty;
	}

	public string PriceWithCurrencySymbol(string productIdentifier)
	{

        return string.Empty;
	}
		
	/// <summary>
	/// A Google request goes out only when billing was reported available, else the call is
	/// silently dropped; every non-Google market is sent to Amazon without that check.
	/// </summary>
	public void Purchase(string productIdentifier)
	{	
		if(!this.inPurchase)
		{
			if (AppController.Instance.GetMarket == AppController.Market.Google)
			{
                if (IABavailable)
                {
                    IABAndroid.purchaseProduct(productIdentifier);
                }
			}
			else
			{
				AmazonIAP.initiatePurchaseRequest(productIdentifier);
			}

            // Saves PlayerPrefs whenever a request is attempted, even when the Google branch sent
            // nothing.
            PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Results come back through restoreTransactionsFinished or restoreTransactionsFailed, which
	/// Start subscribes only on the Google market.
	/// </summary>
	public void RestoreTransactions()
	{
		IABAndroid.restoreTransactions();
	}
	
	void billingAvailable(bool availability) {
        IABavailable = availability;
	}
	
	void restoreTransactionsFailed(string error)
	{
		AlertManager.ShowAlert("Failed", "Failed to restore transactions: " + error, "OK");
	}
	
	void restoreTransactionsFinished()
	{
		AlertManager.ShowAlert("Success", "Purchased items have been successfully restored.", "OK");
	}
	
	/// <summary>
	/// Lazily creates a GameObject carrying this component on first access. Adding the component
	/// runs its Awake at once, which already stores it in _instance and marks it persistent; the
	/// assignment after that reads the same component. The object is then named after the type.
	/// </summary>
	public static PurchaseManager Instance 
	{
		get { 
			if(_instance == null) {
				lock(_lock) {
					GameObject pmGO = new GameObject ();
					pmGO.AddComponent("PurchaseManager");
					
					_instance = pmGO.GetComponent<PurchaseManager>();
					pmGO.name = _instance.GetType().ToString();
					
				}
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// Keeps only the first instance: a later one destroys its own GameObject. The kept one
	/// survives scene loads and reads the PurchaseMade key, which PlayerPrefs.GetInt returns as 0
	/// when missing, so a fresh install starts false.
	/// </summary>
	void Awake() {
			// If this is the first instance, mark it to not be destroyed.
			if (_instance != null && _instance != this)
			{
				Destroy(gameObject);
			}
			else
			{
				if (_instance == null)
				{
					_instance = GetComponent<PurchaseManager>();
				}
				
				DontDestroyOnLoad(this);
				
				// Restore Purchased Status
				if (PlayerPrefs.GetInt("PurchaseMade") == 1)
				{
					purchaseMade = true;
				}
				else
				{
					purchaseMade = false;
				}
			}
	}
	#endregion

}
