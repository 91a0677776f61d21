using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/* The InitialMenuPanelController serves the purpose of managing the initial
 * active panel depending on where the player is coming from.
 * - Coming from a level, we never need to see landing or main panels
 * - Coming from the landing panel, we need to start on the landing panel
 * - Coming from the main panel, we go back to the main panel
 */
public class InitialMenuPanelController : MonoBehaviour
{
	[SerializeField]
	UIPanel landingPanel;
	[SerializeField]
	UIPanel mainPanel;
	[SerializeField]
	UIPanel shopPanel;
	[SerializeField]
	UIPanel creditsPanel;
	
	/// <summary>
	/// Only the landing flag starts true, so the first time the menu is enabled it opens on the
	/// landing panel. Callers set exactly one flag before the menu is enabled again.
	/// </summary>
	public static bool landingActive = true;
	
	public static bool mainActive = false;
	public static bool shopVehicleActive = false;
	public static bool shopBombActive = false;
	public static bool creditsActive = false;

	private void OnEnable()
	{
		// This is the fallback when no flag is set, for example after the previous OnEnable
		// cleared them all.
		UIPanelBase initialPanel = landingPanel;
		
		if (landingActive)
		{
			initialPanel = landingPanel;
			ADManager.Instance.SetHidden(false);
		}
		else if (mainActive)
		{
			initialPanel = mainPanel;	
            ShopListController.shopIsActive = false;
            ADManager.Instance.SetHidden(false);
        }
        else if (shopVehicleActive || shopBombActive)
        {
			// StartCoroutine runs the coroutine synchronously up to its first yield.
			// ShopListController's flags are therefore already set when BringInImmediate shows the
			// shop.
			StartCoroutine(SetShopActive());
			initialPanel = shopPanel;
			ADManager.Instance.SetHidden(true);
		}
		else if (creditsActive)
		{
            Animation camAnim = GameObject.FindWithTag("MenuCameraAnim").GetComponent<Animation>();
            // A speed of zero freezes the menu camera animation on its current frame while the
            // credits are shown.
            camAnim[camAnim.clip.name].speed = 0f;

            ShopListController.shopIsActive = false;
			initialPanel = creditsPanel;
            ADManager.Instance.SetHidden(true);
		}

        // Every entry point except landing counts as coming back from the game.
        if (initialPanel != landingPanel)
        {
            MenuNav.fromGame = true;
        }
		
		this.GetComponent<UIPanelManager>().BringInImmediate(initialPanel);
			
		// The flags are consumed here. Unless a caller sets one again, the next enable falls back
		// to the landing panel.
		creditsActive = shopBombActive = shopVehicleActive = landingActive = mainActive = false;
	}

	IEnumerator SetShopActive()
	{
		if (shopBombActive)
		{
			ShopListController.bombActive = true;
		}

        ShopListController.shopIsActive = true;
		yield return null;
	}
}
