/*
 * Builds and persists the shop catalogue of vehicles and scene levels as one list of Item structs,
 * one entry per enum value of each category. The constructor reads unlocked and selected flags
 * from PlayerPrefs, under "UnlockedItem" or "SelectedItem" followed by the enum name, prices each
 * entry through ShopPrices, picks one level and sorts the list by price. After that, each change
 * writes its PlayerPrefs key and copies the edited struct back into the list, because the list
 * holds values. Several vehicles can be selected at once, while SelectLevel moves the level
 * selection to a single level. Lookups search by type because sorting reorders the list.
 */
using UnityEngine;
using System.Collections.Generic;
using DallaVo;

public sealed class ShopItemHandler : SingletonBase<ShopItemHandler>
{
    /// <summary>
    /// MAX is not a vehicle: loops run from 0 to MAX - 1, and level entries carry MAX as their
    /// vehicleType. Saved keys use the value's name, so renaming a value loses the unlocks already
    /// saved under it.
    /// </summary>
    public enum Vehicles
    {
        //bonus: free 
        Bike,
        ThreeWheeler,
        Micro,
        Taxi,
        HippieVan,
        WhiteVan,
        Luxury,
        Sports,
        SuperLuxury,
        Limo,
        Tractor,
        Truck,
        Bus,
        Transporter,
        Tank,
        Ambulance,
        FireEngine,
        Police,
        FuelTanker,
        Digger,
        FireworksTruck,
        JetCar,
        IceCreamVan,
        CementMixer,
        MAX
    }

    /// <summary>
    /// As with Vehicles, MAX closes the loops, and vehicle entries carry it as their levelType,
    /// which is how the level methods skip them.
    /// </summary>
    public enum Levels
    {
        RandomLevel,
        Traditional,
        Classic,
        Historic,
        Tourist,
        MAX
    }

	public enum BombOfferState 
	{
		None,
		Waiting,
		Show
	}
	public BombOfferState bombState;

    /// <summary>
    /// A struct, so reading shopItems[i] gives a copy. Every method that changes an item edits a
    /// local and writes it back through the list indexer, or the change is lost.
    /// </summary>
    public struct Item
    {
        public enum Category
        {
            Level,
            Vehicle
        }

        /// <summary>
        /// Selected is the first member, so a new Item starts as Selected until state is assigned.
        /// </summary>
        public enum State
        {
            Selected,
            Unlocked,
            Locked
        }

        public Category category;
        public Vehicles vehicleType;
        public Levels levelType;
        public State state;

        public string name;
        public string presentableName;
        public int price;
        public int discountedPrice;
    }

    private bool unlockAll = false;
    private bool unlockTaps = false;
    private bool unlockAllWithTaps = false;
    private bool unlockAllLevels = false;
    /// <summary>
    /// Holds one entry per vehicle and one per level; after AffordableItems runs it is in ascending
    /// price order, not enum order.
    /// </summary>
    private List<Item> shopItems = new List<Item>();

    /// <summary>
    /// MAX means nothing was unlocked through the popup; this class only stores the value.
    /// </summary>
    private Vehicles vUnlockedThruPopup = Vehicles.MAX;
    private Levels lUnlockedThruPopup = Levels.MAX;

    /// <summary>
    /// The enum name of the level most recently chosen by SelectLevel; it stays empty until the
    /// constructor's SelectLevel call.
    /// </summary>
    private string selectedLevel = string.Empty;

	private ShopItemHandler()
	{
        //Create vehicle items list
        for (int i = 0; i < (int)Vehicles.MAX; i++)
        {
            Item item = new Item();

            item.category = Item.Category.Vehicle;
            item.levelType = Levels.MAX;

            item.vehicleType = (Vehicles)i;
            item.name = item.vehicleType.ToString();

            // Both prices come back as positive amounts, and types without a listed price get 0.
            item.price = ShopPrices.GetVehiclePrice(item.vehicleType, false);
            item.discountedPrice = ShopPrices.GetVehiclePrice(item.vehicleType, true);

            //get whether the item is unlocked
            bool unlocked = (PlayerPrefs.GetInt("UnlockedItem" + item.vehicleType.ToString()) == 1) ? true : false;

            // GetInt returns 0 for a missing key, so on a first run every vehicle starts Locked;
            // only a stored 1 counts as unlocked or selected.
            if (unlocked == true)
            {
                //get whether the item is selected
                bool selected = (PlayerPrefs.GetInt("SelectedItem" + item.vehicleType.ToString()) == 1) ? true : false;

                if (selected == true)
                {
                    item.state = Item.State.Selected;
                }
                else
                {
                    item.state = Item.State.Unlocked;
                }
            }
            else
            {
                item.state = Item.State.Locked;
            }

            //assign a name that can be printed to the game showing what 
            //it is (no _ chars)
            switch (item.vehicleType)
            {
                case Vehicles.Bike:
                    item.presentableName = item.name;
                    break;
                case Vehicles.ThreeWheeler:
                    item.presentableName = "3Wheeler";
                    break;
                case Vehicles.Micro:
                    item.presentableName = "Micro Car";
                    break;
                case Vehicles.Taxi:
                    item.presentableName = item.name;
                    break;
                case Vehicles.HippieVan:
                    item.presentableName = "Hippie Van";
                    break;
                case Vehicles.WhiteVan:
                    item.presentableName = "White Van";
                    break;
                case Vehicles.Luxury:
                    item.presentableName = "Luxury Car";
                    break;
                case Vehicles.Sports:
                    item.presentableName = "Sports Car";
                    break;
                case Vehicles.SuperLuxury:
                    item.presentableName = "Super Luxury Car";
                    break;
                case Vehicles.Limo:
                    item.presentableName = item.name;
                    break;
                case Vehicles.Transporter:
                    item.presentableName = "Car Transporter";
                    break;
                case Vehicles.Tractor:
                    item.presentableName = item.name;
                    break;
                case Vehicles.Truck:
                    item.presentableName = item.name;
                    break;
                case Vehicles.Bus:
                    item.presentableName = item.name;
                    break;
                case Vehicles.Tank:
                    item.presentableName = item.name;
                    break;
                case Vehicles.Ambulance:
                    item.presentableName = item.name;
                    break;
                case Vehicles.FireEngine:
                    item.presentableName = "Fire Engine";
                    break;
                case Vehicles.Police:
                    item.presentableName = "Police Car";
                    break;
                case Vehicles.FuelTanker:
                    item.presentableName = "Fuel Tanker";
                    break;
                case Vehicles.Digger:
                    item.presentableName = item.name;
                    break;
                case Vehicles.FireworksTruck:
                    item.presentableName = "Fireworks Truck";
                    break;
                case Vehicles.JetCar:
                    item.presentableName = "Jet Car";
                    break;
                case Vehicles.IceCreamVan:
                    item.presentableName = "Ice Cream Van";
                    break;
                case Vehicles.CementMixer:
                    item.presentableName = "Cement Mixer";
                    break;
                default:
                    item.presentableName = item.name;
                    break;
            }

            shopItems.Add(item);
        }

        // Fallback level selected when no level has a saved selection.
        Levels level = Levels.Traditional;

        // At this point the list holds only vehicle entries, whose levelType is MAX, so this check
        // finds no Traditional entry and both unlocks run on every construction. They only write
        // PlayerPrefs here, because SelectLevel has no level entries yet to change, and the level
        // loop below then reads those keys as unlocked.
        if (IsLevelUnlocked(Levels.Traditional) == false)
        {
            //unlock level types: traditional and random level
            UnlockLevel(Levels.RandomLevel);
            UnlockLevel(Levels.Traditional);
        }

        //Create level items list
        for (int i = 0; i < (int)Levels.MAX; i++)  //init type
        {
            Item item = new Item();

            item.category = Item.Category.Level;
            item.vehicleType = Vehicles.MAX;

            item.levelType = (Levels)i;
            // Both names start as the enum name; the switch below overrides three of them, so
            // RandomLevel and Traditional keep it.
            item.name = item.presentableName = item.levelType.ToString();

            item.price = ShopPrices.GetLevelPrice(item.levelType, false);
            item.discountedPrice = ShopPrices.GetLevelPrice(item.levelType, true);

            //get whether the item is unlocked
            bool unlocked = (PlayerPrefs.GetInt("UnlockedItem" + item.levelType.ToString()) == 1) ? true : false;

            if (unlocked == true)
            {
                //get whether the item is selected
                bool selected = (PlayerPrefs.GetInt("SelectedItem" + item.levelType.ToString()) == 1) ? true : false;

                if (selected == true)
                {
                    // state is left at its default, Selected. If several levels have a saved
                    // selection, the last one in enum order wins, and the SelectLevel call below
                    // turns the others back to Unlocked.
                    level = item.levelType;
                }
                else
                {
                    item.state = Item.State.Unlocked;
                }
            }
            else
            {
                item.state = Item.State.Locked;
            }

            //assign a name that can be printed to the game
            //showing what it is (no _ chars)
            switch (item.levelType)
            {
                case Levels.Classic:
                    item.presentableName = "Classic Scene";
                    break;
                case Levels.Historic:
                    item.presentableName = "Historic Scene";
                    break;
                case Levels.Tourist:
                    item.presentableName = "Tourist Scene";
                    break;
            }

            shopItems.Add(item);
        }

        //Select initial level
        SelectLevel(level);

        //Cheats
        int cheat = PlayerPrefs.GetInt("UnlockAll");
        // Any nonzero saved value counts as on. These flags are only loaded here and do not change
        // any item states.
        unlockAll = (cheat == 0) ? false : true;

        cheat = PlayerPrefs.GetInt("UnlockTaps");
        unlockTaps = (cheat == 0) ? false : true;

        cheat = PlayerPrefs.GetInt("UnlockAllWithTaps");
        unlockAllWithTaps = (cheat == 0) ? false : true;

        // The count is discarded; the call is made for its side effect of sorting the list by
        // price.
        AffordableItems();
	}

    public Vehicles VUnlockedThruPopup
    {
        get { return vUnlockedThruPopup; }
        set { vUnlockedThruPopup = value; }
    }

    public Levels LUnlockedThruPopup
    {
        get { return lUnlockedThruPopup; }
        set { lUnlockedThruPopup = value; }
    }

    public string SelectedLevel
    {
        get { return selectedLevel; }
    }

    /// <summary>
    /// These setters persist 1 or 0 and update the field, but do not unlock anything; SetUnlockAll,
    /// SetUnlockTaps and UnlockLevels change the items.
    /// </summary>
    public bool UnlockAllLevels
    {
        get { return unlockAllLevels; }
        set
        {
            unlockAllLevels = value;

            PlayerPrefs.SetInt("UnlockAllLevels", ((value) ? 1 : 0));
        }
    }

    public bool UnlockAll
    {
        get { return unlockAll; }
        set
        {
            unlockAll = value;

            PlayerPrefs.SetInt("UnlockAll", ((value) ? 1 : 0));
        }
    }

    public bool UnlockTaps
    {
        get { return unlockTaps; }
        set
        {
            unlockTaps = value;

            PlayerPrefs.SetInt("UnlockTaps", ((value) ? 1 : 0));
        }
    }

    public bool UnlockAllWithTaps
    {
        get { return unlockAllWithTaps; }
        set
        {
            unlockAllWithTaps = value;

            PlayerPrefs.SetInt("UnlockAllWithTaps", ((value) ? 1 : 0));
        }
    }

    /// <summary>
    /// The getter returns the live list, so callers that change it change the handler's state; the
    /// setter swaps in a new list without sorting it or reading PlayerPrefs.
    /// </summary>
    public List<Item> ShopItems
    {
        get { return shopItems; }
        set
        {
            shopItems = value;
        }
    }

    /// <summary>
    /// Sorts shopItems by price (cheapest first) and counts locked,
    /// nonzero-priced items whose price leaves a positive balance.
    /// </summary>
    public int AffordableItems()
    {
        // Bubble sort: each pass swaps out-of-order neighbours and counts the pairs already in
        // order. Equal prices count as in order, so ties are never swapped and the loop can
        // finish. When a pass finds all Count - 1 pairs in order, sorting stops; an empty or
        // one-item list stops after one pass because 0 >= Count - 1.
        bool sorted = false;

        do
        {
            int numSortedElements = 0;

            for (int i = 1; i < ShopItems.Count; i++)
            {
                if (ShopItems[i - 1].price > ShopItems[i].price)
                {
                    Item temp = ShopItems[i - 1];

                    ShopItems[i - 1] = ShopItems[i];

                    ShopItems[i] = temp;
                }
                else
                {
                    numSortedElements += 1;
                }
            }

            if (numSortedElements >= ShopItems.Count - 1)
            {
                sorted = true;
            }
        } while (!sorted);

        // Example with 10000 currency: a locked item priced 5000 counts; one priced 10000 does
        // not, because the remaining balance must stay above zero. Free items such as Bike are
        // skipped by the price check.
        int numAffordableItems = 0;

        for (int i = 0; i < shopItems.Count; i++)
        {
            //if I have enough cash for this item, continue
            if (CurrencyManager.GetCurrency() - shopItems[i].price > 0)
            {
                if (shopItems[i].price > 0)
                {
                    if (shopItems[i].state == Item.State.Locked)
                    {
                        numAffordableItems += 1;
                    }
                }
            }
        }

        return numAffordableItems;
    }

    //call when an item is purchased or gifted
    public void UnlockVehicle(Vehicles type)
    {
        // Unlocking also selects the vehicle through SelectVehicle, which moves its state in the
        // list straight from Locked to Selected.
        PlayerPrefs.SetInt("UnlockedItem" + type.ToString(), 1);

        SelectVehicle(type, true);
    }

    //call when an item is purchased or gifted of a level type
    public void UnlockLevel(Levels type)
    {
        // Through SelectLevel this also deselects whichever level was selected before.
        PlayerPrefs.SetInt("UnlockedItem" + type.ToString(), 1);

        SelectLevel(type);
    }

    public Item GetVehicle(Vehicles type)
    {
        // The whole list is scanned and the last match wins. With no match, the first entry is
        // returned, which after sorting is the cheapest item; an empty list throws. The result is
        // a copy, so changing it does not change the list.
        Item currentItem = ShopItems[0];

        for (int i = 0; i < shopItems.Count; i++)
        {
            if (shopItems[i].vehicleType == type)
            {
                currentItem = shopItems[i];
            }
        }

        return currentItem;
    }

    public Item GetLevel(Levels type)
    {
        // Same search as GetVehicle, matched on levelType instead, with the same fallback to the
        // first entry.
        Item currentItem = ShopItems[0];

        for (int i = 0; i < shopItems.Count; i++)
        {
            if (shopItems[i].levelType == type)
            {
                currentItem = shopItems[i];
            }
        }

        return currentItem;
    }

    public void SelectVehicle(Vehicles type, bool selected)
    {
        // Other selected vehicles are left as they are, so any number can be selected. Passing
        // false writes Unlocked whatever the earlier state was.
        for(int i = 0; i < shopItems.Count; i++)
        {
            if (shopItems[i].vehicleType == type)
            {
                Item item = shopItems[i];

                if(selected == true)
                {
                    PlayerPrefs.SetInt("SelectedItem" + type.ToString(), 1);

                    item.state = Item.State.Selected;
                }
                else
                {
                    PlayerPrefs.SetInt("SelectedItem" + type.ToString(), 0);

                    item.state = Item.State.Unlocked;
                }

                shopItems[i] = item;
            }
        }
    }

    public void SelectLevel(Levels type)
    {
        // Only level entries are visited. The chosen level becomes Selected and is reported to
        // analytics; every other level that was Selected is reported as deselected. Each other
        // unlocked level is set back to Unlocked with its saved selection cleared.
        for (int i = 0; i < shopItems.Count; i++)
        {
            if (shopItems[i].levelType != Levels.MAX)
            {
                Item item = shopItems[i];

                if (item.levelType == type)
                {
                    PlayerPrefs.SetInt("SelectedItem" + type.ToString(), 1);

                    item.state = Item.State.Selected;

                    selectedLevel = type.ToString();

                    NPFlurryController.ReportPieChartEvent(
                        "Store Scenes",
                        "Selected",
                        type.ToString()
                        );
                }
                else
                {
                    if (item.state == Item.State.Selected)
                    {
                        NPFlurryController.ReportPieChartEvent(
                            "Store Scenes",
                            "Deselected",
                            item.levelType.ToString()
                            );
                    }

                    // Locked levels keep their Locked state and their saved keys untouched.
                    if (IsLevelUnlocked(item.levelType) == true)
                    {
                        PlayerPrefs.SetInt("SelectedItem" + item.levelType.ToString(), 0);

                        item.state = Item.State.Unlocked;
                    }
                }

                shopItems[i] = item;
            }
        }
    }

    public void ToggleSelectedVehicle(Vehicles type)
    {
        // Flips the matching vehicle between Selected and Unlocked, saving the new selection flag
        // and reporting the change to analytics. Any state other than Selected counts as not
        // selected.
        for (int i = 0; i < shopItems.Count; i++)
        {
            if (shopItems[i].vehicleType == type)
            {
                Item item = shopItems[i];

                if (shopItems[i].state == Item.State.Selected)
                {
                    PlayerPrefs.SetInt("SelectedItem" + type.ToString(), 0);

                    item.state = Item.State.Unlocked;

                    NPFlurryController.ReportPieChartEvent(
                        "Store Vehicles",
                        "Deselected",
                        item.vehicleType.ToString()
                    );
                }
                else
                {
                    PlayerPrefs.SetInt("SelectedItem" + type.ToString(), 1);

                    NPFlurryController.ReportPieChartEvent(
                        "Store Vehicles",
                        "Selected",
                        item.vehicleType.ToString()
                    );

                    item.state = Item.State.Selected;
                }

                shopItems[i] = item;
            }
        }
    }

    //check if it is unlocked
    public bool IsVehicleUnlocked(Vehicles type)
    {
        // Reads the state held in the list, not PlayerPrefs. The first entry with this vehicleType
        // decides the result, and a type with no entry gives false.
        for (int i = 0; i < shopItems.Count; i++)
        {
            if (shopItems[i].vehicleType == type)
            {
                if (shopItems[i].state == Item.State.Unlocked ||
                    shopItems[i].state == Item.State.Selected)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        return false;
    }

    //check if it is selected
    public bool IsVehicleSelected(Vehicles type)
    {
        // Same search as IsVehicleUnlocked, but only the Selected state returns true.
        for (int i = 0; i < shopItems.Count; i++)
        {
            if (shopItems[i].vehicleType == type)
            {
                if (shopItems[i].state == Item.State.Selected)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        return false;
    }

    // check if its unlocked
    public bool IsLevelUnlocked(Levels type)
    {
        // Also called from the constructor before any level entries exist, when it returns false.
        for (int i = 0; i < shopItems.Count; i++)
        {
            if (shopItems[i].levelType == type)
            {
                if (shopItems[i].state == Item.State.Unlocked ||
                    shopItems[i].state == Item.State.Selected)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        return false;
    }

    // check if its selected
    public bool IsLevelSelected(Levels type)
    {
        // True only when the first level entry of this type is in the Selected state.
        for (int i = 0; i < shopItems.Count; i++)
        {
            if (shopItems[i].levelType == type)
            {
                if (shopItems[i].state == Item.State.Selected)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        return false;
    }

    public void SetUnlockAll()
    {
        // Persists the UnlockAll flag and hides the menu's unlock-all button before changing the
        // items.
        UnlockAll = true;

        UIController_Menu.Instance.UnlockAllButton.SetActiveRecursively(false);

        // unlock all vehicles, and all taps
        for (int i = 0; i < shopItems.Count; i++)
        {
            Item item = shopItems[i];

            // name equals the enum's ToString for both categories, so this writes the same keys
            // the constructor reads.
            PlayerPrefs.SetInt("UnlockedItem" + item.name, 1);

            // Vehicle entries are all marked Selected. Level entries become Unlocked unless one is
            // already Selected, so the current level stays the only selected one.
            if (item.vehicleType != Vehicles.MAX)
            {
                PlayerPrefs.SetInt("SelectedItem" + item.name, 1);

                //change item state to selected
                item.state = Item.State.Selected;
            }
            else
            {
                //change item state to unlocked
                if(item.state != Item.State.Selected)
                    item.state = Item.State.Unlocked;
            }

            shopItems[i] = item;
        }
    }

    public void SetUnlockTaps()
    {
        // The assignment runs right to left: the UnlockTaps setter persists the flag first, then
        // its value, true, is passed on to PowerupManager.
        PowerupManager.Instance.UnlimitedTaps = UnlockTaps = true;
    }

    // unlock all vehicles, all levels, and all taps
    public void SetUnlockAllWithTaps()
    {
        // SetUnlockAll already unlocks the levels, so this adds only the taps unlock on top of it.
        SetUnlockAll();
        SetUnlockTaps();
    }

    public void UnlockLevels()
    {
        // Unlocks every level entry but leaves the current selection in place and leaves the
        // vehicles unchanged.
        UnlockAllLevels = true;

        // unlock all levels
        for (int i = 0; i < shopItems.Count; i++)
        {
            Item item = shopItems[i];

            if (item.levelType != Levels.MAX)
            {
                PlayerPrefs.SetInt("UnlockedItem" + item.name, 1);

                //change item state to unlocked
                if(item.state != Item.State.Selected)
                    item.state = Item.State.Unlocked;

                shopItems[i] = item;
            }
        }
    }
}
