/*
 * Singleton that shows one popup panel at a time and fills it for a PopupType. currentPopup is the
 * shared state. CreatePopup with exists false loads and brings in a panel, but only when none is
 * held. With exists true it reconfigures the panel already held, which must exist. Dismiss applies
 * per-type side effects such as first-run flags, credits and ad visibility, then destroys the
 * panel after a delay. HiScore popups skip the dismiss animation and hand over to the game-over
 * screen instead.
 */
using UnityEngine;
using System.Collections;

public class PopupManager : MonoBehaviour
{
	/// <summary>
	/// MAX and Invalid have no case in CreatePopup, so they get only the reset layout.
	/// </summary>
	public enum PopupType
	{
		Shop_Classic,
		Shop_Historic,
		Shop_Tourist,
		Tutorial_1,
		Tutorial_2,
		Tutorial_Crash,
		Tutorial_Jam,
		HiScore,
		Twitter,
		Shop_Offer,
		Shop_Coins,
		Shop_Miss,
		Shop_Tutorial,
		MAX,
		Invalid,
	};
	
	//instancing
	private static volatile PopupManager _instance;
	private static object _lock = new object();
	
	private PopupManager() {}
	
	/// <summary>
	/// Loaded popup panel. A non-null value blocks new popups until DestroyPanel destroys it, after
	/// which Unity's equality reports it as null.
	/// </summary>
	private GameObject currentPopup = null;
	
	#region Interface
	/// <summary>
	/// Lazily creates a GameObject carrying this component and names it after the type. Awake then
	/// keeps the first instance as the singleton.
	/// </summary>
	public static PopupManager Instance
	{
		get
		{
			if(_instance == null)
			{
				lock(_lock)
				{
					GameObject go = new GameObject();
					go.AddComponent("PopupManager");
					_instance = go.GetComponent<PopupManager>();
					go.name = _instance.GetType().ToString();
				}
			}
			
			return _instance;
		}
	}
	
	void Awake()
	{
		DontDestroyOnLoad(this);
		// A second PopupManager, for example one placed in a later scene, destroys its own
		// GameObject so the static instance stays unique.
		if(_instance != null && _instance != this)
		{
			Destroy(this.gameObject);
			return;
		}else if(_instance == null){
			_instance = GetComponent<PopupManager>();
		}
	}

	/// <summary>
	/// True while a popup panel is held, including during the delay before DestroyPanel removes it.
	/// </summary>
	public bool CurrentPopup
	{
		get
		{
			return currentPopup != null ? true : false;
		}
	}
	#endregion
	
	/// <summary>
	/// The exists flag chooses between loading a fresh panel and refilling the current one. leftBtn
	/// only sets the left button's default visibility; some types override it afterwards.
	/// </summary>
	public void CreatePopup(PopupType type, bool exists, bool leftBtn)
	{
		if(!exists)
		{
			if(currentPopup != null)
			{
				// A popup is already up, so this request is dropped with no queueing and no change
				// to the visible one.
				return;
			}else{
				currentPopup = UILoad.LoadGO(UILoad.Type.Popup);
				currentPopup.GetComponent<UIPanel>().BringIn();
			}
		}
		
		// Every popup type is driven through this one PopupController found under the panel.
		PopupController controller = currentPopup.GetComponentInChildren<PopupController>();
		
		controller.Type = type;
		
		// The layout is reset to the standard view with all text cleared before each type's case
		// runs. This matters when exists is true and a previous type's state would otherwise
		// remain.
		controller.GO_StandardParent.SetActiveRecursively(true);
		controller.GO_HiscoreParent.SetActiveRecursively(false);
		controller.GO_OffersParent.SetActiveRecursively(false);
		controller.GO_CurrencyParent.SetActiveRecursively(false);
		
		if(!leftBtn)
		{
			controller.GO_LeftButton.SetActiveRecursively(false);
		}else{
			controller.GO_LeftButton.SetActiveRecursively(true);
		}
		
		controller.Txt_HalfDescription.Text = "";
		controller.Txt_QuaterDescription.Text = "";
		controller.Txt_FullDescription.Text = "";
		controller.Txt_LeftButton_Helvetica.Text = "";
		controller.Txt_LeftButton.Text = "";
		controller.Txt_RightButton_Helvetica.Text = "";
		controller.Txt_RightButton.Text = "";
		controller.Txt_FullDescription.SetCharacterSize(20);
		
		// Frame 0 is the default icon; only the Twitter case picks a different frame.
		controller.PS_IconImage.PlayAnim(0);

		// Ads stay hidden while any popup is up. Dismiss makes them visible again in Game scenes
		// that are not showing game over.
		ADManager.Instance.SetHidden(true);
		
		switch(type)
		{
		case PopupType.Shop_Classic:
			controller.PS_MainImage.PlayAnim(type.ToString());
			controller.Txt_MainImageTxt.Text = "CLASSIC";
			controller.Txt_Title.Text = "IT'S CLASSIC";
			// The offset is added to the current position, not assigned. Refilling the same panel
			// with this type again would move the text up another 16 units.
			controller.Txt_HalfDescription.transform.localPosition += Vector3.up * 16;
			controller.Txt_HalfDescription.Text = "Cause carnage in Classic London! Try to:\n\n- Detonate a Petrol Station!\n- Collapse some scaffolding!\n- Set fire to The Queen's Victory!\n\nUnlock now and cause carnage in the Classic scene!";
			// N0 adds group separators and drops decimals; for example, 15000 shows as 15,000
			// under an English culture.
			controller.Txt_RightButton_Helvetica.Text = ShopPrices.GetLevelPrice(ShopItemHandler.Levels.Classic, false).ToString("N0");
			break;
		case PopupType.Shop_Historic:
			controller.PS_MainImage.PlayAnim(type.ToString());
			controller.Txt_MainImageTxt.Text = "HISTORIC";
			controller.Txt_Title.Text = "MAKE HISTORY";
			controller.Txt_HalfDescription.transform.localPosition += Vector3.up * 16;
			controller.Txt_HalfDescription.Text = "Re-write history (or just blow some of it up) by:\n\n- Shattering Big Ben!\n- Knocking over Nelson's Column!\n- Collapsing the London Tower!\n\nUnlock now and cause carnage in the Historic scene!";
			controller.Txt_RightButton_Helvetica.Text = ShopPrices.GetLevelPrice(ShopItemHandler.Levels.Historic, false).ToString("N0");
			break;
		case PopupType.Shop_Tourist:
			controller.PS_MainImage.PlayAnim(type.ToString());
			controller.Txt_MainImageTxt.Text = "TOURIST";
			controller.Txt_Title.Text = "FLASH, FLASH";
			controller.Txt_HalfDescription.transform.localPosition += Vector3.up * 16;
			controller.Txt_HalfDescription.Text = "Give the Tourists something to photograph by:\n\n- Blowing up Battersea!\n- Rolling the London Wheel!\n- Smashing up the Subway!\n\nUnlock now and cause carnage in the Tourist scene!";
			controller.Txt_RightButton_Helvetica.Text = ShopPrices.GetLevelPrice(ShopItemHandler.Levels.Tourist, false).ToString("N0");
			break;
		case PopupType.Tutorial_1:
			controller.PS_MainImage.PlayAnim(type.ToString());
			controller.Txt_MainImageTxt.Text = "GET ACROSS";
			controller.Txt_Title.Text = "AIM OF THE GAME";
			controller.Txt_HalfDescription.Text = "Keep the traffic flowing as long as you can to win Credits.\n\nPlus...you can earn Credits by causing spectacular crashes too!";
			controller.Txt_RightButton.Text = "NEXT...";
			break;
		case PopupType.Tutorial_2:
			controller.PS_MainImage.PlayAnim(type.ToString());
			controller.Txt_MainImageTxt.Text = "TAP TO CHANGE";
			controller.Txt_Title.Text = "HOW TO PLAY";
			controller.Txt_HalfDescription.Text = "Tap the screen anywhere to change the lights.\n\nIt's game over if you crash or cause a Traffic Jam!";
			controller.Txt_RightButton.Text = "START";
			break;
		case PopupType.Tutorial_Crash:
			controller.PS_MainImage.PlayAnim(type.ToString());
			controller.Txt_MainImageTxt.Text = "USE TAP BOMBS";
			controller.Txt_Title.Text = "CRASH-TASTIC";
			controller.Txt_HalfDescription.Text = "Now you've crashed, tap the road or vehicles to cause bonus explosions and carnage.";
			controller.Txt_RightButton.Text = "CONTINUE";
			break;
		case PopupType.Tutorial_Jam:
			controller.PS_MainImage.PlayAnim(type.ToString());
			controller.Txt_MainImageTxt.Text = "TRAFFIC JAM";
			controller.Txt_Title.Text = "STUCK IN A JAM";
			controller.Txt_HalfDescription.Text = "If the traffic takes too long to cross, you get a Traffic Jam!\n\nTry to keep the traffic flowing for maximum points.";
			controller.Txt_RightButton.Text = "CONTINUE";
			break;
		// HiScore replaces the standard content with the hiscore group and hides both buttons.
		case PopupType.HiScore:
			controller.GO_HiscoreParent.SetActiveRecursively(true);
			controller.PS_MainImage.transform.parent.gameObject.SetActiveRecursively(false);
			controller.GO_RightButton.SetActiveRecursively(false);
			controller.GO_LeftButton.SetActiveRecursively(false);
			// The title is raised 50 units relative to its current position to sit above the score
			// group.
			controller.Txt_Title.transform.localPosition += Vector3.up * 50;
			
			// A new best score shows that score. Otherwise the best damage is shown, prefixed with
			// "@".
			if(ChallengeManager.Instance.NewBestScore)
			{
				controller.Txt_Title.Text = "AWESOME SCORE!";
				controller.Txt_HiDescription.Text = CopyScript.Instance.GetHiscore.popupScoreDescription;
				controller.Txt_HiScore.Text = ChallengeManager.Instance.BestScore.ToString("N0");
			}else{
				controller.Txt_Title.Text = "EXPLOSIVE SCORE!";
				controller.Txt_HiDescription.Text = CopyScript.Instance.GetHiscore.popupDamageDescription;
				controller.Txt_HiScore.Text = "@" + ChallengeManager.Instance.BestDamage.ToString("N0");
			}
			break;
		case PopupType.Twitter:
			controller.PS_MainImage.transform.parent.gameObject.SetActiveRecursively(false);
			string statusText = string.Empty;
			// If the scene is neither the menu nor a game-over screen, statusText stays empty and the
			// icon keeps frame 0 from above.
			if(Application.loadedLevelName.Contains("Menu"))
			{
				statusText = CopyScript.Instance.GetTwitter.androidMenuStatus;
				controller.PS_IconImage.PlayAnim(1);
			}else if(Application.loadedLevelName.Contains("Game") && GameManager.Instance.GameOverScreen){
				statusText = string.Format(CopyScript.Instance.GetTwitter.androidMissionStatus, MissionSystem.GetMissionDescription(SocialNetworkingManager.Instance.PostingMissionIndex));
				// Mission image IDs are shifted up by one, so image ID 0 plays icon frame 1.
				controller.PS_IconImage.PlayAnim(MissionSystem.GetMissionImageID(SocialNetworkingManager.Instance.PostingMissionIndex) + 1);
			}
			controller.Txt_QuaterDescription.SetCharacterSize(30.0f);
			controller.Txt_QuaterDescription.Text = statusText;
			controller.Txt_Title.Text = "SHARE ON TWITTER";
			controller.Txt_RightButton.Text = "TWEET";
			break;
		case PopupType.Shop_Tutorial:
			controller.PS_MainImage.PlayAnim("Bike");
			controller.Txt_MainImageTxt.Text = "BIKE";
			controller.Txt_Title.Text = "FREE CREDITS";
			controller.Txt_HalfDescription.Text = "Welcome to the Upgrades Store!\n\nThis is where you unlock your new vehicles and City locations.\n\nYou seem nice. Take this 1,500 Credits and go unlock the Bike!";
			controller.Txt_RightButton.Text = "COLLECT";
			break;
		// The offer uses the separate offers layout. The three text groups are turned off first,
		// and the evaluated PopupType then turns exactly one back on.
		case PopupType.Shop_Offer:
			
			controller.GO_OffersParent.SetActiveRecursively(true);
			controller.GO_StandardParent.SetActiveRecursively(false);
			
			controller.Offers_GO_MissionTextParent.SetActiveRecursively(false);
			controller.Offers_GO_HiscoreTextParent.SetActiveRecursively(false);
			controller.Offers_GO_RandomTextParent.SetActiveRecursively(false);
			
			string offeredItemName = PopupEvaluation.Instance.OfferedItem.name;
			
			// Each item picks one of three image slots by name: the three level names use slot
			// three, the listed vehicles use slot two, and anything else uses slot one. The other
			// two slots are deactivated.
			if(offeredItemName == "Classic" || offeredItemName == "Historic" || offeredItemName == "Tourist")
			{
				controller.PS_ShopImageOne.gameObject.SetActiveRecursively(false);
				controller.PS_ShopImageTwo.gameObject.SetActiveRecursively(false);
				controller.PS_ShopImageThree.PlayAnim(offeredItemName);
			}else if(offeredItemName == "Tractor" || offeredItemName == "Transporter" || offeredItemName == "WhiteVan" || offeredItemName == "Digger" || offeredItemName == "FireworksTruck" || offeredItemName == "JetCar" || offeredItemName == "IceCreamVan" || offeredItemName == "CementMixer")
			{
				controller.PS_ShopImageOne.gameObject.SetActiveRecursively(false);
				controller.PS_ShopImageThree.gameObject.SetActiveRecursively(false);
				controller.PS_ShopImageTwo.PlayAnim(offeredItemName);
			}else{
				controller.PS_ShopImageTwo.gameObject.SetActiveRecursively(false);
				controller.PS_ShopImageThree.gameObject.SetActiveRecursively(false);
				controller.PS_ShopImageOne.PlayAnim(offeredItemName);
			}
			switch(PopupEvaluation.Instance.PopupType)
			{
			case PopupEvaluation.Type.Mission:
				controller.Offers_GO_MissionTextParent.SetActiveRecursively(true);
				controller.Offers_Txt_Mission.Text = PopupEvaluation.Instance.OfferedItem.presentableName + " discount!";
				break;
			// Hiscore and Hidamage offers share the same text group and wording.
			case PopupEvaluation.Type.Hiscore:
				controller.Offers_GO_HiscoreTextParent.SetActiveRecursively(true);
				controller.Offers_Txt_Hiscore.Text = "Congratulations! Your hi-score has just unlocked a BIG discount!";
				break;
			case PopupEvaluation.Type.Hidamage:
				controller.Offers_GO_HiscoreTextParent.SetActiveRecursively(true);
				controller.Offers_Txt_Hiscore.Text = "Congratulations! Your hi-score has just unlocked a BIG discount!";
				break;
			case PopupEvaluation.Type.Rand:
				controller.Offers_GO_RandomTextParent.SetActiveRecursively(true);
				controller.Offers_Txt_Random.Text = "Congratulations! You have just unlocked a BIG discount!";
				break;
			}
			
			controller.Offers_Txt_Was.Text = "WAS :   " + PopupEvaluation.Instance.OfferedItem.price.ToString("N0");
			controller.Offers_Txt_Now.Text = "NOW :   " + PopupEvaluation.Instance.OfferedItem.discountedPrice.ToString("N0");
			// The strike line is 14 units per character of the unformatted price. For example,
			// 15000 has 5 characters, giving a 70 by 2 line; separators from the N0 text above are
			// not counted.
			controller.Offers_PS_WasStrike.SetSize(14 * PopupEvaluation.Instance.OfferedItem.price.ToString().Length, 2);
			
			controller.Offers_Txt_LeftButton.Text = "MISS OUT";
			controller.Offers_Txt_RightButton.Text = "GET IT";
			break;
		case PopupType.Shop_Coins:
			controller.GO_CurrencyParent.SetActiveRecursively(true);
			controller.GO_RightButton.SetActiveRecursively(false);
			controller.PS_MainImage.transform.parent.gameObject.SetActiveRecursively(false);
			controller.Txt_Title.Text = "NOT ENOUGH CREDITS";
			break;
		// Shop_Miss repeats the offer layout and slot choice for the same OfferedItem but always
		// asks for confirmation, with NO and YES buttons.
		case PopupType.Shop_Miss:
			controller.GO_OffersParent.SetActiveRecursively(true);
			controller.GO_StandardParent.SetActiveRecursively(false);
			
			controller.Offers_GO_MissionTextParent.SetActiveRecursively(false);
			controller.Offers_GO_HiscoreTextParent.SetActiveRecursively(false);
			controller.Offers_GO_RandomTextParent.SetActiveRecursively(false);
			
			string missedItemName = PopupEvaluation.Instance.OfferedItem.name;
			
			if(missedItemName == "Classic" || missedItemName == "Historic" || missedItemName == "Tourist")
			{
				controller.PS_ShopImageOne.gameObject.SetActiveRecursively(false);
				controller.PS_ShopImageTwo.gameObject.SetActiveRecursively(false);
				controller.PS_ShopImageThree.PlayAnim(missedItemName);
			}else if(missedItemName == "Tractor" || missedItemName == "Transporter" || missedItemName == "WhiteVan" || missedItemName == "Digger" || missedItemName == "FireworksTruck" || missedItemName == "JetCar" || missedItemName == "IceCreamVan" || missedItemName == "CementMixer")
			{
				controller.PS_ShopImageOne.gameObject.SetActiveRecursively(false);
				controller.PS_ShopImageThree.gameObject.SetActiveRecursively(false);
				controller.PS_ShopImageTwo.PlayAnim(missedItemName);
			}else{
				controller.PS_ShopImageTwo.gameObject.SetActiveRecursively(false);
				controller.PS_ShopImageThree.gameObject.SetActiveRecursively(false);
				controller.PS_ShopImageOne.PlayAnim(missedItemName);
			}
			
			controller.Offers_GO_RandomTextParent.SetActiveRecursively(true);
			controller.Offers_Txt_Random.Text = "Are you sure you want to miss this one time offer?";
			
			controller.Offers_Txt_Was.Text = "WAS :   " + PopupEvaluation.Instance.OfferedItem.price.ToString("N0");
			controller.Offers_Txt_Now.Text = "NOW :   " + PopupEvaluation.Instance.OfferedItem.discountedPrice.ToString("N0");
			controller.Offers_PS_WasStrike.SetSize(14 * PopupEvaluation.Instance.OfferedItem.price.ToString().Length, 2);
			
			controller.Offers_Txt_LeftButton.Text = "NO";
			controller.Offers_Txt_RightButton.Text = "YES";
			break;
		}
	}
	
	/// <summary>
	/// Does nothing when no popup is held. Only non-HiScore types animate out, record their
	/// first-run state and restore ads.
	/// </summary>
	public void Dismiss()
	{
		if(currentPopup != null)
		{
			PopupController controller = currentPopup.GetComponentInChildren<PopupController>();
			
			if(controller.Type != PopupType.HiScore)
			{
				currentPopup.GetComponent<UIPanel>().Dismiss();
				
				// Both tutorial pages only write the FirstTime pref. AppController.FirstTime is
				// cleared only when the shop tutorial is dismissed.
				if(controller.Type == PopupType.Tutorial_1 || controller.Type == PopupType.Tutorial_2)
				{
					PlayerPrefs.SetInt("FirstTime", 1);
				}else if(controller.Type == PopupType.Shop_Tutorial){
					AppController.Instance.FirstTime = false;
					// Grants the 1,500 credits promised in the shop tutorial text and refreshes
					// the shop's credit label to match.
					DallaVo.CurrencyManager.AddCurrency(1500);
					UIController_Menu.Instance.ShopCurrencyText.Text = DallaVo.CurrencyManager.GetCurrency().ToString("N0");
				}else if(controller.Type == PopupType.Tutorial_Crash){
					AppController.Instance.FirstCrash = false;
					PlayerPrefs.SetInt("FirstCrash", 1);
				}else if(controller.Type == PopupType.Tutorial_Jam){
					AppController.Instance.FirstJam = false;
					PlayerPrefs.SetInt("FirstJam", 1);
				}
				
				// Ad visibility is changed only in Game scenes. In other scenes ads stay hidden as
				// CreatePopup left them.
				if(Application.loadedLevelName.Contains("Game"))
				{
					if(GameManager.Instance.GameOverScreen)
					{
						ADManager.Instance.SetHidden(true);
					}else{
						ADManager.Instance.SetHidden(false);
					}
				}
				
				controller.Dismiss();
				// The one-second wait gives the panel time to dismiss before it is destroyed. New
				// popups stay refused until then.
				StartCoroutine(DestroyPanel(1));
			}else{
				// HiScore panels are destroyed with no wait and no dismiss animation, then the
				// game-over screen is brought in.
				StartCoroutine(DestroyPanel(0));
				GameNav.Instance.BringInGameOver();
			}
		}
	}
	
	/// <summary>
	/// Destroys whatever currentPopup holds when the wait ends. CreatePopup with exists false is
	/// refused in the meantime, so this is the same panel unless it was refilled in place.
	/// </summary>
	IEnumerator DestroyPanel(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		Destroy(currentPopup);
	}
}
