/*
 * Fills a UIScrollList with item prefabs for one of three shop tabs (vehicles, cities, bombs) and
 * steers it with held arrow buttons. ChangeShop saves the snapped index of the tab being left,
 * rebuilds the list and scrolls to the new tab's stored index. Start seeds those indices from a
 * first-game tutorial or from FindRandomScroll, then opens a tab and may raise an offer or
 * MenuNav's drop-down. Update repeats a one-item scroll every 0.15 s while an arrow is held.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ShopListController : MonoBehaviour
{
	public List<GameObject> VehicleItemPrefabs
	{
		get { return vehicleItemPrefabs; }
	}
	
	public List<GameObject> CityItemPrefabs
	{
		get { return cityItemPrefabs; }
	}

	public ShopType Type
	{
		get { return currentType; }
		set { currentType = value; }
	}

	public enum ShopType
	{
		Vehicle,
		City,
		Bomb,
		Last
	}

	
////// internal vars for this UIController:
	UIScrollList list;
	
	[SerializeField]
	List<GameObject> vehicleItemPrefabs;
	
	[SerializeField]
	List<GameObject> cityItemPrefabs;
	
	[SerializeField]
	List<GameObject> bombItemPrefabs;
	
	ShopType currentType;
	
	[SerializeField]
	SpriteText allLevelText;
	
	[SerializeField]
	PackedSprite PS_vehiclesTab;

	[SerializeField]
	PackedSprite PS_scenesTab;
	
	[SerializeField]
	PackedSprite PS_bombsTab;

	/// <summary>
	/// The index that ChangeShop scrolls to and that the arrows step in Update.
	/// </summary>
	int itemIndex = 1;

	[SerializeField]
	UIActionBtn left;

	[SerializeField]
	UIActionBtn right;

	/// <summary>
	/// Seconds between repeated one-item scrolls while an arrow is held.
	/// </summary>
	float scrollInterval = 0.15f;
	float currentScrollInterval;

	bool buttonScroll;

	bool pricesRetrieved;
	/// <summary>
	/// Read once in Start to choose offer evaluation and the drop-down, then reset to false there.
	/// </summary>
	public static bool shopIsActive = false;
	
	[SerializeField]
	SpriteText txt_bombOne;
	
	[SerializeField]
	SpriteText txt_bombTwo;
	
	[SerializeField]
	SpriteText txt_bombThree;
	
	/// <summary>
	/// Remembered scroll position per tab; ChangeShop writes the outgoing tab's index here and
	/// reads the incoming one.
	/// </summary>
	public int vehicleSnappedItem = 1;
	public int citySnappedItem = 1;
	public int bombSnappedItem = 1;

	[SerializeField]
	UIPanelBase panel_currency;

	/// <summary>
	/// Cleared once the last city entry has been removed, so CheckUnlockAllLevels removes it only
	/// once.
	/// </summary>
	bool unlockAllLevelsIncluded = true;
	
	/// <summary>
	/// Opens the bomb tab on the next Start and is cleared there.
	/// </summary>
	public static bool bombActive = false;
	
	bool started = false;
	bool currencyIn = false;
	
    private static volatile ShopListController _instance;
    private static object _lock = new object();
    private ShopListController() { }
    public static ShopListController Instance
    {
        get
        {
            if (_instance == null)
            {
                lock(_lock)
                {
                    GameObject singletonObj = new GameObject();
                    singletonObj.AddComponent("ShopListController");
                    _instance = singletonObj.GetComponent<ShopListController>();
                    singletonObj.name = _instance.GetType().ToString();
                }
            }
            return _instance;
        }
    }
    void Awake()
    {
        if( _instance != null && _instance != this )
        {
            Destroy( this.gameObject );
            return;
        }
        
        if( _instance == null )
        {
            _instance = this.GetComponent<ShopListController>();
        }
        MyAwake();
    }
	
	void MyAwake () 
	{
		list = GetComponent<UIScrollList>();
	}

	void OnEnable()
	{
		// The currency panel comes back only after Start has run, and at most once, since nothing
		// shown resets currencyIn.
		if(started && !currencyIn)
		{
			StartCoroutine(BringInCurrency(1));
		}
	}
	void Start () 
	{
		started = true;
		
		if(MenuNav.fromGame)
		{
			StartCoroutine(BringInCurrency(0.4f));
		}

		// A first game returning from play opens the vehicle tab at index 2 and shows the shop
		// tutorial instead of random positions.
		if(AppController.Instance.FirstTime && MenuNav.fromGame)
		{
			vehicleSnappedItem = 2;
			ChangeShop(ShopType.Vehicle);
			// show shop tutorial
			PopupManager.Instance.CreatePopup(PopupManager.PopupType.Shop_Tutorial, false,false);
			shopIsActive = false;
		}
		else
		{
			FindRandomScroll();
			
			// A pending bomb request or a shown bomb offer opens the bomb tab; otherwise the city
			// tab opens, and after a game an eligible offer takes precedence over the drop-down.
			if(bombActive || ShopItemHandler.Instance.bombState == ShopItemHandler.BombOfferState.Show)
			{
			    bombActive = false;
				ChangeShop(ShopType.Bomb);
			}
			else
			{
				ChangeShop(ShopType.City);
				if(MenuNav.fromGame)
				{
					if(shopIsActive)
					{
						PopupEvaluation.Instance.Evaluate();
					}
				
					if(PopupEvaluation.Instance.Eligible)
					{
						EvaluateCategory();
						PopupEvaluation.Instance.ShowOffer();
					}
					else if(!AppController.Instance.FirstTime && shopIsActive)
					{
					    MenuNav.Instance.BringInDropDown();
					}
					shopIsActive = false;
				}
			}
		}
	}
	
	public void ChangeShop(ShopType type)
	{
		// save off old index of old shop
		if(list.SnappedItem != null)
		{
			switch(currentType)
			{
				case ShopType.Vehicle:
					vehicleSnappedItem = list.SnappedItem.Index;
					break;
				case ShopType.City:
					citySnappedItem = list.SnappedItem.Index;
					break;
				case ShopType.Bomb:
					bombSnappedItem = list.SnappedItem.Index;
					break;
				default:
					break;
								
			}
		}
		
		list.ClearList(false);

		// Last reloads the current tab; for example, BringInShop uses it to reopen the shop on
		// whatever tab it had.
		if(type != ShopType.Last)
		{
			currentType = type;
		}
		else
		{
			type = currentType;
		}

		// Runs after currentType is updated, so the last city entry is removed before the city
		// prefabs are added.
		CheckUnlockAllLevels();

		switch(type)
		{
			case ShopType.City:
				itemIndex = citySnappedItem;
				UIController_Menu.Instance.TabHighlight.transform.localPosition = new Vector3(0, 160, 20);
				for(int i = 0; i < cityItemPrefabs.Count; i++)
				{
					list.AddItem(cityItemPrefabs[i]);
				}
				PS_scenesTab.PlayAnim("ON");
				PS_vehiclesTab.PlayAnim("OFF");
				PS_bombsTab.PlayAnim("OFF");
			break;
			
			case ShopType.Vehicle:
				itemIndex = vehicleSnappedItem;
				UIController_Menu.Instance.TabHighlight.transform.localPosition = new Vector3(-300, 160, 20);
				for(int i = 0; i < vehicleItemPrefabs.Count; i++)
				{
					list.AddItem(vehicleItemPrefabs[i]);
				}
				PS_vehiclesTab.PlayAnim("ON");
				PS_scenesTab.PlayAnim("OFF");
				PS_bombsTab.PlayAnim("OFF");
			break;
			
			case ShopType.Bomb:
				itemIndex = bombSnappedItem;
				UIController_Menu.Instance.TabHighlight.transform.localPosition = new Vector3(285, 160, 20);
				for(int i = 0; i < bombItemPrefabs.Count; i++)
				{
					list.AddItem(bombItemPrefabs[i]);
				}
				PS_bombsTab.PlayAnim("ON");
				PS_vehiclesTab.PlayAnim("OFF");
				PS_scenesTab.PlayAnim("OFF");
				
			break;
			
			default:
			break;
		}
		
		// Time 0 jumps straight to the stored index without animating.
		list.ScrollToItem(itemIndex, 0);
	}

	void EvaluateCategory()
	{
		if(PopupEvaluation.Instance.OfferedItem.category == ShopItemHandler.Item.Category.Vehicle)
		{
			for(int i = 0; i < vehicleItemPrefabs.Count; i++)
			{
				UIScript_ShopItem component = vehicleItemPrefabs[i].GetComponentInChildren<UIScript_ShopItem>();
				if(component != null)
				{
					// Items are matched by comparing the enum name with the offered item's name
					// string.
					if(component.VehicleType.ToString() == PopupEvaluation.Instance.OfferedItem.name)
					{
						vehicleSnappedItem = i;
						ChangeShop(ShopType.Vehicle);
						break;
					}
				}
			}
		}
		else
		{
			for(int i = 0; i < cityItemPrefabs.Count; i++)
			{
				UIScript_ShopItem component = cityItemPrefabs[i].GetComponentInChildren<UIScript_ShopItem>();
				if(component != null)
				{
					if(component.LevelType.ToString() == PopupEvaluation.Instance.OfferedItem.name)
					{
						citySnappedItem = i;
						// The city tab may already show: Last as the old tab keeps ChangeShop from
						// saving the shown item over the offered one.
						currentType = ShopType.Last;
						ChangeShop(ShopType.City);
						break;
					}
				}
			}
		}
	}

	void FindRandomScroll()
	{
		// get a list of all locked vehicles
		List<int> indexes = new List<int>();
		for(int i = 0; i < vehicleItemPrefabs.Count; i++)
		{
			UIScript_ShopItem component = vehicleItemPrefabs[i].GetComponentInChildren<UIScript_ShopItem>();
			if(component != null)
			{
				// Only locked items priced above zero count, so free or owned ones are picked only
				// when no such candidate exists.
				if(!component.IsUnlocked && component.Price > 0)
				{
					indexes.Add(i);
				}
			}
		}
		
		if(indexes.Count > 0)
		{
			vehicleSnappedItem = indexes[UnityEngine.Random.Range(0,indexes.Count)];
			indexes.Clear();
		}
		else
		{
			// Random.Range with ints excludes the upper bound, so this picks 0 to Count-1.
			vehicleSnappedItem = UnityEngine.Random.Range(0, vehicleItemPrefabs.Count);	
		}
		
		// get a list of all locked levels
		for(int i = 0; i < cityItemPrefabs.Count; i++)
		{
			UIScript_ShopItem component = cityItemPrefabs[i].GetComponentInChildren<UIScript_ShopItem>();
			if(component != null)
			{
				if(!component.IsUnlocked && component.Price > 0)
				{
					indexes.Add(i);
				}
			}
		}
		if(indexes.Count > 0)
		{
			citySnappedItem = indexes[UnityEngine.Random.Range(0,indexes.Count)];
		}
		else
		{
			citySnappedItem = UnityEngine.Random.Range(0, cityItemPrefabs.Count);	
		}

		bombSnappedItem = UnityEngine.Random.Range(0, bombItemPrefabs.Count);
	}

	public void CheckUnlockAllLevels()
	{
		if(currentType == ShopType.City && unlockAllLevelsIncluded)
		{
			// The final city prefab is dropped only when Classic, Historic and Tourist are all
			// unlocked.
			if(ShopItemHandler.Instance.IsLevelUnlocked(ShopItemHandler.Levels.Classic) && 
			   ShopItemHandler.Instance.IsLevelUnlocked(ShopItemHandler.Levels.Historic) && 
			   ShopItemHandler.Instance.IsLevelUnlocked(ShopItemHandler.Levels.Tourist))
			{
				// For example, 5 city entries with citySnappedItem 4 become 4 entries, and the
				// index moves to 3.
				unlockAllLevelsIncluded = false;
				// remove from prefab list
				cityItemPrefabs.RemoveAt(cityItemPrefabs.Count-1);
				// A stored index on the removed entry moves to the new last one.
				if(citySnappedItem >= cityItemPrefabs.Count)
					citySnappedItem = cityItemPrefabs.Count-1;
			}			
		}
	}

	IEnumerator BringInCurrency(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		currencyIn = true;
		panel_currency.BringIn();
	}

	// Update is called once per frame
	void Update () 
	{
		// With one item or none, both arrows are hidden and nothing scrolls.
		if(list.Count > 1)
		{	
			if(list.SnappedItem != null)
			{
				itemIndex = list.SnappedItem.Index;
			}
			
			if(left.controlState == UIButton.CONTROL_STATE.ACTIVE)
			{
				if(itemIndex > 0)
				{
					if(!buttonScroll)
					{
						buttonScroll = true;
						// The first frame of a hold resyncs itemIndex with the snapped item before
						// stepping.
						itemIndex = list.SnappedItem.Index;
					}
					currentScrollInterval += Time.deltaTime;
					if(currentScrollInterval > scrollInterval)
					{
						currentScrollInterval = 0;
						itemIndex--;
						// Each step scrolls one item over 0.15 s and plays the backward sound;
						// holding left on item 3 reaches 0 after three steps.
						list.ScrollToItem(itemIndex, scrollInterval);
						Controller_Menu.Instance.AS_Backward.Play();
					}
				}
			}
			else if(right.controlState == UIButton.CONTROL_STATE.ACTIVE)
			{
				if(itemIndex < list.Count - 1)
				{
					if(!buttonScroll)
					{
						buttonScroll = true;
						itemIndex = list.SnappedItem.Index;
					}
					currentScrollInterval += Time.deltaTime;
					if(currentScrollInterval > scrollInterval)
					{
						currentScrollInterval = 0;
						itemIndex++;
						list.ScrollToItem(itemIndex, scrollInterval);
						Controller_Menu.Instance.AS_Forward.Play();
					}
				}
			}
			else
			{
				// Setting the timer to scrollInterval on release makes the next press step at
				// once, since 0.15 plus deltaTime exceeds 0.15 on its first frame.
				currentScrollInterval = scrollInterval;
				list.RepositionItems();
				buttonScroll = false;
			}

			if(list.SnappedItem != null)
			{			
				// The arrows hide at the ends: left on index 0, right on the last index.
				if(list.SnappedItem.Index == 0)
				{
					left.gameObject.active = false;
				}
				else
				{
					left.gameObject.active = true;
				}
				if(list.SnappedItem.Index == list.Count - 1)
				{
					right.gameObject.active = false;
				}
				else
				{
					right.gameObject.active = true;
				}
			}
		}
		else
		{
			if(left.gameObject.active || right.gameObject.active) 
			{
				left.gameObject.active = false;
				right.gameObject.active = false;
			}
		}
	}
}
