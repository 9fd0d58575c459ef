/*
 * Drives one popup's on-screen behaviour. Each frame it fades a full-screen background in or out,
 * and it routes left, right and exit button presses to actions chosen by the popup's stored type.
 * The type is set through the Type property. The inspector-assigned parents, buttons, sprites and
 * text boxes are exposed as properties so other code can fill and toggle them. Button handlers
 * mostly hand off to the PopupManager singleton, either dismissing the popup or replacing it with
 * another type. Shop popups also write unlock targets to ShopItemHandler and flags to
 * PopupEvaluation, and fading runs only while fadeDir is In or Out.
 */
using System;
using DallaVo;
using UnityEngine;

/// <summary>
/// Its serialized references are meant to be assigned in the Unity inspector, since OnEnable,
/// Update, the button handlers and DisplayBonusContent use them directly.
/// </summary>
public class PopupController : MonoBehaviour {

    // Game objects for certain popup types
    [SerializeField]
    private GameObject standardParent;
    [SerializeField]
    private GameObject hiscoreParent;
    [SerializeField]
    private GameObject offersParent;
    [SerializeField]
    private GameObject currencyParent; // node for currency popups

    // Buttons - two buttons on the standard popup, and also an exit button
    [SerializeField]
    private GameObject leftButton;
    [SerializeField]
    private GameObject rightButton;
    [SerializeField]
    private GameObject exitButton;

    // Text boxes
    [SerializeField]
    private SpriteText title;
    [SerializeField]
    private SpriteText fullDescription;
    [SerializeField]
    private SpriteText quaterDescription;
    [SerializeField]
    private SpriteText halfDescription;
    [SerializeField]
    private SpriteText leftButtonText;
    [SerializeField]
    private SpriteText rightButtonText;
    [SerializeField]
    private SpriteText leftButtonHelveticaText;
    [SerializeField]
    private SpriteText rightButtonHelveticaText;
    [SerializeField]
    private SpriteText mainImageText;
    [SerializeField]
    private SpriteText hiDescriptionText;
    [SerializeField]
    private SpriteText hiScoreText;

    // sprites for the popups
    [SerializeField]
    private PackedSprite fadingBackground;
    [SerializeField]
    private PackedSprite mainBackground;
    [SerializeField]
    private PackedSprite mainImage;
    [SerializeField]
    private PackedSprite shopImageOne;
    [SerializeField]
    private PackedSprite shopImageTwo;
    [SerializeField]
    private PackedSprite shopImageThree;
    [SerializeField]
    private PackedSprite iconImage;

    // sounds
    [SerializeField]
    private AudioSource AS_Forward;
    [SerializeField]
    private AudioSource AS_Backward;

    // text boxes for currency amount    
    [SerializeField]
    private SpriteText txt_moneyOne;
    [SerializeField]
    private SpriteText txt_moneyTwo;
    [SerializeField]
    private SpriteText txt_moneyThree;
    [SerializeField]
    private SpriteText txt_moneyFour;
    [SerializeField]
    private SpriteText txt_moneyFive;

    // node for offers popup
    [SerializeField]
    private GameObject offers_missionTextParent;
    [SerializeField]
    private GameObject offers_hiscoreTextParent;
    [SerializeField]
    private GameObject offers_randomTextParent;
    // text boxes for offers screens
    [SerializeField]
    private SpriteText offers_missionText;
    [SerializeField]
    private SpriteText offers_hiscoreText;
    [SerializeField]
    private SpriteText offers_randomText;
    [SerializeField]
    private SpriteText offers_wasText;
    [SerializeField]
    private SpriteText offers_nowText;
    [SerializeField]
    private SpriteText offers_leftButtonText;
    [SerializeField]
    private SpriteText offers_rightButtonText;
    // node for strikethrough in offers
    [SerializeField]
    private PackedSprite ps_offersWasStrike;

    private bool pricesRetrieved = false;

    // Store the type of the popup for later use
    private PopupManager.PopupType type;

    // Current alpha of the fading background
    private float alpha = 0;

    /// <summary>
    /// None leaves the background alpha untouched, In raises it each frame and Out lowers it each
    /// frame.
    /// </summary>
    private enum FadeDirection {
        None,
        In,
        Out
    }
    /// <summary>
    /// Holds None, the enum's default, until Start sets it to In, so no fading happens before the
    /// first frame.
    /// </summary>
    private FadeDirection fadeDir;

    public AutoSprite Hacked_MainImage;
    public Material Hacked_NewYork_Material;

    public PopupRewards multiplierBonusPopup;
    public PopupBombs bombsPopup = null;

    public GameObject tooManyVideoViewsObject;

    // Enable
    private void OnEnable() {
        // Sets the background fully transparent each time the object is enabled, so the fade-in is
        // seen starting from nothing.
        fadingBackground.SetColor(new Color(1,1,1,0));
    }

    // Use this for initialization
    private void Start () {
        // Start runs once, before the first Update, so the fade-in begins on the popup's first
        // frame.
        fadeDir = FadeDirection.In;
    }
	
	// Update is called once per frame
	private void Update () {
        // HiScore popups skip the whole fade block, so their background keeps the zero alpha set
        // in OnEnable.
        if (type != PopupManager.PopupType.HiScore) {
            // Background fading logic
            switch (fadeDir) {
                case FadeDirection.In:
                    // The step is 0.02 per frame and is not scaled by Time.deltaTime, so a fade-in
                    // from 0 takes about 50 frames, under a second at 60 fps and longer at lower
                    // frame rates; once alpha is no longer below 1 the direction becomes None and
                    // fading stops.
                    if(alpha < 1)
                        alpha += 0.02f;
                    else
                        fadeDir = FadeDirection.None;

                    // The colour is reapplied every frame while fading, including the frame on
                    // which the direction switches to None.
                    fadingBackground.SetColor(new Color(1, 1, 1, alpha));
                    break;

                case FadeDirection.Out:
                    // Fading out steps by 0.04, twice the fade-in rate, so from 1 it reaches 0 in
                    // about 25 frames; only the background alpha changes here and the popup object
                    // stays active.
                    if (alpha > 0)
                        alpha -= 0.04f;
                    else
                        fadeDir = FadeDirection.None;

                    fadingBackground.SetColor(new Color(1, 1, 1, alpha));
                    break;

                case FadeDirection.None:
                    break;
            }

            if (type == PopupManager.PopupType.Shop_Coins) {
            }
        }
    }

    // Start the fade out
    public void Dismiss() {
        // Only flips the fade direction; Update does the actual fading on later frames, and for
        // HiScore popups nothing visible changes.
        fadeDir = FadeDirection.Out;
    }

    // Process user input for the left button
    public void LeftButtonLogic() {
        // Only the four types below react, so for any other type the left button does nothing, not
        // even a sound; Shop_Offer and Shop_Miss each replace the popup with the other, so
        // repeated presses flip between them.
        switch (type) {
            case PopupManager.PopupType.Tutorial_1:
                AS_Backward.Play();
                PopupManager.Instance.Dismiss();
                break;

            case PopupManager.PopupType.Shop_Offer:
                AS_Backward.Play();
                PopupManager.Instance.CreatePopup(PopupManager.PopupType.Shop_Miss, true, true);
                break;

            case PopupManager.PopupType.Shop_Miss:
                AS_Backward.Play();
                PopupManager.Instance.CreatePopup(PopupManager.PopupType.Shop_Offer, true, true);
                break;

            // For the multiplier video popup, this is the skip/exit button
            // and should just dismiss the popup
            case PopupManager.PopupType.Multiplier_Video:
                AS_Backward.Play();
                PopupManager.Instance.Dismiss();
                break;
        }
    }

    // Process user input for the right button
    public void RightButtonLogic() {
        // The forward sound plays before the switch, so it sounds even for types that have no case
        // below.
        AS_Forward.Play();

        switch (type) {
            case PopupManager.PopupType.Shop_Classic:
                // Each of the four level shop popups records in ShopItemHandler which level it
                // unlocked, then dismisses.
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
            case PopupManager.PopupType.Shop_NewYork:
                ShopItemHandler.Instance.LUnlockedThruPopup = ShopItemHandler.Levels.NewYork;
                PopupManager.Instance.Dismiss();
                break;          

            case PopupManager.PopupType.Tutorial_1:
                // Tutorial_1 moves straight to Tutorial_2 without dismissing; Tutorial_2 then
                // dismisses and asks GameNav to bring in a tip.
                PopupManager.Instance.CreatePopup(PopupManager.PopupType.Tutorial_2, true, false);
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
            
            case PopupManager.PopupType.Twitter:
                // The scene name is checked for "Menu" first, so a name containing both words
                // posts the menu variant and a name with neither posts nothing; this case never
                // dismisses the popup.
                if (Application.loadedLevelName.Contains("Menu"))
                    SocialNetworkingManager.Instance.Post(SocialNetworkingManager.SocialType.Twitter, SocialNetworkingManager.PostType.Menu);
                else if (Application.loadedLevelName.Contains("Game"))
                    SocialNetworkingManager.Instance.Post(SocialNetworkingManager.SocialType.Twitter, SocialNetworkingManager.PostType.Mission);
                break;

            case PopupManager.PopupType.Shop_Tutorial:
                // The Eligible setter in PopupEvaluation stores false whatever value it is given,
                // so this clears eligibility until a later Evaluate sets it true again.
                PopupEvaluation.Instance.Eligible = false;
                PopupManager.Instance.Dismiss();
                break;

            case PopupManager.PopupType.Shop_Offer:
                // The comparison is strict, so with 500 currency and a discounted price of 500 the
                // player is sent to Shop_Coins instead of unlocking; when affordable, the item's
                // category decides whether the vehicle or the level unlock target is written.
                if (CurrencyManager.GetCurrency() > PopupEvaluation.Instance.OfferedItem.discountedPrice) {
                    if (PopupEvaluation.Instance.OfferedItem.category == ShopItemHandler.Item.Category.Vehicle)
                        ShopItemHandler.Instance.VUnlockedThruPopup = PopupEvaluation.Instance.OfferedItem.vehicleType;
                    else
                        ShopItemHandler.Instance.LUnlockedThruPopup = PopupEvaluation.Instance.OfferedItem.levelType;
                    
                    // Setting AffordableSeen also stores it in PlayerPrefs, so later
                    // PopupEvaluation.Evaluate calls use the needed-item, score and random checks
                    // instead of the affordable check.
                    PopupEvaluation.Instance.AffordableSeen = true;
                    PopupManager.Instance.Dismiss();
                }
                else {
                    // When the offer is unaffordable the popup becomes Shop_Coins, and that
                    // popup's right or exit button leads back to Shop_Offer.
                    PopupManager.Instance.CreatePopup(PopupManager.PopupType.Shop_Coins, true, false);
                }
                break;

            case PopupManager.PopupType.Shop_Coins:
                PopupManager.Instance.CreatePopup(PopupManager.PopupType.Shop_Offer, true, true);
                break;

            case PopupManager.PopupType.Shop_Miss:
                // Declining from the missed-offer popup clears eligibility and closes, the same
                // outcome as its exit button.
                PopupEvaluation.Instance.Eligible = false;
                PopupManager.Instance.Dismiss();
                break;

        }
    }

    // Called by PopupRewards to hide regular popup UI when
    // the bonus objects are visible
    public void DisplayBonusContent() {
        // Hides all four content parents at once; no method in this class turns them back on.
        standardParent.SetActive(false);
        hiscoreParent.SetActive(false);
        offersParent.SetActive(false);
        currencyParent.SetActive(false);
    }

    // Facebook post logic
    public void Facebook() {
        AS_Forward.Play();
        // Always posts the hiscore variant whatever the popup type, and does not dismiss the
        // popup.
        SocialNetworkingManager.Instance.Post(SocialNetworkingManager.SocialType.Facebook, SocialNetworkingManager.PostType.Hiscore);
    }

    // Twitter post logic
    public void Twitter() {
        AS_Forward.Play();
        SocialNetworkingManager.Instance.Post(SocialNetworkingManager.SocialType.Twitter, SocialNetworkingManager.PostType.Hiscore);
    }

    // Process user input for the exit button
    public void ExitButtonLogic() {
        // The backward sound plays for every type. Unlike the left button, the default case
        // dismisses, so the exit button closes any popup that is not listed. Shop_Offer goes to
        // Shop_Miss and Shop_Coins back to Shop_Offer, while Shop_Tutorial and Shop_Miss clear
        // eligibility before closing.
        AS_Backward.Play();
        switch (type) {
            case PopupManager.PopupType.Shop_Tutorial:
                PopupEvaluation.Instance.Eligible = false;
                PopupManager.Instance.Dismiss();
                break;
            case PopupManager.PopupType.Shop_Offer:
                PopupManager.Instance.CreatePopup(PopupManager.PopupType.Shop_Miss, true, true);
                break;
            case PopupManager.PopupType.Shop_Coins:
                PopupManager.Instance.CreatePopup(PopupManager.PopupType.Shop_Offer, true, true);
                break;
            case PopupManager.PopupType.Shop_Miss:
                PopupEvaluation.Instance.Eligible = false;
                PopupManager.Instance.Dismiss();
                break;
            default:
                PopupManager.Instance.Dismiss();
                break;
        }
    }

    // Exit button press
    public void InstantlyDismiss() {
        // Hands straight to PopupManager, bypassing the type switch and the button sounds.
        PopupManager.Instance.InstantlyDismiss();
    }

    #region Getter/Setters
    /// <summary>
    /// Set this before any button handler runs; until then type holds default(PopupType), the
    /// enum's first value, and every switch above branches on it.
    /// </summary>
    public PopupManager.PopupType Type {
        get { return type; }
        set { type = value; }
    }

    /// <summary>
    /// The four parent nodes and the strike sprite have getters only, so callers can toggle or read
    /// them but not replace them, while buttons, sprites and text boxes can also be reassigned.
    /// </summary>
    public GameObject GO_StandardParent {
        get { return standardParent; }
    }

    public GameObject GO_HiscoreParent {
        get { return hiscoreParent; }
    }

    public GameObject GO_OffersParent {
        get { return offersParent; }
    }

    public GameObject GO_CurrencyParent {
        get { return currencyParent; }
    }

    // Buttons
    public GameObject GO_LeftButton {
        get { return leftButton; }
        set { leftButton = value; }
    }

    public GameObject GO_RightButton {
        get { return rightButton; }
        set { rightButton = value; }
    }

    public GameObject GO_ExitButton {
        get { return exitButton; }
        set { exitButton = value; }
    }

    // Sprites
    public PackedSprite PS_MainImage {
        get { return mainImage; }
        set { mainImage = value; }
    }

    public PackedSprite PS_ShopImageOne {
        get { return shopImageOne; }
        set { shopImageOne = value; }
    }

    public PackedSprite PS_ShopImageTwo {
        get { return shopImageTwo; }
        set { shopImageTwo = value; }
    }

    public PackedSprite PS_ShopImageThree {
        get { return shopImageThree; }
        set { shopImageThree = value; }
    }

    public PackedSprite PS_IconImage {
        get { return iconImage; }
        set { iconImage = value; }
    }

    public PackedSprite PS_MainBackground {
        get { return mainBackground; }
        set { mainBackground = value; }
    }

    // Text Boxes
    public SpriteText Txt_MainImageTxt {
        get { return mainImageText; }
        set { mainImageText = value; }
    }

    public SpriteText Txt_LeftButton {
        get { return leftButtonText; }
        set { leftButtonText = value; }
    }

    public SpriteText Txt_RightButton {
        get { return rightButtonText; }
        set { rightButtonText = value; }
    }

    public SpriteText Txt_LeftButton_Helvetica {
        get { return leftButtonHelveticaText; }
        set { leftButtonHelveticaText = value; }
    }

    public SpriteText Txt_RightButton_Helvetica {
        get { return rightButtonHelveticaText; }
        set { rightButtonHelveticaText = value; }
    }

    public SpriteText Txt_Title {
        get { return title; }
        set { title = value; }
    }

    public SpriteText Txt_FullDescription {
        get { return fullDescription; }
        set { fullDescription = value; }
    }

    public SpriteText Txt_QuaterDescription {
        get { return quaterDescription; }
        set { quaterDescription = value; }
    }

    public SpriteText Txt_HalfDescription {
        get { return halfDescription; }
        set { halfDescription = value; }
    }

    public SpriteText Txt_HiDescription {
        get { return hiDescriptionText; }
        set { hiDescriptionText = value; }
    }

    public SpriteText Txt_HiScore {
        get { return hiScoreText; }
        set { hiScoreText = value; }
    }

    // Offers screen
    public GameObject Offers_GO_MissionTextParent {
        get { return offers_missionTextParent; }
        set { offers_missionTextParent = value; }
    }
    public GameObject Offers_GO_HiscoreTextParent {
        get { return offers_hiscoreTextParent; }
        set { offers_hiscoreTextParent = value; }
    }
    public GameObject Offers_GO_RandomTextParent {
        get { return offers_randomTextParent; }
        set { offers_randomTextParent = value; }
    }

    public PackedSprite Offers_PS_WasStrike {
        get { return ps_offersWasStrike; }
    }

    public SpriteText Offers_Txt_Was {
        get { return offers_wasText; }
        set { offers_wasText = value; }
    }

    public SpriteText Offers_Txt_Now {
        get { return offers_nowText; }
        set { offers_nowText = value; }
    }

    public SpriteText Offers_Txt_LeftButton {
        get { return offers_leftButtonText; }
        set { offers_leftButtonText = value; }
    }

    public SpriteText Offers_Txt_RightButton {
        get { return offers_rightButtonText; }
        set { offers_rightButtonText = value; }
    }

    public SpriteText Offers_Txt_Mission {
        get { return offers_missionText; }
        set { offers_missionText = value; }
    }

    public SpriteText Offers_Txt_Hiscore {
        get { return offers_hiscoreText; }
        set { offers_hiscoreText = value; }
    }

    public SpriteText Offers_Txt_Random {
        get { return offers_randomText; }
        set { offers_randomText = value; }
    }
    #endregion    
}
