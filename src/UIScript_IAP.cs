/*
 * Button handlers for the store: each logs an analytics tap event, then asks the PurchaseManager
 * singleton, created on first access, to buy a fixed product id. Granting happens later, when the
 * billing plugin reports success. A tap that Purchase ignores, while InPurchase is set or Google
 * billing is unavailable, still logs its event.
 */
using UnityEngine;

public class UIScript_IAP : MonoBehaviour {

    public  void UnlockAll()
	{	
        NPFlurryController.ReportPieChartEvent("Unlock All Push", "Unlock All", "Standard");
		// Success grants through SetUnlockAll and dismisses the unlock prompt; UnlockAllWithTap's
		// product uses SetUnlockAllWithTaps instead.
		PurchaseManager.Instance.Purchase(PurchaseManager.Instance.PIUnlockAll1);
	}

    public void UnlockAllWithTap()
    {
        NPFlurryController.ReportPieChartEvent("Unlock All Push", "Unlock All", "WithBombs");
        PurchaseManager.Instance.Purchase(PurchaseManager.Instance.PIUnlockAll2);
    }
	
	public void UnlockLevels()
	{
		NPFlurryController.ReportSingleEvent("Store UnlockAllLevels");
		PurchaseManager.Instance.Purchase(PurchaseManager.Instance.PILevelAll);
	}
	
	public void TapsplosionOne()
	{
		// While the bomb offer state is Show, the offer id is bought instead, granting 750 uses
		// rather than 500 on success, and the event goes to the FoL category that
		// PurchaseSuccessful also uses for that id.
		if (ShopItemHandler.Instance.bombState == ShopItemHandler.BombOfferState.Show)
		{
			NPFlurryController.ReportPieChartEvent("BombShop FoL Actions", "Offer Tapped", PurchaseManager.Instance.PITapsplosionsOffer1);
			PurchaseManager.Instance.Purchase(PurchaseManager.Instance.PITapsplosionsOffer1);			
		}
		else
		{
            NPFlurryController.ReportPieChartEvent("BombShop Actions", "Offer Tapped", PurchaseManager.Instance.PITapsplosions1);
			PurchaseManager.Instance.Purchase(PurchaseManager.Instance.PITapsplosions1);
		}
	}
	
	public void TapsplosionTwo()
	{
		// Same switch as TapsplosionOne: the offer grants 3,750 uses against 2,500 for the
		// standard pack.
		if (ShopItemHandler.Instance.bombState == ShopItemHandler.BombOfferState.Show)
		{
            NPFlurryController.ReportPieChartEvent("BombShop FoL Actions", "Offer Tapped", PurchaseManager.Instance.PITapsplosionsOffer2);
            PurchaseManager.Instance.Purchase(PurchaseManager.Instance.PITapsplosionsOffer2);
		}
		else
		{
            NPFlurryController.ReportPieChartEvent("BombShop Actions", "Offer Tapped", PurchaseManager.Instance.PITapsplosions2);
			PurchaseManager.Instance.Purchase(PurchaseManager.Instance.PITapsplosions2);
		}
	}
	
	public void TapsplosionThree()
	{
        // The third pack has no offer variant; its success unlocks unlimited taps rather than
        // adding uses.
        NPFlurryController.ReportPieChartEvent("BombShop Actions", "Offer Tapped", PurchaseManager.Instance.PITapsplosions3);
        PurchaseManager.Instance.Purchase(PurchaseManager.Instance.PITapsplosions3);
	}
	
	public void CreditsOne()
	{
        // An open popup marks the tap as coming from the FoL offer. PurchaseSuccessful makes the
        // same check on success, so both events land in one category only if the popup is still
        // open then.
        if (PopupManager.Instance.CurrentPopup)
        {
            NPFlurryController.ReportPieChartEvent("CoinShop FoL Actions", "OfferTapped", PurchaseManager.Instance.PICredits1);
        }
        else
        {
            NPFlurryController.ReportPieChartEvent("CoinShop Actions", "OfferTapped", PurchaseManager.Instance.PICredits1);
        }
        PurchaseManager.Instance.Purchase(PurchaseManager.Instance.PICredits1);
	}
	
	public void CreditsTwo()
	{
		// Same as CreditsOne with the second pack, 225,000 credits on success.
		if (PopupManager.Instance.CurrentPopup)
        {
            NPFlurryController.ReportPieChartEvent("CoinShop FoL Actions", "OfferTapped", PurchaseManager.Instance.PICredits2);
        }
        else
        {
            NPFlurryController.ReportPieChartEvent("CoinShop Actions", "OfferTapped", PurchaseManager.Instance.PICredits2);
        }
        PurchaseManager.Instance.Purchase(PurchaseManager.Instance.PICredits2);
	}
	
	public void CreditsThree()
	{
		// Third pack, 400,000 credits on success.
		if (PopupManager.Instance.CurrentPopup)
        {
            NPFlurryController.ReportPieChartEvent("CoinShop FoL Actions", "OfferTapped", PurchaseManager.Instance.PICredits3);
        }
        else
        {
            NPFlurryController.ReportPieChartEvent("CoinShop Actions", "OfferTapped", PurchaseManager.Instance.PICredits3);
        }
        PurchaseManager.Instance.Purchase(PurchaseManager.Instance.PICredits3);
	}
	
	public void CreditsFour()
	{
        // Fourth pack, 850,000 credits.
        if (PopupManager.Instance.CurrentPopup)
        {
            NPFlurryController.ReportPieChartEvent("CoinShop FoL Actions", "OfferTapped", PurchaseManager.Instance.PICredits4);
        }
        else
        {
            NPFlurryController.ReportPieChartEvent("CoinShop Actions", "OfferTapped", PurchaseManager.Instance.PICredits4);
        }
        PurchaseManager.Instance.Purchase(PurchaseManager.Instance.PICredits4);
	}
	
	public void CreditsFive()
	{
        // Fifth pack, 2,500,000 credits.
        if (PopupManager.Instance.CurrentPopup)
        {
            NPFlurryController.ReportPieChartEvent("CoinShop FoL Actions", "OfferTapped", PurchaseManager.Instance.PICredits5);
        }
        else
        {
            NPFlurryController.ReportPieChartEvent("CoinShop Actions", "OfferTapped", PurchaseManager.Instance.PICredits5);
        }
        PurchaseManager.Instance.Purchase(PurchaseManager.Instance.PICredits5);
	}
}
