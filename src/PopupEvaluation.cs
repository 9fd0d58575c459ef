using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DallaVo;

// This class is only relevant for the MainMenu(?)
// Evaluates which popup to show, and when to show it
public class PopupEvaluation : MonoBehaviour {

    /// <summary>
    /// Records which rule picked the current offer. CheckAffordable does not change it, so it keeps
    /// its earlier value on that path.
    /// </summary>
    public enum Type {
        Mission,
        Hiscore,
        Hidamage,
        Rand
    }
    private Type type;

    // Declare a static volatile object of this class
    private static volatile PopupEvaluation _instance;

    // Declare an object to lock on
    private static object _lock;

    private ShopItemHandler.Item offeredItem;
    // keep track of whether or not the user is eligible to see a popup at this instance
    // this is switched to false every time a popup is dimissed by the user
    private bool eligible = false;
    // Once evaluations since the last popup reach evaluationsUntilShow, a popup can be displayed
    // A random popup is only considered once maxEvaluationsUntilShow is reached
    private int evaluationsUntilShow = 5;
    private int maxEvaluationsUntilShow = 10;
    private bool discountedPrice = false;
    private bool affordableSeen = false;
    private int evaluationsSinceLast = 0;

    // DEBUG
    [SerializeField]
    private VehicleType debugShopItem;

    /// <summary>
    /// The private constructor stops `new` from being used outside the class; instances come only
    /// from AddComponent through Instance, or from a scene object.
    /// </summary>
    private PopupEvaluation() { }

    static PopupEvaluation() {
        _instance = null;
        _lock = new object();
    }

    #region Getter/Setters
    public Type PopupType {
        get { return type; }
    }

    public ShopItemHandler.Item OfferedItem {
        get { return offeredItem; }
    }

    /// <summary>
    /// Any assignment leaves eligible false. Only Evaluate ever sets it true.
    /// </summary>
    public bool Eligible {
        get { return eligible; }
        set { eligible = false; }
    }

    public bool DiscountedPrice {
        get { return discountedPrice; }
        set { discountedPrice = value; }
    }

    public bool AffordableSeen {
        get { return affordableSeen; }
        // The stored key is always written as 1, whatever value is assigned, so after a restart it
        // always reads back as seen.
        set {
            affordableSeen = value;
            PlayerPrefs.SetInt("AffordableSeen", 1);
        }
    }
    #endregion

    // Start 
    private void Start() {
        // A missing key reads as 0, so a first launch starts as not seen and goes through
        // CheckAffordable.
        affordableSeen = PlayerPrefs.GetInt("AffordableSeen") == 0 ? false : true;
    }

    // Evaluate - method that is checked every time the menu scene is loaded, 
    // but we have conditions to limit the evaluator to check only every 5 times
    // This evaluator will evaulate which popup to show, but won't show it immediately
    public void Evaluate() {
        // Call this once per menu load. The checks run in priority order: mission item, then
        // score, then random. Until an affordable offer has been accepted, only the affordable
        // check runs.
        evaluationsSinceLast++;

        // wait a set amount of evaluations before showing the next popup
        if (evaluationsSinceLast >= evaluationsUntilShow) {
            // If the affordable popup has already been seen, go into normal criteria
            // Otherwise check if there is an item that is affordable
            if (affordableSeen) {
                // First check if a shop item was needed
                if (NeededShopItem()) {
                    eligible = true;
                }

                // Second check if we can show based on hiscore or hidamage
                else if (CheckScore()) {
                    eligible = true;
                }

                // Finally check for a random
                else if (CheckRandom()) {
                    eligible = true;
                }
            }
            else {
                // See below
                if (CheckAffordable()) {
                    eligible = true;
                }
            }
        }

        // If we are going to show a popup after evaluation (don't want to always wait for this to happen)
        // reset the evaluationsSinceLast so there is a chance that at next instance we can display a popup
        // if we don't do this here, and the user opens the game first thing, we will always display the popup
        // since we don't ever clear the evaluationsSinceLast
        if (eligible) {
            // The counter restarts only when a popup became eligible. Because eligible is never
            // set false here, a stale true from an earlier evaluation also resets it.
            evaluationsSinceLast = 0;
        }
    }

    // Show the popup after a little bit of time has elapsed
    public void ShowOffer() {
        // This needs the instance's GameObject to be active, since the coroutine runs on it.
        StartCoroutine(WaitForOffer());
    }

    private IEnumerator WaitForOffer() {
        // Menu input is blocked for the 0.3 second delay so nothing else opens meanwhile.
        // discountedPrice is set only after the popup is created.
        UIController_Menu.Instance.UIManager_Menu.blockInput = true;
        yield return new WaitForSeconds(0.3f);
        UIController_Menu.Instance.UIManager_Menu.blockInput = false;
        PopupManager.Instance.CreatePopup(PopupManager.PopupType.Shop_Offer, false, false);
        discountedPrice = true;
    }

    // store for later
    private void OnApplicationPause(bool pause) {
        // The counter survives backgrounding only through PlayerPrefs.
        if (pause)
            PlayerPrefs.SetInt("Evaluations", evaluationsSinceLast);
        else {
            // On resume the counter is clamped to one below the threshold, so the next Evaluate
            // qualifies. Example: a stored 8 with a threshold of 5 becomes 4, and the next call
            // brings it to 5.
            evaluationsSinceLast = PlayerPrefs.GetInt("Evaluations");

            // Make sure you can still get a popup the first time back into the game
            if (evaluationsSinceLast >= evaluationsUntilShow)
                evaluationsSinceLast = evaluationsUntilShow - 1;
        }
    }

    // 1. Check if Shop item is needed
    // Return true if needed
    private bool NeededShopItem() {
        // We can just award if we know that there is something we can award
        bool awardItem = false;
        // A level mission for a locked level ends the slot loop at once and returns true; an
        // unlocked level offers nothing.
        bool updateType = false;

        // Goes through the three mission slots in order. An earlier slot wins for levels, while
        // for vehicles a later matching slot overwrites offeredItem.
        for (int i = 0; i < 3; i++) {
            switch (MissionSystem.GetMissionGID(i)) {

                // Check for levels
                case "MULTI_CLASSIC":
                    // The flag is set before the unlock check, so each level is considered at most
                    // once, even when it is already unlocked.
                    if (PlayerPrefs.GetInt("Discounted_" + ShopItemHandler.Levels.Classic.ToString()) == 0) {
                        PlayerPrefs.SetInt("Discounted_" + ShopItemHandler.Levels.Classic.ToString(), 1);
                        updateType = !ShopItemHandler.Instance.IsLevelUnlocked(ShopItemHandler.Levels.Classic);

                        // Just in case it is already unlocked
                        if (updateType)
                            offeredItem = ShopItemHandler.Instance.GetLevel(ShopItemHandler.Levels.Classic);
                    }
                    break;

                case "MULTI_HISTORIC":
                    if (PlayerPrefs.GetInt("Discounted_" + ShopItemHandler.Levels.Historic.ToString()) == 0) {
                        PlayerPrefs.SetInt("Discounted_" + ShopItemHandler.Levels.Historic.ToString(), 1);
                        updateType = !ShopItemHandler.Instance.IsLevelUnlocked(ShopItemHandler.Levels.Historic);

                        // Just in case it is already unlocked
                        if (updateType)
                            offeredItem = ShopItemHandler.Instance.GetLevel(ShopItemHandler.Levels.Historic);
                    }
                    break;

                case "MULTI_TOURIST":
                    if (PlayerPrefs.GetInt("Discounted_" + ShopItemHandler.Levels.Tourist.ToString()) == 0) {
                        PlayerPrefs.SetInt("Discounted_" + ShopItemHandler.Levels.Tourist.ToString(), 1);
                        updateType = !ShopItemHandler.Instance.IsLevelUnlocked(ShopItemHandler.Levels.Tourist);

                        // Just in case it is already unlocked
                        if (updateType)
                            offeredItem = ShopItemHandler.Instance.GetLevel(ShopItemHandler.Levels.Tourist);
                    }
                    break;

                // Check for vehicles
                case "BLOW_PTANKER":
                    // Several mission IDs map to the same vehicle. Its Discounted flag means only
                    // the first match can offer it.
                    CheckAndAwardVehicle(VehicleType.FuelTanker, ref awardItem);
                    break;
                case "BLOW_S_PTANKER":
                    CheckAndAwardVehicle(VehicleType.FuelTanker, ref awardItem);
                    break;
                case "PASS_PTANKER":
                    CheckAndAwardVehicle(VehicleType.FuelTanker, ref awardItem);
                    break;

                case "CRASH_COURIER":
                    CheckAndAwardVehicle(VehicleType.Bike, ref awardItem);
                    break;
                case "PASS_COURIER":
                    CheckAndAwardVehicle(VehicleType.Bike, ref awardItem);
                    break;

                case "CRASH_HVAN":
                    CheckAndAwardVehicle(VehicleType.HippieVan, ref awardItem);
                    break;
                case "PASS_HVAN":
                    CheckAndAwardVehicle(VehicleType.HippieVan, ref awardItem);
                    break;

                case "CRASH_LIMO":
                    CheckAndAwardVehicle(VehicleType.Limo, ref awardItem);
                    break;
                case "PASS_LIMOUSINE":
                    CheckAndAwardVehicle(VehicleType.Limo, ref awardItem);
                    break;

                case "CRASH_LUXURY":
                    CheckAndAwardVehicle(VehicleType.Luxury, ref awardItem);
                    break;
                case "PASS_LUXURY":
                    CheckAndAwardVehicle(VehicleType.Luxury, ref awardItem);
                    break;

                case "CRASH_MICRO":
                    CheckAndAwardVehicle(VehicleType.Micro, ref awardItem);
                    break;
                case "PASS_MICRO":
                    CheckAndAwardVehicle(VehicleType.Micro, ref awardItem);
                    break;

                case "CRASH_SPORTS":
                    CheckAndAwardVehicle(VehicleType.Sports, ref awardItem);
                    break;
                case "PASS_SPORTS":
                    CheckAndAwardVehicle(VehicleType.Sports, ref awardItem);
                    break;

                case "CRASH_SUPERLUX":
                    CheckAndAwardVehicle(VehicleType.SuperLuxury, ref awardItem);
                    break;
                case "PASS_SUPERLUX":
                    CheckAndAwardVehicle(VehicleType.SuperLuxury, ref awardItem);
                    break;

                case "CRASH_TANK":
                    CheckAndAwardVehicle(VehicleType.Tank, ref awardItem);
                    break;
                case "PASS_TANK":
                    CheckAndAwardVehicle(VehicleType.Tank, ref awardItem);
                    break;

                case "CRASH_TAXI":
                    CheckAndAwardVehicle(VehicleType.Taxi, ref awardItem);
                    break;
                case "PASS_TAXI":
                    CheckAndAwardVehicle(VehicleType.Taxi, ref awardItem);
                    break;

                case "CRASH_TRACTOR":
                    CheckAndAwardVehicle(VehicleType.Tractor, ref awardItem);
                    break;
                case "PASS_TRACTOR":
                    CheckAndAwardVehicle(VehicleType.Tractor, ref awardItem);
                    break;

                case "CRASH_CARTRAN":
                    CheckAndAwardVehicle(VehicleType.Transporter, ref awardItem);
                    break;
                case "PASS_CARTRAN":
                    CheckAndAwardVehicle(VehicleType.Transporter, ref awardItem);
                    break;

                case "CRASH_WVAN":
                    CheckAndAwardVehicle(VehicleType.WhiteVan, ref awardItem);
                    break;
                case "PASS_WVAN":
                    CheckAndAwardVehicle(VehicleType.WhiteVan, ref awardItem);
                    break;
            }

            if (updateType) {
                type = Type.Mission;
                return true;
            }
        }

        // Reached only when no level mission matched. type is set only when a vehicle was picked.
        if (awardItem)
            type = Type.Mission;

        return awardItem;
    }

    /// <summary>
    /// This only fills offeredItem for a locked vehicle that has never been discounted and is not
    /// the NewYork version. The flag is written at once, so that vehicle is never offered again by
    /// this path.
    /// </summary>
    private void CheckAndAwardVehicle(VehicleType type, ref bool needed) {

        if (!ShopItemHandler.Instance.IsVehicleUnlocked(type)) {
            ShopItemHandler.Item vehicle = ShopItemHandler.Instance.GetVehicle(type);
            if (PlayerPrefs.GetInt("Discounted_" + type.ToString()) == 0 &&
                vehicle.version != ShopItemHandler.Item.Version.NewYork) {
                PlayerPrefs.SetInt("Discounted_" + type.ToString(), 1);
                needed = true;
                offeredItem = vehicle;
            }
        }
    }

    /// <summary>
    /// The scan follows ShopItems order and stops at the first locked, priced, non-NewYork item the
    /// player cannot afford. Of the qualifying items before that point, the last one scanned wins.
    /// </summary>
    private bool CheckAffordable() {
        if (!affordableSeen) {
            // Check to see if a currency is affordable, and if we haven't shown anything like this before
            bool affordable = false;
            for (int i = 0; i < ShopItemHandler.Instance.ShopItems.Count; i++) {
                if (ShopItemHandler.Instance.ShopItems[i].state == ShopItemHandler.Item.State.Locked &&
                    ShopItemHandler.Instance.ShopItems[i].price > 0 &&
                    ShopItemHandler.Instance.ShopItems[i].version != ShopItemHandler.Item.Version.NewYork) {
                    if (CurrencyManager.GetCurrency() > ShopItemHandler.Instance.ShopItems[i].discountedPrice) {
                        // Check to see if it has already been discounted before, as a backup check
                        if (ShopItemHandler.Instance.ShopItems[i].category == ShopItemHandler.Item.Category.Vehicle) {
                            if (PlayerPrefs.GetInt("Discounted_" + ShopItemHandler.Instance.ShopItems[i].vehicleType.ToString()) == 0) {
                                affordable = true;
                                offeredItem = ShopItemHandler.Instance.ShopItems[i];
                            }
                        }
                        else {
                            if (PlayerPrefs.GetInt("Discounted_" + ShopItemHandler.Instance.ShopItems[i].levelType.ToString()) == 0) {
                                affordable = true;
                                offeredItem = ShopItemHandler.Instance.ShopItems[i];
                            }
                        }
                    }
                    else {
                        // This ends the whole scan, not just the current item, so affordable items
                        // after an unaffordable one are never looked at.
                        break;
                    }
                }
            }

            if (affordable) {
                // The chosen item is flagged as discounted so it is not offered again.
                if (offeredItem.category == ShopItemHandler.Item.Category.Vehicle)
                    PlayerPrefs.SetInt("Discounted_" + offeredItem.vehicleType, 1);
                else
                    PlayerPrefs.SetInt("Discounted_" + offeredItem.levelType, 1);

                return true;
            }

            return false;
        }
        return false;
    }

    // 2. Check for hiscore or hidamage here
    // Return true if new score or new damage
    private bool CheckScore() {
        // Check for best score and best damage
        bool awardItem = false;
        // Score takes precedence over damage. If both are new, only Hiscore is tried.
        if (ChallengeManager.Instance.NewBestScore) {
            awardItem = CanAwardRandom();
            if (awardItem)
                type = Type.Hiscore;
        }
        else if (ChallengeManager.Instance.NewBestDamage) {
            awardItem = CanAwardRandom();
            if (awardItem)
                type = Type.Hidamage;
        }        

        return awardItem;
    }

    // 3. Just check for random pop where the waiting is at maximum
    // Return true if worth showing now
    private bool CheckRandom() {
        bool awardItem = false;
        // Example: with a maximum of 10, a random offer is considered only on the 10th evaluation
        // since the last popup, or later.
        if (evaluationsSinceLast >= maxEvaluationsUntilShow) {
            awardItem = CanAwardRandom();
            if (awardItem)
                type = Type.Rand;
        }

        return awardItem;
    }

    // Checks to see if an item can be awarded at random
    // And will output "offeredItem" on success
    // returns true if something was chosen
    private bool CanAwardRandom() {
        // See what in the shop list qualifies
        List<ShopItemHandler.Item> potentialItemsToAward = new List<ShopItemHandler.Item>();
        // Candidates are locked items with a positive price that have not been discounted before.
        // NewYork items are not excluded here.
        for (int i = 0; i < ShopItemHandler.Instance.ShopItems.Count; i++) {
            if (ShopItemHandler.Instance.ShopItems[i].state == ShopItemHandler.Item.State.Locked) {
                if (ShopItemHandler.Instance.ShopItems[i].price > 0) {
                    // Check to see if it has already been discounted before, as a backup check
                    if (ShopItemHandler.Instance.ShopItems[i].category == ShopItemHandler.Item.Category.Vehicle) {
                        if (PlayerPrefs.GetInt("Discounted_" + ShopItemHandler.Instance.ShopItems[i].vehicleType.ToString()) == 0)
                            potentialItemsToAward.Add(ShopItemHandler.Instance.ShopItems[i]);
                    }
                    else {
                        if (PlayerPrefs.GetInt("Discounted_" + ShopItemHandler.Instance.ShopItems[i].levelType.ToString()) == 0)
                            potentialItemsToAward.Add(ShopItemHandler.Instance.ShopItems[i]);
                    }
                }
            }
        }

        // If there is potential for something to be awarded,
        // but only if it is affordable
        // and then pick one item randomly from that list
        if (potentialItemsToAward.Count > 0) {
            // Show the item if the player can't afford it just yet
            // But pick randomly if they can
            bool goRandom = true;
            int currAmount = CurrencyManager.GetCurrency();
            // The first candidate the player cannot afford is preferred, and the random pick is
            // used only when every candidate is affordable. Example: with 500 coins and prices of
            // 300 and 800, the 800 item is chosen.
            for (int i = 0; i < potentialItemsToAward.Count; i++) {
                if (potentialItemsToAward[i].discountedPrice > currAmount) {
                    offeredItem = potentialItemsToAward[i];
                    goRandom = false;
                    break;
                }
            }

            if (goRandom) {
                // The upper bound of the int overload of Range is exclusive, so the index always
                // stays within the list.
                int indexChosenForGrant = UnityEngine.Random.Range(0, potentialItemsToAward.Count);
                offeredItem = potentialItemsToAward[indexChosenForGrant];
            }

            // Keep track of what has been discounted this round
            // So as to avoid having a chance of offering something more than once in an instance
            if (offeredItem.category == ShopItemHandler.Item.Category.Vehicle)
                PlayerPrefs.SetInt("Discounted_" + offeredItem.vehicleType.ToString(), 1);
            else
                PlayerPrefs.SetInt("Discounted_" + offeredItem.levelType.ToString(), 1);

            // The chosen item was flagged as discounted above, so it will not qualify again in any
            // later evaluation.
            return true;
        }

        return false;
    }

    // To make singleton...
    // Turns all code into pseudo static code
    public static PopupEvaluation Instance {
        // If no instance exists, a new GameObject is created. Its Awake runs inside AddComponent
        // and already assigns _instance.
        get {
            // If _instance hasn't been initialized yet, lock it down and
            // initialize it afterwards
            if (_instance == null) {
                // Lock down _lock to the current thread
                lock (_lock) {

                    // Initialize the _instance and make it so that it
                    // won't be destroyed between scenes
                    GameObject newHandler = new GameObject();
                    newHandler.AddComponent<PopupEvaluation>();
                    _instance = newHandler.GetComponent<PopupEvaluation>();
                    newHandler.name = _instance.GetType().ToString();
                }
            }

            // Return the instance
            return _instance;
        }
    }

    // DEBUG
    private void Update() {
        // Pressing the O key forces an offer for the vehicle set in debugShopItem, bypassing every
        // check and every Discounted flag.
        if (Input.GetKeyDown("o")) {
            offeredItem = ShopItemHandler.Instance.GetVehicle(debugShopItem);
            PopupManager.Instance.CreatePopup(PopupManager.PopupType.Shop_Offer, false, false);
        }
    }

    #region Unity's Singleton methods
    // Makes sure this singleton doesn't get destroyed on load
    private void Awake() {
        // DontDestroyOnLoad is applied before the duplicate check. A second copy, for example one
        // placed in a reloaded scene, destroys itself and leaves the first as the singleton.
        DontDestroyOnLoad(this);

        if (_instance != null && _instance != this) {
            Destroy(gameObject);
            return;
        }

        if (_instance == null) {
            _instance = GetComponent<PopupEvaluation>();
        }
    }
    #endregion
}
