/*
 * Builds and tears down one modal popup at a time, filling a shared popup prefab with the layout,
 * text, images and buttons for the requested kind. CreatePopup either loads and brings in a new
 * popup panel or reuses the one on screen, resets every layout and label, then configures it
 * through one switch branch per type. Dismiss runs per-type side effects, such as storing tutorial
 * flags or granting starting coins, before destroying the panel after a short delay. The
 * currentPopup field is the shared state: while it is set, a fresh CreatePopup call returns null.
 * The manager is a persistent singleton that, on Awake, subscribes to the bonus-enabled event so a
 * finished multiplier video opens its success popup.
 */
using UnityEngine;
using System.Collections;

public class PopupManager : MonoBehaviour
{
    #region members
    /// <summary>
    /// Each value selects one branch of the switch in CreatePopup; MAX has no branch and shows only
    /// the reset standard layout. Several branches pass type.ToString() as the animation name, so
    /// renaming Shop_Classic, Shop_Historic, Shop_Tourist or the four tutorial values changes which
    /// image animation is requested.
    /// </summary>
    public enum PopupType { Shop_Classic, Shop_Historic, Shop_Tourist, Shop_NewYork, Tutorial_1, Tutorial_2, Tutorial_Crash, Tutorial_Jam, HiScore, Twitter, Shop_Offer, Shop_Coins, Shop_Miss, Shop_Tutorial, Multiplier_Video, Multiplier_Video_Complete, Bomb_Video, Bomb_Video_Complete, Too_Many_Video_Views, MAX }
    /// <summary>
    /// Singleton backing field, set either by Awake on the first instance or by the Instance getter
    /// when it creates a container object.
    /// </summary>
    private static volatile PopupManager _instance;
    private static object _lock = new object();
    /// <summary>
    /// Root object of the popup currently shown, or null when none is; CreatePopup and the
    /// CurrentPopup property both read it.
    /// </summary>
    private GameObject currentPopup;
    #endregion

    #region properties
    /// <summary>
    /// Unity's overloaded comparison makes a destroyed popup compare equal to null, so this turns
    /// false once DestroyPanel or InstantlyDismiss has taken effect.
    /// </summary>
    public bool CurrentPopup { get { return currentPopup != null ? true : false; } }
    #endregion

    #region event declarations
    /// <summary>
    /// Raised through HasCompletedBonusPopupNarrative, which PopupRewards calls from its cancel,
    /// confirm and ad callbacks when a bonus popup sequence ends.
    /// </summary>
    public event System.Action CompletedBonusPopupNarrativeEvent;
    #endregion

    #region methods
    /// <summary>
    /// With exists false a new popup is loaded, unless one is already open, in which case null is
    /// returned and callers must handle that. With exists true the popup already in currentPopup is
    /// reconfigured in place, so it must be non-null. leftBtn shows or hides the left button. The
    /// controller is returned so callers can react to its buttons.
    /// </summary>
    public PopupController CreatePopup(PopupType type, bool exists, bool leftBtn)
    {
        if (!exists)
        {
            if (currentPopup != null) { return null; }
            // Loading assigns currentPopup immediately, so any later CreatePopup with exists false
            // returns null until this popup is destroyed.
            currentPopup = UILoad.LoadGO(UILoad.Type.Popup);
            currentPopup.GetComponent<UIPanel>().BringIn();
        }
        PopupController controller = currentPopup.GetComponentInChildren<PopupController>();
        // Type is stored before the video-limit substitution below, so a Bomb_Video or
        // Multiplier_Video popup shown in its too-many-views form keeps its requested type, which
        // is what Dismiss later reads.
        controller.Type = type;

        // Everything is switched off first because a reused popup may still show the previous
        // type's layout; the standard layout is then turned on as the default that most branches
        // fill in.
        HideAllLayouts(controller);
        controller.GO_StandardParent.SetActive(true);

        // When the ad manager reports the video view limit reached, both video offers fall through
        // to the Too_Many_Video_Views branch instead.
        if (type == PopupType.Bomb_Video || type == PopupType.Multiplier_Video)
        {
            if (ADManager.Instance.HasViewedMaxVideos)
            {
                type = PopupType.Too_Many_Video_Views;
            }
        }

        if (!leftBtn) { controller.GO_LeftButton.SetActiveRecursively(false); }
        else { controller.GO_LeftButton.SetActiveRecursively(true); }
        controller.GO_RightButton.SetActiveRecursively(true);

        // The chained assignment clears all seven description and button labels so no text from a
        // previous type lingers; each branch then fills only the fields it uses.
        controller.Txt_HalfDescription.Text = controller.Txt_QuaterDescription.Text = controller.Txt_FullDescription.Text = controller.Txt_LeftButton_Helvetica.Text = controller.Txt_LeftButton.Text = controller.Txt_RightButton_Helvetica.Text = controller.Txt_RightButton.Text = string.Empty;
        // Restores the full description's character size to 20; the Twitter branch changes the
        // size of the quarter description, not this one.
        controller.Txt_FullDescription.SetCharacterSize(20);
        // Icon animation goes back to frame 0; the Twitter branch is the only one that picks other
        // frames.
        controller.PS_IconImage.PlayAnim(0);
        // The animated main image is the default and the material-based image is hidden; only the
        // New York branch swaps these two.
        controller.PS_MainImage.gameObject.SetActive(true);
        controller.Hacked_MainImage.gameObject.SetActive(false);

        switch (type)
        {
            case PopupType.Shop_Classic:
                controller.PS_MainImage.PlayAnim(type.ToString());
                controller.Txt_MainImageTxt.Text = "CLASSIC";
                controller.Txt_Title.Text = "IT'S CLASSIC";
                // Moves the half description 16 units up relative to its current local position;
                // the three other level shop branches apply the same shift.
                controller.Txt_HalfDescription.transform.localPosition += Vector3.up * 16.0f;
                controller.Txt_HalfDescription.Text = "Cause carnage in Classic London! Try to:\n\n- Detonate a Petrol Station!\n- Collapse some scaffolding!\n- Set fire to The Queen's Victory!\n\nUnlock now and cause carnage in the Classic scene!";
                // The level price is formatted with N0, so 15000 is shown as "15,000" under an
                // English culture.
                controller.Txt_RightButton_Helvetica.Text = ShopPrices.GetLevelPrice(ShopItemHandler.Levels.Classic, false).ToString("N0");
                break;
            case PopupType.Shop_Historic:
                controller.PS_MainImage.PlayAnim(type.ToString());
                controller.Txt_MainImageTxt.Text = "HISTORIC";
                controller.Txt_Title.Text = "MAKE HISTORY";
                controller.Txt_HalfDescription.transform.localPosition += Vector3.up * 16.0f;
                controller.Txt_HalfDescription.Text = "Re-write history (or just blow some of it up) by:\n\n- Shattering Big Ben!\n- Knocking over Nelson's Column!\n- Collapsing the London Tower!\n\nUnlock now and cause carnage in the Historic scene!";
                controller.Txt_RightButton_Helvetica.Text = ShopPrices.GetLevelPrice(ShopItemHandler.Levels.Historic, false).ToString("N0");
                break;
            case PopupType.Shop_Tourist:
                controller.PS_MainImage.PlayAnim(type.ToString());
                controller.Txt_MainImageTxt.Text = "TOURIST";
                controller.Txt_Title.Text = "FLASH, FLASH";
                controller.Txt_HalfDescription.transform.localPosition += Vector3.up * 16.0f;
                controller.Txt_HalfDescription.Text = "Give the Tourists something to photograph by:\n\n- Blowing up Battersea!\n- Rolling the London Wheel!\n- Smashing up the Subway!\n\nUnlock now and cause carnage in the Tourist scene!";
                controller.Txt_RightButton_Helvetica.Text = ShopPrices.GetLevelPrice(ShopItemHandler.Levels.Tourist, false).ToString("N0");
                break;
            case PopupType.Shop_NewYork:
                // New York uses the separate material-driven image instead of the animated main
                // image.
                controller.PS_MainImage.gameObject.SetActive(false);
                controller.Hacked_MainImage.gameObject.SetActive(true);
                controller.Hacked_MainImage.SetMaterial(controller.Hacked_NewYork_Material);
                controller.Txt_MainImageTxt.Text = "NEW YORK";
                controller.Txt_Title.Text = "NEW YORK TITLE";
                controller.Txt_HalfDescription.transform.localPosition += Vector3.up * 16.0f;
                controller.Txt_HalfDescription.Text = "New York description:\n\n- Blowing up a New York thing!\n- Rolling a New York thing!\n- Smashing a New York thing!\n\nUnlock now and cause carnage in the New York scene!";
                controller.Txt_RightButton_Helvetica.Text = ShopPrices.GetLevelPrice(ShopItemHandler.Levels.NewYork, false).ToString("N0");
                break;
            case PopupType.Tutorial_1:
                controller.PS_MainImage.PlayAnim(type.ToString());
                controller.Txt_MainImageTxt.Text = "GET ACROSS";
                controller.Txt_Title.Text = "AIM OF THE GAME";
                controller.Txt_HalfDescription.Text = "Keep the traffic flowing as long as you can to win Coins.\n\nPlus, you can earn Coins by causing spectacular crashes too!";
                controller.Txt_RightButton.Text = "NEXT";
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
            case PopupType.HiScore:
                // The hi-score layout replaces the image area and both buttons, and the title
                // moves 50 units up relative to where it currently sits.
                controller.GO_HiscoreParent.SetActiveRecursively(true);
                controller.PS_MainImage.transform.parent.gameObject.SetActiveRecursively(false);
                controller.GO_RightButton.SetActiveRecursively(false);
                controller.GO_LeftButton.SetActiveRecursively(false);
                controller.Txt_Title.transform.localPosition += Vector3.up * 50;
                // A new best score shows the score; otherwise the best damage figure is shown
                // prefixed with "@".
                if (ChallengeManager.Instance.NewBestScore)
                {
                    controller.Txt_Title.Text = "AWESOME SCORE!";
                    controller.Txt_HiDescription.Text = CopyScript.Instance.GetHiscore.popupScoreDescription;
                    controller.Txt_HiScore.Text = ChallengeManager.Instance.BestScore.ToString("N0");
                }
                else
                {
                    controller.Txt_Title.Text = "EXPLOSIVE SCORE!";
                    controller.Txt_HiDescription.Text = CopyScript.Instance.GetHiscore.popupDamageDescription;
                    controller.Txt_HiScore.Text = "@" + ChallengeManager.Instance.BestDamage.ToString("N0");
                }
                break;
            case PopupType.Twitter:
                // Turning off the main image's parent hides the whole image area for this layout.
                controller.PS_MainImage.transform.parent.gameObject.SetActiveRecursively(false);
                string text = string.Empty;
                // The status text depends on the loaded scene's name; in a game scene it is set
                // only on the game over screen, otherwise it stays empty.
                if (Application.loadedLevelName.Contains("Menu"))
                {
                    text = CopyScript.Instance.GetTwitter.androidMenuStatus;
                    controller.PS_IconImage.PlayAnim(1);
                }
                else if (Application.loadedLevelName.Contains("Game"))
                {
                    // game over screen only
                    if (GameManager.Instance.GameOverScreen)
                    {
                        // The mission description fills the placeholder in the format string, and
                        // the icon frame is the mission image id plus one, so id 2 plays frame 3.
                        text = string.Format(CopyScript.Instance.GetTwitter.androidMissionStatus,MissionSystem.GetMissionDescription(SocialNetworkingManager.Instance.PostingMissionIndex));
                        controller.PS_IconImage.PlayAnim(MissionSystem.GetMissionImageID(SocialNetworkingManager.Instance.PostingMissionIndex) + 1);
                    }
                }
                controller.Txt_QuaterDescription.SetCharacterSize(30);
                controller.Txt_QuaterDescription.Text = text;
                controller.Txt_Title.Text = "SHARE ON TWITTER";
                controller.Txt_RightButton.Text = "TWEET";
                break;
            case PopupType.Shop_Tutorial:
                controller.PS_MainImage.PlayAnim("Bike");
                controller.Txt_MainImageTxt.Text = "BIKE";
                controller.Txt_Title.Text = "FREE COINS";
                // The 1,500 in this text matches the amount Dismiss adds when a Shop_Tutorial
                // popup is closed.
                controller.Txt_HalfDescription.Text = "Welcome to the Upgrades Store!\n\nThis is where you unlock your new vehicles and City locations.\n\nYou seem nice. Take this 1,500 Credits and go unlock the Bike!";
                controller.Txt_RightButton.Text = "COLLECT";
                break;
            case PopupType.Shop_Offer:
                // Switches from the standard to the offers layout and hides all three text groups
                // so exactly one can be turned on below.
                controller.GO_OffersParent.SetActive(true);
                controller.GO_StandardParent.SetActive(false);
                controller.Offers_GO_MissionTextParent.SetActive(false);
                controller.Offers_GO_HiscoreTextParent.SetActive(false);
                controller.Offers_GO_RandomTextParent.SetActive(false);
                
                ShowOfferedItemImage(controller);

                // Hiscore and Hidamage share the same text group and message; an evaluation type
                // not listed here leaves all three groups hidden.
                switch (PopupEvaluation.Instance.PopupType)
                {
                    case PopupEvaluation.Type.Mission:
                        controller.Offers_GO_MissionTextParent.SetActive(true);
                        controller.Offers_Txt_Mission.Text = PopupEvaluation.Instance.OfferedItem.presentableName + " discount!";
                        break;
                    case PopupEvaluation.Type.Hiscore:
                        controller.Offers_GO_HiscoreTextParent.SetActive(true);
                        controller.Offers_Txt_Hiscore.Text = "Congratulations! Your hi-score has just unlocked a BIG discount!";
                        break;
                    case PopupEvaluation.Type.Hidamage:
                        controller.Offers_GO_HiscoreTextParent.SetActive(true);
                        controller.Offers_Txt_Hiscore.Text = "Congratulations! Your hi-score has just unlocked a BIG discount!";
                        break;
                    case PopupEvaluation.Type.Rand:
                        controller.Offers_GO_RandomTextParent.SetActive(true);
                        controller.Offers_Txt_Random.Text = "Congratulations! You have just unlocked a BIG discount!";
                        break;
                }

                controller.Offers_Txt_Was.Text = "WAS :   " + PopupEvaluation.Instance.OfferedItem.price.ToString("N0");
                controller.Offers_Txt_Now.Text = "NOW :   " + PopupEvaluation.Instance.OfferedItem.discountedPrice.ToString("N0");
                // The strike-through width is 14 units per digit of the unformatted price, so a
                // price of 2500 gives 4 digits and a 56 by 2 line.
                controller.Offers_PS_WasStrike.SetSize(14 * PopupEvaluation.Instance.OfferedItem.price.ToString().Length, 2);
                controller.Offers_Txt_LeftButton.Text = "MISS OUT";
                controller.Offers_Txt_RightButton.Text = "GET IT";

                break;
            case PopupType.Shop_Coins:
                // The currency layout is added on top of the standard layout left on earlier; the
                // right button and image area are hidden.
                controller.GO_CurrencyParent.SetActive(true);
                controller.GO_RightButton.SetActive(false);
                controller.PS_MainImage.transform.parent.gameObject.SetActive(false);
                controller.Txt_Title.Text = "NOT ENOUGH COINS";
                break;
            case PopupType.Shop_Miss:
                // Reuses the offers layout as a confirmation step for declining the offer, with
                // the random text group carrying the question.
                controller.GO_OffersParent.SetActive(true);
                controller.GO_StandardParent.SetActive(false);
                controller.Offers_GO_MissionTextParent.SetActive(false);
                controller.Offers_GO_HiscoreTextParent.SetActive(false);
                controller.Offers_GO_RandomTextParent.SetActive(false);

                ShowOfferedItemImage(controller);

                controller.Offers_GO_RandomTextParent.SetActiveRecursively(true);
                controller.Offers_Txt_Random.Text = "Are you sure you want to miss this one time offer?";
                controller.Offers_Txt_Was.Text = "WAS :   " + PopupEvaluation.Instance.OfferedItem.price.ToString("N0");
                controller.Offers_Txt_Now.Text = "NOW :   " + PopupEvaluation.Instance.OfferedItem.discountedPrice.ToString("N0");
                controller.Offers_PS_WasStrike.SetSize(14 * PopupEvaluation.Instance.OfferedItem.price.ToString().Length, 2);
                controller.Offers_Txt_LeftButton.Text = "NO";
                controller.Offers_Txt_RightButton.Text = "YES";
                break;
            case PopupType.Multiplier_Video:
                // The multiplier sub-popup replaces all three main layouts; its mode depends on
                // whether bonus time is still running.
                controller.multiplierBonusPopup.Display(true);
                controller.GO_StandardParent.SetActive(false);
                controller.GO_HiscoreParent.SetActive(false);
                controller.GO_OffersParent.SetActive(false);

                if (BonusScoreController.HasRemainingBonusTime)
                {
                    controller.multiplierBonusPopup.SetDisplay((int)PopupRewards.DisplayMode.extendBonus);
                }
                else
                {
                    controller.multiplierBonusPopup.SetDisplay((int)PopupRewards.DisplayMode.getBonus);
                }
                break;
            case PopupType.Multiplier_Video_Complete:
                // Layouts are hidden again to undo the standard layout enabled earlier, leaving
                // only the sub-popup visible; the bomb and too-many-views branches below do the
                // same.
                HideAllLayouts(controller);
                controller.multiplierBonusPopup.Display(true);
                controller.multiplierBonusPopup.SetDisplay((int)PopupRewards.DisplayMode.receivedBonus);
                break;
            case PopupType.Bomb_Video:
                HideAllLayouts(controller);
                controller.bombsPopup.Display(true);
                controller.bombsPopup.SetDisplay((int)PopupBombs.DisplayMode.getBombs);
                break;
            case PopupType.Bomb_Video_Complete:
                HideAllLayouts(controller);
                controller.bombsPopup.Display(true);
                controller.bombsPopup.SetDisplay((int)PopupBombs.DisplayMode.receivedBombs);
                break;
            case PopupType.Too_Many_Video_Views:
                HideAllLayouts(controller);
                controller.tooManyVideoViewsObject.SetActive(true);
                break;
        }

        // Every branch, including the video ones, returns the same controller whose Type was set
        // above.
        return controller;
    }

    /// <summary>
    /// The offered item's name picks which of three image slots is used: city levels in slot
    /// three, listed vehicles in slot two, anything else in slot one.
    /// </summary>
    private void ShowOfferedItemImage(PopupController controller)
    {
        // The item name doubles as the animation name in whichever image slot is chosen.
        string item = PopupEvaluation.Instance.OfferedItem.name;
        if (item == "Classic" || item == "Historic" || item == "Tourist")
        {
            controller.PS_ShopImageOne.gameObject.SetActive(false);
            controller.PS_ShopImageTwo.gameObject.SetActive(false);
            controller.PS_ShopImageThree.PlayAnim(item);
        }
        else if (item == "Tractor" || item == "Transporter" || item == "WhiteVan" || item == "Digger" || item == "FireworksTruck" || item == "JetCar" || item == "IceCreamVan" || item == "CementMixer")
        {
            controller.PS_ShopImageOne.gameObject.SetActive(false);
            controller.PS_ShopImageThree.gameObject.SetActive(false);
            controller.PS_ShopImageTwo.PlayAnim(item);
        }
        else
        {
            controller.PS_ShopImageTwo.gameObject.SetActive(false);
            controller.PS_ShopImageThree.gameObject.SetActive(false);
            controller.PS_ShopImageOne.PlayAnim(item);
        }
    }

    /// <summary>
    /// Turns off every layout group and sub-popup; callers then turn on the single one they need.
    /// </summary>
    private void HideAllLayouts(PopupController controller)
    {
        controller.bombsPopup.Display(false);
        controller.multiplierBonusPopup.Display(false);
        controller.tooManyVideoViewsObject.SetActive(false);
        controller.GO_StandardParent.SetActive(false);
        controller.GO_HiscoreParent.SetActive(false);
        controller.GO_OffersParent.SetActive(false);
        controller.GO_CurrencyParent.SetActive(false);
    }

    /// <summary>
    /// Subscribed in Awake to the bonus-enabled event; it asks for a fresh popup, so it returns
    /// null and shows nothing if another popup is still open.
    /// </summary>
    private void BonusEnabledListener()
    {
        // create success popup
        CreatePopup(PopupType.Multiplier_Video_Complete, false, false);
    }

    /// <summary>
    /// Does nothing without a popup. Other types animate out, run their side effects and are
    /// destroyed 0.5 seconds later; a HiScore popup is destroyed without waiting and the game over
    /// screen is brought in.
    /// </summary>
    public void Dismiss()
    {
        if (currentPopup != null)
        {
            PopupController controller = currentPopup.GetComponentInChildren<PopupController>();

            // Hiscores are dismissed differently
            if (controller.Type != PopupType.HiScore)
            {
                currentPopup.GetComponent<UIPanel>().Dismiss();

                if (controller.Type == PopupType.Tutorial_1 || controller.Type == PopupType.Tutorial_2)
                {
                    // Either intro tutorial page marks the first-run tutorial as seen in
                    // PlayerPrefs.
                    PlayerPrefs.SetInt("FirstTime", 1);
                }
                else if (controller.Type == PopupType.Shop_Tutorial)
                {
                    AppController.Instance.FirstTime = false;
                    // Grants the 1,500 coins promised in the Shop_Tutorial text and refreshes the
                    // shop's currency label with N0 formatting.
                    DallaVo.CurrencyManager.AddCurrency(1500);

                    UIController_Menu.Instance.ShopCurrencyText.Text = DallaVo.CurrencyManager.GetCurrency().ToString("N0");
                }
                else if (controller.Type == PopupType.Tutorial_Crash)
                {
                    AppController.Instance.FirstCrash = false;
                    PlayerPrefs.SetInt("FirstCrash", 1);
                }
                else if (controller.Type == PopupType.Tutorial_Jam)
                {
                    AppController.Instance.FirstJam = false;
                    PlayerPrefs.SetInt("FirstJam", 1);
                }

                controller.Dismiss();
                // The panel remains for 0.5 seconds after its exit begins before it is destroyed.
                StartCoroutine(DestroyPanel(0.5f));
            }
            else
            {
                StartCoroutine(DestroyPanel(0));
                GameNav.Instance.BringInGameOver();
            }
        }
    }

    /// <summary>
    /// Destroys the popup at once, skipping the exit animation and every per-type side effect that
    /// Dismiss performs.
    /// </summary>
    public void InstantlyDismiss()
    {
        GameObject.Destroy(currentPopup);
    }

    /// <summary>
    /// The popup's instance id is captured before the wait, and the popup is destroyed only if
    /// currentPopup is still that object, so a popup created during the wait survives. currentPopup
    /// must be non-null when this starts.
    /// </summary>
    private IEnumerator DestroyPanel(float waitTime)
    {
        int popupInstanceId = currentPopup.GetInstanceID();

        yield return new WaitForSeconds(waitTime);

        if (popupInstanceId == currentPopup.GetInstanceID())
        {
            GameObject.Destroy(currentPopup);
        }
    }

    /// <summary>
    /// The event is raised only when there are subscribers, since invoking a null delegate would
    /// throw.
    /// </summary>
    public void HasCompletedBonusPopupNarrative()
    {
        // notify the sequencer (or whoever wants to listen)
        if (CompletedBonusPopupNarrativeEvent != null)
        {
            CompletedBonusPopupNarrativeEvent();
        }
    }
    #endregion

    #region accessors
    /// <summary>
    /// On first access a new GameObject gets this component, and the container is named after the
    /// type; adding the component runs Awake, which also assigns the singleton field.
    /// </summary>
    public static PopupManager Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (_lock)
                {
                    GameObject container = new GameObject();
                    container.AddComponent<PopupManager>();

                    _instance = container.GetComponent<PopupManager>();
                    container.name = _instance.GetType().ToString();
                }
            }
            return _instance;
        }
    }
    #endregion

    #region unity methods
    /// <summary>
    /// DontDestroyOnLoad keeps the manager across scene loads; a second instance destroys its own
    /// object and returns before subscribing, so only the surviving manager listens for the bonus
    /// event.
    /// </summary>
    private void Awake()
    {
        DontDestroyOnLoad(this);

        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }
        else if (_instance == null)
        {
            _instance = GetComponent<PopupManager>();
        }

        BonusScoreController.bonusEnabled += BonusEnabledListener;
    }
    #endregion
}
