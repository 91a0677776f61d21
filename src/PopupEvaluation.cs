/*
 * Decides when a discounted shop offer is shown and which item it offers, then opens it. A
 * persistent singleton counts calls to Evaluate. Once the count reaches five since the last offer,
 * it tries in order: an item needed by a current mission, a locked item after a new best score or
 * damage, and from the tenth call a random pick. On the player's very first offer it instead looks
 * for an item they can already afford. A successful check stores the item in offeredItem and the
 * reason in type, and sets that item's Discounted_ key in PlayerPrefs so none of these checks
 * picks it again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DallaVo;

public class PopupEvaluation : MonoBehaviour {
    /// <summary>
    /// Reason for the current offer, set by whichever check succeeded: Mission by NeededShopItem,
    /// Hiscore and Hidamage by CheckScore, Rand by CheckRandom. CheckAffordable leaves it
    /// unchanged.
    /// </summary>
    public enum Type {
        Mission     = 0,
        Hiscore     = 1,
        Hidamage    = 2,
        Rand        = 3
    }

    /// <summary>
    /// Backing store for Instance. Awake sets it for a component placed in a scene; Instance
    /// creates one when none exists.
    /// </summary>
    private static volatile PopupEvaluation _instance;
    private static object _lock = new object();

    /// <summary>
    /// Both keep their last values after an offer, so between evaluations they describe the
    /// previous offer.
    /// </summary>
    private Type type;
    private ShopItemHandler.Item offeredItem;

    /// <summary>
    /// Once set by Evaluate, eligible stays true until the Eligible property is assigned.
    /// </summary>
    private bool eligible               = false;
    /// <summary>
    /// Set true after ShowOffer opens the offer popup. In this class only the DiscountedPrice
    /// setter changes it afterwards.
    /// </summary>
    private bool discountedPrice        = false;
    private bool affordableSeen         = false;

    /// <summary>
    /// Checks start once the counter reaches 5. The random fallback waits until it reaches 10
    /// without an earlier check succeeding.
    /// </summary>
    private int evaluationsUntilShow    = 5;
    private int maxEvaluationsUntilShow = 10;
    private int evaluationsSinceLast    = 0;


    PopupEvaluation(){
    }

    #region Public Properties
    public Type PopupType{
        get{
            return type;
        }
    }
    public ShopItemHandler.Item OfferedItem{
        get{
            return offeredItem;
        }
    }
    /// <summary>
    /// The setter ignores the value given and always clears the flag, so callers can only turn
    /// eligibility off.
    /// </summary>
    public bool Eligible{
        get{
            return eligible;
        }
        set{
            eligible = false;
        }
    }
    public bool DiscountedPrice{
        get{
            return discountedPrice;
        }
        set{
            discountedPrice = value;
        }
    }
    /// <summary>
    /// PlayerPrefs gets 1 whatever value is assigned, so the stored flag can go from 0 to 1 here
    /// but never back.
    /// </summary>
    public bool AffordableSeen{
        get{
            return affordableSeen;
        }
        set{
            affordableSeen = value;
            PlayerPrefs.SetInt("AffordableSeen", 1);
        }
    }
    #endregion

    #region MonoBehaviour Methods
    /// <summary>
    /// A missing AffordableSeen key reads as 0, so a fresh install starts with affordableSeen
    /// false.
    /// </summary>
    void Start(){
        affordableSeen = PlayerPrefs.GetInt("AffordableSeen") == 0 ? false : true;
    }
    #endregion
    
    #region Public Methods
    /// <summary>
    /// Counts one call. For example, at 4 a call makes it 5 and runs the checks; if none succeeds
    /// the counter stays put and keeps climbing on later calls.
    /// </summary>
    public void Evaluate(){
        ++evaluationsSinceLast;

        if( evaluationsSinceLast >= evaluationsUntilShow ) {
            if( affordableSeen ) {
                // AffordableSeen = true, try to spend the player's money on offers and such
                if( NeededShopItem() ) {
                    // Checks run only while earlier ones fail, so the first success decides the
                    // item and the reason.
                    eligible = true;
                }
                else if( CheckScore() ) {
                    eligible = true;
                }
                else if( CheckRandom() ) {
                    eligible = true;
                }
            }
            else {
                // AffordableSeen == false, this is the player's first time seeing an offer
                if( CheckAffordable() ) {
                    eligible = true;
                }
            }
        }

        // While eligible stays true, every call resets the counter, holding it at 0 until Eligible
        // is cleared.
        if( eligible ) {
            evaluationsSinceLast = 0;
        }
    }
    #endregion // Public Methods
    
    #region Private Methods
    /// <summary>
    /// Opens the offer popup after a short delay, running as a coroutine on this persistent object.
    /// </summary>
    public void ShowOffer() {
        StartCoroutine( WaitForOffer() );
    }

    IEnumerator WaitForOffer() {
        // Menu input is blocked for 0.3 seconds before the popup is created.
        UIController_Menu.Instance.UIManager_Menu.blockInput = true;
        yield return new WaitForSeconds( 0.3f );
        UIController_Menu.Instance.UIManager_Menu.blockInput = false;
        // The flag is set only after the popup is created.
        PopupManager.Instance.CreatePopup( PopupManager.PopupType.Shop_Offer, false, false );
        discountedPrice = true;
    }

    /// <summary>
    /// The counter is saved when the app pauses and restored when it resumes.
    /// </summary>
    void OnApplicationPause(bool pause) {
        if( pause ) {
            PlayerPrefs.SetInt( "Evaluations", evaluationsSinceLast );
        }
        else {
            evaluationsSinceLast = PlayerPrefs.GetInt( "Evaluations" );
            if( evaluationsSinceLast >= evaluationsUntilShow ) {
                // A restored count is capped one short of the threshold. For example, a saved 8
                // becomes 4, so the next Evaluate reaches 5 and runs the checks instead of jumping
                // to the random fallback.
                evaluationsSinceLast = evaluationsUntilShow - 1;
            }
        }
    }


    /// <summary>
    /// Looks at the three current mission slots. A mission for a locked level returns at once with
    /// that level; for an unlocked one the discount flag is still used up and the scan goes on.
    /// Vehicle matches keep scanning, and the first matching slot decides the item.
    /// </summary>
    bool NeededShopItem() {
        // needed tracks a vehicle match and can be set by any slot. discount is only set by a
        // level case and ends the scan at once.
        bool needed = false;
        bool discount = false;
        for( int i = 0; i < 3; ++i ) {
            switch( MissionSystem.GetMissionGID( i ) ) {
                case "MULTI_CLASSIC":
                    {
                        // The level's key is set even when the level is already unlocked, so that
                        // level is never considered again by any check here.
                        if( PlayerPrefs.GetInt( "Discounted_" + ShopItemHandler.Levels.Classic.ToString() ) == 0 ) {
                            PlayerPrefs.SetInt( "Discounted_" + ShopItemHandler.Levels.Classic.ToString(), 1 );
                            if( !ShopItemHandler.Instance.IsLevelUnlocked( ShopItemHandler.Levels.Classic ) ) {
                                discount = true;
                                offeredItem = ShopItemHandler.Instance.GetLevel( ShopItemHandler.Levels.Classic );
                            }
                        }
                        break;
                    }
                case "MULTI_HISTORIC":
                    {
                        if( PlayerPrefs.GetInt( "Discounted_" + ShopItemHandler.Levels.Historic.ToString() ) == 0 ) {
                            PlayerPrefs.SetInt( "Discounted_" + ShopItemHandler.Levels.Historic.ToString(), 1 );
                            if( !ShopItemHandler.Instance.IsLevelUnlocked( ShopItemHandler.Levels.Historic ) ) {
                                discount = true;
                                offeredItem = ShopItemHandler.Instance.GetLevel( ShopItemHandler.Levels.Historic );
                            }
                        }
                        break;
                    }
                case "MULTI_TOURIST":
                    {
                        if( PlayerPrefs.GetInt( "Discounted_" + ShopItemHandler.Levels.Tourist.ToString() ) == 0 ) {
                            PlayerPrefs.SetInt( "Discounted_" + ShopItemHandler.Levels.Tourist.ToString(), 1 );
                            if( !ShopItemHandler.Instance.IsLevelUnlocked( ShopItemHandler.Levels.Tourist ) ) {
                                discount = true;
                                offeredItem = ShopItemHandler.Instance.GetLevel( ShopItemHandler.Levels.Tourist );
                            }
                        }
                        break;
                    }
                case "BLOW_PTANKER":
                    CheckAndAwardVehicle( ShopItemHandler.Vehicles.FuelTanker, ref needed );
                    break;
                case "BLOW_S_PTANKER":
                    CheckAndAwardVehicle( ShopItemHandler.Vehicles.FuelTanker, ref needed );
                    break;
                case "PASS_PTANKER":
                    CheckAndAwardVehicle( ShopItemHandler.Vehicles.FuelTanker, ref needed );
                    break;
                case "CRASH_COURIER":
                    CheckAndAwardVehicle( ShopItemHandler.Vehicles.Bike, ref needed );
                    break;
                case "PASS_COURIER":
                    CheckAndAwardVehicle( ShopItemHandler.Vehicles.Bike, ref needed );
                    break;
                case "CRASH_HVAN":
                    CheckAndAwardVehicle( ShopItemHandler.Vehicles.HippieVan, ref needed );
                    break;
                case "PASS_HVAN":
                    CheckAndAwardVehicle( ShopItemHandler.Vehicles.HippieVan, ref needed );
                    break;
                case "CRASH_LIMO":
                    CheckAndAwardVehicle( ShopItemHandler.Vehicles.Limo, ref needed );
                    break;
                case "PASS_LIMOUSINE":
                    CheckAndAwardVehicle( ShopItemHandler.Vehicles.Limo, ref needed );
                    break;
                case "CRASH_LUXURY":
                    CheckAndAwardVehicle( ShopItemHandler.Vehicles.Luxury, ref needed );
                    break;
                case "PASS_LUXURY":
                    CheckAndAwardVehicle( ShopItemHandler.Vehicles.Luxury, ref needed );
                    break;
                case "CRASH_MICRO":
                    CheckAndAwardVehicle( ShopItemHandler.Vehicles.Micro, ref needed );
                    break;
                case "PASS_MICRO":
                    CheckAndAwardVehicle( ShopItemHandler.Vehicles.Micro, ref needed );
                    break;
                case "CRASH_SPORTS":
                    CheckAndAwardVehicle( ShopItemHandler.Vehicles.Sports, ref needed );
                    break;
                case "PASS_SPORTS":
                    CheckAndAwardVehicle( ShopItemHandler.Vehicles.Sports, ref needed );
                    break;
                case "CRASH_SUPERLUX":
                    CheckAndAwardVehicle( ShopItemHandler.Vehicles.SuperLuxury, ref needed );
                    break;
                case "PASS_SUPERLUX":
                    CheckAndAwardVehicle( ShopItemHandler.Vehicles.SuperLuxury, ref needed );
                    break;
                case "CRASH_TANK":
                    CheckAndAwardVehicle( ShopItemHandler.Vehicles.Tank, ref needed );
                    break;
                case "PASS_TANK":
                    CheckAndAwardVehicle( ShopItemHandler.Vehicles.Tank, ref needed );
                    break;
                case "CRASH_TAXI":
                    CheckAndAwardVehicle( ShopItemHandler.Vehicles.Taxi, ref needed );
                    break;
                case "PASS_TAXI":
                    CheckAndAwardVehicle( ShopItemHandler.Vehicles.Taxi, ref needed );
                    break;
                case "CRASH_TRACTOR":
                    CheckAndAwardVehicle( ShopItemHandler.Vehicles.Tractor, ref needed );
                    break;
                case "PASS_TRACTOR":
                    CheckAndAwardVehicle( ShopItemHandler.Vehicles.Tractor, ref needed );
                    break;
                case "CRASH_CARTRAN":
                    CheckAndAwardVehicle( ShopItemHandler.Vehicles.Transporter, ref needed );
                    break;
                case "PASS_CARTRAN":
                    CheckAndAwardVehicle( ShopItemHandler.Vehicles.Transporter, ref needed );
                    break;
                case "CRASH_WVAN":
                    CheckAndAwardVehicle( ShopItemHandler.Vehicles.WhiteVan, ref needed );
                    break;
                case "PASS_WVAN":
                    CheckAndAwardVehicle( ShopItemHandler.Vehicles.WhiteVan, ref needed );
                    break;
            }

            // A locked level found in this slot wins right away, ahead of any vehicle from an
            // earlier slot, whose key is already set.
            if( discount ) {
                type = Type.Mission;
                return true;
            }
        }

        // Reached only when no level was offered; needed then reflects the first vehicle awarded,
        // and offeredItem holds that vehicle.
        if( needed ) {
            type = Type.Mission;
        }

        return needed;
    }

    void CheckAndAwardVehicle( ShopItemHandler.Vehicles vehicle, ref bool needed ) {
        // Only locked vehicles whose discount hasn't been used yet, while no vehicle is chosen;
        // offering one uses it up for good.
        if( !needed && !ShopItemHandler.Instance.IsVehicleUnlocked( vehicle ) && PlayerPrefs.GetInt( "Discounted_" + vehicle.ToString() ) == 0 ) {
            PlayerPrefs.SetInt( "Discounted_" + vehicle.ToString(), 1 );
            needed = true;
            offeredItem = ShopItemHandler.Instance.GetVehicle( vehicle );
        }
    }

    /// <summary>
    /// Scans shop items in list order. Affordable, locked, priced, undiscounted items overwrite
    /// offeredItem, so the last one before the stop wins. The scan stops at the first locked,
    /// priced item the player cannot afford. For example, with A and B affordable and C not, B is
    /// offered and anything after C is never looked at.
    /// </summary>
    bool CheckAffordable() {
        if( !affordableSeen ) {
            bool found = false;
            for( int i = 0; i < ShopItemHandler.Instance.ShopItems.Count; i++ ) {
                ShopItemHandler.Item item = ShopItemHandler.Instance.ShopItems[i];
                if( item.state == ShopItemHandler.Item.State.Locked && item.price > 0 ) {
                    if( CurrencyManager.GetCurrency() > item.discountedPrice ) {
                        if( item.category == ShopItemHandler.Item.Category.Vehicle ) {
                            if( PlayerPrefs.GetInt( "Discounted_" + item.vehicleType.ToString() ) == 0 ) {
                                found = true;
                                offeredItem = item;
                            }
                        }
                        else {
                            if( PlayerPrefs.GetInt( "Discounted_" + item.levelType.ToString() ) == 0 ) {
                                found = true;
                                offeredItem = item;
                            }
                        }
                    }
                    else {
                        break;
                    }
                }
            }

            // Concatenating the enum uses its name, so these keys match the ToString keys read
            // elsewhere.
            if( found ) {
                if( offeredItem.category == ShopItemHandler.Item.Category.Vehicle ) {
                    PlayerPrefs.SetInt( "Discounted_" + offeredItem.vehicleType, 1 );
                }
                else {
                    PlayerPrefs.SetInt( "Discounted_" + offeredItem.levelType, 1 );
                }
                return true;
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// A new best score is checked first; a new best damage only counts when there is no new best
    /// score.
    /// </summary>
    bool CheckScore() {
        bool canAward = false;
        if (ChallengeManager.Instance.NewBestScore) {
            canAward = CanAwardRandom();
            if( canAward ) {
                type = Type.Hiscore;
            }
        }
        else if (ChallengeManager.Instance.NewBestDamage) {
            canAward = CanAwardRandom();
            if( canAward ) {
                type = Type.Hidamage;
            }
        }
        return canAward;
    }

    /// <summary>
    /// The random fallback applies only once the counter reaches maxEvaluationsUntilShow, which is
    /// 10.
    /// </summary>
    bool CheckRandom() {
        bool canAward = false;
        if( evaluationsSinceLast >= maxEvaluationsUntilShow ) {
            canAward = CanAwardRandom();
            if( canAward ) {
                type = Type.Rand;
            }
        }
        return canAward;
    }

    /// <summary>
    /// Candidates are locked, priced items whose Discounted_ key is still 0.
    /// </summary>
    bool CanAwardRandom() {
        List<ShopItemHandler.Item> choicesList = new List<ShopItemHandler.Item>();
        for( int i = 0; i < ShopItemHandler.Instance.ShopItems.Count; i++ ) {
            if( ShopItemHandler.Instance.ShopItems[i].state == ShopItemHandler.Item.State.Locked ){
                if( ShopItemHandler.Instance.ShopItems[i].price > 0 ) {
                    if( ShopItemHandler.Instance.ShopItems[i].category == ShopItemHandler.Item.Category.Vehicle ) {
                        if( PlayerPrefs.GetInt( "Discounted_" + ShopItemHandler.Instance.ShopItems[i].vehicleType.ToString() ) == 0 ) {
                            choicesList.Add( ShopItemHandler.Instance.ShopItems[i] );
                        }
                    }
                    else {
                        if( PlayerPrefs.GetInt( "Discounted_" + ShopItemHandler.Instance.ShopItems[i].levelType.ToString() ) == 0 ) {
                            choicesList.Add( ShopItemHandler.Instance.ShopItems[i] );
                        }
                    }
                }                 
            }
        }

        if( choicesList.Count > 0 ) {
            bool allCheap = true;
            int currency = CurrencyManager.GetCurrency();
            for( int i = 0; i < choicesList.Count; i++ ) {
                // The first candidate priced above the player's currency is chosen. A random pick
                // happens only when every candidate is affordable.
                if( choicesList[i].discountedPrice > currency ) {
                    offeredItem = choicesList[i];
                    allCheap = false;
                    break;
                }
            }
            if( allCheap ) {
                // The upper bound of the integer Random.Range is exclusive, so every index from 0
                // to Count - 1 can be chosen.
                int index = UnityEngine.Random.Range( 0, choicesList.Count );
                offeredItem = choicesList[index];
            }
            // Marking the chosen item removes it from every later check.
            if( offeredItem.category == ShopItemHandler.Item.Category.Vehicle ) {
                PlayerPrefs.SetInt( "Discounted_" + offeredItem.vehicleType.ToString(), 1 );
            }
            else {
                PlayerPrefs.SetInt( "Discounted_" + offeredItem.levelType.ToString(), 1 );
            }

            return true;           
        }
        return false;
    }
    #endregion // Private Methods

    #region Singleton
    // Singleton
    public static PopupEvaluation Instance {
        // When no instance exists, a new GameObject is created and the component is added to it by
        // name. The object is then renamed after the type.
        get {
            if( _instance == null ) {
                lock( _lock ) {
                    GameObject singleton = new GameObject();
                    singleton.AddComponent( "PopupEvaluation" );
                    _instance = singleton.GetComponent<PopupEvaluation>();
                    singleton.name = _instance.GetType().ToString();
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Marks the object to survive scene loads. If another instance is already registered, this
    /// object is destroyed, so only the first instance stays.
    /// </summary>
    void Awake() {
        DontDestroyOnLoad( this );

        if( _instance != null && _instance != this ) {
            Destroy( gameObject );
            return;
        }
        if( _instance == null ) {
            _instance = GetComponent<PopupEvaluation>();
        }
    }
    #endregion // Singleton
}
