/*
 * Drives one on-screen popup. It holds inspector-wired references to the popup's layouts, texts,
 * sprites, buttons and sounds, and exposes most of them as properties so the code building the
 * popup can fill in content. Each frame it fades a background sprite in or out, and it routes
 * button presses by the popup's Type. Type must be set before a button is pressed, because every
 * handler switches on it; for a popup left at Invalid only the exit button changes anything, and
 * it dismisses. Handlers either dismiss through PopupManager, open a follow-up popup, or record an
 * unlock or offer flag on ShopItemHandler and PopupEvaluation first.
 */
using UnityEngine;
using DallaVo;

public class PopupController : MonoBehaviour
{
    #region Serialized Fields

    /// <summary>
    /// One root object per popup layout. Only getters are exposed, so callers can show or hide a
    /// layout but cannot replace its root.
    /// </summary>
    [SerializeField] GameObject standardParent = null;
    [SerializeField] GameObject hiscoreParent  = null;
    [SerializeField] GameObject offersParent   = null;
    [SerializeField] GameObject currencyParent = null;

    /// <summary>
    /// Button objects, settable through properties so a caller can swap or hide them per popup
    /// type.
    /// </summary>
    [SerializeField] GameObject leftButton  = null;
    [SerializeField] GameObject rightButton = null;
    [SerializeField] GameObject exitButton  = null;

    [SerializeField] SpriteText title = null;

    /// <summary>
    /// Separate description text slots. Whoever builds the popup decides which slot to fill, and
    /// the others are left as they are.
    /// </summary>
    [SerializeField] SpriteText fullDescription    = null;
    [SerializeField] SpriteText quaterDescription  = null;
    [SerializeField] SpriteText halfDescription    = null;
    [SerializeField] SpriteText leftButtonText     = null;
    [SerializeField] SpriteText rightButtonText    = null;
    /// <summary>
    /// A second label set for each button, exposed apart from leftButtonText and rightButtonText so
    /// a caller can pick which one to fill.
    /// </summary>
    [SerializeField] SpriteText leftButtonHelveticaText  = null;
    [SerializeField] SpriteText rightButtonHelveticaText = null;
    [SerializeField] SpriteText mainImageText	   = null;
    [SerializeField] SpriteText hiDescriptionText  = null;

    [SerializeField] SpriteText hiScoreText        = null;

    /// <summary>
    /// fadingBackground is the only sprite that OnEnable and Update touch, and its alpha carries
    /// the whole fade effect.
    /// </summary>
    [SerializeField] PackedSprite fadingBackground = null;
    [SerializeField] PackedSprite mainBackground   = null;

    [SerializeField] PackedSprite mainImage        = null;
    [SerializeField] PackedSprite shopImageOne     = null;
    [SerializeField] PackedSprite shopImageTwo     = null;
    [SerializeField] PackedSprite shopImageThree   = null;
    [SerializeField] PackedSprite iconImage        = null;


    /// <summary>
    /// AS_Forward plays for the right, Facebook and Twitter buttons. AS_Backward plays for the exit
    /// button and for the left button on the types it handles.
    /// </summary>
    [SerializeField] AudioSource AS_Forward        = null;
    [SerializeField] AudioSource AS_Backward       = null;

    [SerializeField] SpriteText txt_moneyOne       = null;
    [SerializeField] SpriteText txt_moneyTwo       = null;
    [SerializeField] SpriteText txt_moneyThree     = null;
    [SerializeField] SpriteText txt_moneyFour      = null;
    [SerializeField] SpriteText txt_moneyFive      = null;

    /// <summary>
    /// Offer-layout text groups; callers toggle these parents to choose which offer reason line is
    /// shown.
    /// </summary>
    [SerializeField] GameObject offers_missionTextParent = null;
    [SerializeField] GameObject offers_hiscoreTextParent = null;
    [SerializeField] GameObject offers_randomTextParent  = null;

    [SerializeField] SpriteText offers_missionText       = null;
    [SerializeField] SpriteText offers_hiscoreText       = null;
    [SerializeField] SpriteText offers_randomText        = null;
    [SerializeField] SpriteText offers_wasText           = null;
    [SerializeField] SpriteText offers_nowText           = null;
    [SerializeField] SpriteText offers_leftButtonText    = null;
    [SerializeField] SpriteText offers_rightButtonText   = null;

    /// <summary>
    /// Strike-through sprite over the old price; only a getter is exposed.
    /// </summary>
    [SerializeField] PackedSprite ps_offersWasStrike     = null;
    #endregion // Serialized Fields

    #region Public Fields

		bool pricesRetrieved = false;

    #endregion // Public Fields

    #region Private Fields

    /// <summary>
    /// Stays Invalid until the Type setter runs, and both the button routing and the Update fade
    /// depend on it.
    /// </summary>
    private PopupManager.PopupType type = PopupManager.PopupType.Invalid;
    /// <summary>
    /// Current fade value written to fadingBackground. It rises by 0.02 per frame while fading in
    /// and falls by 0.04 per frame while fading out.
    /// </summary>
    private float alpha = 0f;
    /// <summary>
    /// None means Update leaves the background color untouched.
    /// </summary>
    private FadeDirection fadeDir = FadeDirection.None;

    #endregion // Private Fields

    #region Public Methods

    private enum FadeDirection
    {
        None, In, Out
    }

    /// <summary>
    /// Setting Type does not refresh content or restart the fade; it only changes how the buttons
    /// route and whether Update fades at all.
    /// </summary>
    public PopupManager.PopupType Type {
        get { return type; }
        set { type = value; }
    }

    public GameObject GO_StandardParent{
        get{
            return standardParent;
        }
    }

    public GameObject GO_HiscoreParent{
        get{
            return hiscoreParent;
        }
    }

    public GameObject GO_OffersParent{
        get{
            return offersParent;
        }
    }

    public GameObject GO_CurrencyParent{
        get{
            return currencyParent;
        }
    }

    /// <summary>
    /// Button, image and text properties are plain pass-throughs to the serialized fields, so
    /// assigning one replaces the referenced object rather than changing what it displays.
    /// </summary>
    public GameObject GO_LeftButton{
        get{
            return leftButton;
        }
        set{
            leftButton = value;
        }
    }

    public GameObject GO_RightButton{
        get{
            return rightButton;
        }
        set{
            rightButton = value;
        }
    }

    public GameObject GO_ExitButton{
        get{
            return exitButton;
        }
        set{
            exitButton = value;
        }
    }

    public PackedSprite PS_MainImage    {
        get {
            return mainImage;   
        }

        set {
            mainImage = value;   
        }
    }

    public PackedSprite PS_ShopImageOne{
        get{
            return shopImageOne;
        }

        set{
            shopImageOne = value;
        }
    }

    public PackedSprite PS_ShopImageTwo{
        get{
            return shopImageTwo;
        }
        set{
            shopImageTwo = value;
        }
    }

    public PackedSprite PS_ShopImageThree{
        get{
            return shopImageThree;
        }
        set{
            shopImageThree = value;
        }
    }

    public PackedSprite PS_IconImage{
        get{
            return iconImage;
        }

        set{
            iconImage = value;
        }
    }

    public PackedSprite PS_MainBackground{
        get{
            return mainBackground;
        }
        set{
            mainBackground = value;
        }
    }

    public SpriteText Txt_MainImageTxt{
        get{
            return mainImageText;
        }
        set{
            mainImageText = value;
        }
    }

		public SpriteText Txt_LeftButton{
        get{
            return leftButtonText;
        }
        set{
            leftButtonText = value;
        }
    }

    public SpriteText Txt_RightButton{
        get{
            return rightButtonText;
        }
        set{
            rightButtonText = value;
        }
    }

		public SpriteText Txt_LeftButton_Helvetica{
        get{
            return leftButtonHelveticaText;
        }
        set{
            leftButtonHelveticaText = value;
        }
    }

    public SpriteText Txt_RightButton_Helvetica{
        get{
            return rightButtonHelveticaText;
        }
        set{
            rightButtonHelveticaText = value;
        }
    }

    public SpriteText Txt_Title{
        get{
            return title;
        }
        set{
            title = value;
        }
    }

    public SpriteText Txt_FullDescription{
        get{
            return fullDescription;
        }
        set{
            fullDescription = value;
        }
    }

    public SpriteText Txt_QuaterDescription{
        get{
            return quaterDescription;
        }
        set{
            quaterDescription = value;
        }
    }

    public SpriteText Txt_HalfDescription{
        get{
            return halfDescription;
        }
        set{
            halfDescription = value;
        }
    }

    public SpriteText Txt_HiDescription {
        get {
            return hiDescriptionText;
        }
        set {
            hiDescriptionText = value;
        }
    }

    public SpriteText Txt_HiScore {
        get {
            return hiScoreText;
        }
        set {
            hiScoreText = value;
        }
    }

    /// <summary>
    /// Offer-layout accessors. They follow the same pass-through pattern, except
    /// Offers_PS_WasStrike, which has only a getter.
    /// </summary>
    public GameObject Offers_GO_MissionTextParent {
        get {
            return offers_missionTextParent;
        }
        set {
            offers_missionTextParent = value;
        }
    }

    public GameObject Offers_GO_HiscoreTextParent {
        get {
            return offers_hiscoreTextParent;
        }
        set {
            offers_hiscoreTextParent = value;
        }
    }

    public GameObject Offers_GO_RandomTextParent {
        get {
            return offers_randomTextParent;
        }
        set {
            offers_randomTextParent = value;
        }
    }

    public PackedSprite Offers_PS_WasStrike {
        get {
            return ps_offersWasStrike;
        }
    }

    public SpriteText Offers_Txt_Was {
        get {
            return offers_wasText;
        }
        set {
            offers_wasText = value;
        }
    }

    public SpriteText Offers_Txt_Now {
        get {
            return offers_nowText;
        }
        set {
            offers_nowText = value;
        }
    }

    public SpriteText Offers_Txt_LeftButton {
        get {
            return offers_leftButtonText;
        }
        set {
            offers_leftButtonText = value;
        }
    }

    public SpriteText Offers_Txt_RightButton {
        get {
            return offers_rightButtonText;
        }
        set {
            offers_rightButtonText = value;
        }
    }

    public SpriteText Offers_Txt_Mission {
        get {
            return offers_missionText;
        }
        set {
            offers_missionText = value;
        }
    }

    public SpriteText Offers_Txt_Hiscore {
        get {
            return offers_hiscoreText;
        }
        set {
            offers_hiscoreText = value;
        }
    }

    public SpriteText Offers_Txt_Random {
        get {
            return offers_randomText;
        }
        set {
            offers_randomText = value;
        }
    }

    #endregion // Public Methods

    #region Private Methods

    /// <summary>
    /// Called when the script becomes active
    /// </summary>
    void OnEnable()
    {
        //Set alpha
        fadingBackground.SetColor( new Color( 1f, 1f, 1f, 0f ) );
    }

    /// <summary>
    /// Called before the first frame update
    /// </summary>
    void Start()
    {
        //Set direction
        fadeDir = FadeDirection.In;
    }

    /// <summary>
    /// Called once per frame
    /// </summary>
    void Update ()
    {
        // Popups of type HiScore never fade, so their background keeps whatever color it last had,
        // which after OnEnable is fully transparent.
        if (type != PopupManager.PopupType.HiScore ) {
            // Fade in starts from Start, fade out from Dismiss. At 0.02 per frame, fading in from
            // 0 takes about 50 frames; at 0.04, fading out from 1 takes about 25.
            switch( fadeDir )
            {
                //If fadind in
                case FadeDirection.In:
                {
                    //If we haven't hit max alpha
                    if( alpha < 1f )
                    {
                        //Increase alpha
                        alpha += 0.02f;
                    }

                    else
                    {
                        //Set not fade
                        fadeDir = FadeDirection.None;
                    }

                    //Set the color with current alpha
                    fadingBackground.SetColor( new Color( 1f, 1f, 1f, alpha ) );
                    // The color is written even on the frame that switches to None. Stepping stops
                    // at the first value not below 1, which with float steps can sit slightly
                    // above 1.
                    break;
                }

                //If fading out
                case FadeDirection.Out:
                {
                    //If we haven't hit min alpha
                    if( alpha > 0f )
                    {
                        //Decrease alpha
                        alpha -= 0.04f;
                    }

                    else
                    {
                        //Set no fade
                        fadeDir = FadeDirection.None;
                    }

                    //Set the color with current alpha
                    fadingBackground.SetColor( new Color( 1f, 1f, 1f, alpha ) );
                    // Stepping stops at the first value not above 0, so with float steps the last
                    // alpha written can be slightly below 0.
                    break;
                }

                //If no fading
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Starts the fade-out only; nothing here hides or destroys the popup. For a HiScore popup
    /// Update ignores the direction, so no fade happens.
    /// </summary>
    public void Dismiss(){
        fadeDir = FadeDirection.Out;
    }

    /// <summary>
    /// Types not listed here do nothing on the left button, not even play a sound.
    /// </summary>
    public void LeftButtonLogic() {
        switch( type ) {
            case PopupManager.PopupType.Tutorial_1:
                AS_Backward.Play();
                PopupManager.Instance.Dismiss();
                break;

            // On the left button, Shop_Offer and Shop_Miss open each other, letting the player
            // move back and forth between the two.
            case PopupManager.PopupType.Shop_Offer:
                AS_Backward.Play();
                PopupManager.Instance.CreatePopup( PopupManager.PopupType.Shop_Miss, true, true );
                break;

            case PopupManager.PopupType.Shop_Miss:
                AS_Backward.Play();
                PopupManager.Instance.CreatePopup( PopupManager.PopupType.Shop_Offer, true, true );
                break;
        }
    }

    /// <summary>
    /// The forward sound plays before the switch, so it plays for every type, including those with
    /// no case.
    /// </summary>
    public void RightButtonLogic(){
        AS_Forward.Play();
        switch( type ) {
            // For the level shop popups, the level is recorded on LUnlockedThruPopup before
            // dismissing, so whoever reads that property learns which level the popup unlocked.
            case PopupManager.PopupType.Shop_Classic:
                ShopItemHandler.Instance.LUnlockedThruPopup = ShopItemHandler.Levels.Classic;
                PopupManager.Instance.Dismiss();
                break;

            case PopupManager.PopupType.Shop_Historic:
                ShopItemHandler.Instance.LUnlockedThruPopup = ShopItemHandler.Levels.Historic;
                PopupManager.Instance.Dismiss();
                break;

            case PopupManager.PopupType.Shop_Tourist:
                ShopItemHandler.Instance.LUnlockedThruPopup = ShopItemHandler.Levels.Tourist;
                PopupManager.Instance.Dismiss();
                break;

            // Tutorial_1 leads to Tutorial_2 on the right button; Tutorial_2 then dismisses and
            // calls GameNav for a tip.
            case PopupManager.PopupType.Tutorial_1:
                PopupManager.Instance.CreatePopup( PopupManager.PopupType.Tutorial_2, true, false );
                break;

            case PopupManager.PopupType.Tutorial_2:
                PopupManager.Instance.Dismiss();
                GameNav.Instance.BringInTip();
                break;

            case PopupManager.PopupType.Tutorial_Crash:
                PopupManager.Instance.Dismiss();
                break;

            case PopupManager.PopupType.Tutorial_Jam:
                PopupManager.Instance.Dismiss();
                break;

            // The scene name is tested for Menu first, so a name containing both words posts the
            // Menu variant. If it contains neither, nothing is posted. This case never dismisses,
            // so the popup stays open.
            case PopupManager.PopupType.Twitter:
                if( Application.loadedLevelName.Contains( "Menu" ) ) {
                    SocialNetworkingManager.Instance.Post( SocialNetworkingManager.SocialType.Twitter, SocialNetworkingManager.PostType.Menu );
                }
                else if( Application.loadedLevelName.Contains( "Game" ) ) {
                    SocialNetworkingManager.Instance.Post( SocialNetworkingManager.SocialType.Twitter, SocialNetworkingManager.PostType.Mission );
                }
                break;

            // Assigning Eligible always clears the flag, whatever the value, so this marks the
            // pending offer as handled.
            case PopupManager.PopupType.Shop_Tutorial:
                PopupEvaluation.Instance.Eligible = false;
                PopupManager.Instance.Dismiss();
                break;

            case PopupManager.PopupType.Shop_Offer:
                // The comparison is strict. For example, with 300 coins and a discounted price of
                // 300 the purchase branch is skipped and the Shop_Coins popup opens instead.
                if( CurrencyManager.GetCurrency() > PopupEvaluation.Instance.OfferedItem.discountedPrice ) {
                    // Vehicles and levels are recorded in separate properties on ShopItemHandler,
                    // chosen by the item's category.
                    if( PopupEvaluation.Instance.OfferedItem.category == ShopItemHandler.Item.Category.Vehicle) {
                        ShopItemHandler.Instance.VUnlockedThruPopup = PopupEvaluation.Instance.OfferedItem.vehicleType;
                    }             
                    else {
                        ShopItemHandler.Instance.LUnlockedThruPopup = PopupEvaluation.Instance.OfferedItem.levelType;
                    }

                    // This also writes the AffordableSeen flag to PlayerPrefs, which switches
                    // PopupEvaluation away from its first-offer check for good.
                    PopupEvaluation.Instance.AffordableSeen = true;
                    PopupManager.Instance.Dismiss();
                }
                else {
                    PopupManager.Instance.CreatePopup( PopupManager.PopupType.Shop_Coins, true, false );
                }
                break;

            // From the coins popup, both the right and exit buttons return to the offer.
            case PopupManager.PopupType.Shop_Coins:
                PopupManager.Instance.CreatePopup( PopupManager.PopupType.Shop_Offer, true, true );
                break;

            // Refusing the offer through Shop_Miss clears Eligible, the same as Shop_Tutorial
            // does.
            case PopupManager.PopupType.Shop_Miss:
                PopupEvaluation.Instance.Eligible = false;
                PopupManager.Instance.Dismiss();
                break;

			    default:
			        break;
		    }
	    }

	    /// <summary>
	    /// Facebook and Twitter both post the Hiscore variant and leave the popup open.
	    /// </summary>
	    public void Facebook( )
	    {
        AS_Forward.Play();
        SocialNetworkingManager.Instance.Post( SocialNetworkingManager.SocialType.Facebook, SocialNetworkingManager.PostType.Hiscore );
	    }

	    public void Twitter( )
	    {
        AS_Forward.Play();
        SocialNetworkingManager.Instance.Post( SocialNetworkingManager.SocialType.Twitter, SocialNetworkingManager.PostType.Hiscore );

	    }

    /// <summary>
    /// The backward sound plays for every type, ahead of the switch.
    /// </summary>
    public void ExitButtonLogic() {
        AS_Backward.Play();
        switch( type ) {
            case PopupManager.PopupType.Shop_Tutorial:
                PopupEvaluation.Instance.Eligible = false;
                PopupManager.Instance.Dismiss();
                break;

            // Closing an offer opens Shop_Miss rather than dismissing, so refusing always passes
            // through that popup.
            case PopupManager.PopupType.Shop_Offer:
                PopupManager.Instance.CreatePopup( PopupManager.PopupType.Shop_Miss, true, true );
                break;

            case PopupManager.PopupType.Shop_Coins:
                PopupManager.Instance.CreatePopup( PopupManager.PopupType.Shop_Offer, true, true );
                break;

            case PopupManager.PopupType.Shop_Miss:
                PopupEvaluation.Instance.Eligible = false;
                PopupManager.Instance.Dismiss();
                break;

		    // Every type without a case, including the tutorials and level shop popups, simply
		    // dismisses on exit.
		    default:
		        PopupManager.Instance.Dismiss();
		        break;
		}

		}

		#endregion // Private Methods
	}
