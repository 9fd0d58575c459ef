/*
 * Drives a three-tab shop carousel built on a UIScrollList on the same object. Start picks the
 * opening tab and item. ChangeShop refills the list from that tab's prefab list and scrolls to the
 * tab's remembered index. Update turns held arrow buttons into stepped scrolling and hides each
 * arrow at its end of the list. Per-tab positions survive tab switches because ChangeShop writes
 * the outgoing snapped index back before clearing. Static shopIsActive and bombActive flags steer
 * Start and are reset once used.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DallaVo;

public class ShopListController : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs key, set to 1 each time the City tab is shown.
    /// </summary>
    const string hasViewedCityShopBeforeKey = "ViewedCityShop";
    public enum ShopType
    {
        Vehicle,
        City,
        Bomb,
        /// <summary>
        /// When passed to ChangeShop, Last rebuilds the tab already showing instead of switching
        /// tabs.
        /// </summary>
        Last
    }
    private ShopType currentType;

    #region Singleton Stuff
    private static volatile ShopListController _instance;
    private static object _lock = new object();

    [SerializeField]
    private List<GameObject> vehicleItemPrefabs;
    [SerializeField]
    private List<GameObject> cityItemPrefabs;
    [SerializeField]
    private List<GameObject> bombItemPrefabs;

    [SerializeField]
    private SpriteText allLevelText;

    [SerializeField]
    private PackedSprite PS_vehiclesTab, PS_scenesTab, PS_bombsTab;

    public List<GameObject> VehicleItemPrefabs
    {
        get { return vehicleItemPrefabs; }
    }

    public List<GameObject> CityItemPrefabs
    {
        get { return cityItemPrefabs; }
    }

    [SerializeField]
    private UIActionBtn left, right;

    [SerializeField]
    private SpriteText txt_bombOne;
    [SerializeField]
    private SpriteText txt_bombTwo;
    [SerializeField]
    private SpriteText txt_bombThree;

    [SerializeField]
    private UIPanelBase panel_currency;
    private bool currencyIn;

    /// <summary>
    /// Remembered scroll index per tab. ChangeShop reads these to position the list and writes back
    /// the index of the tab it leaves.
    /// </summary>
    public int vehicleSnappedItem = 1;
    public int citySnappedItem = 1;
    public int bombSnappedItem = 0;

    private UIScrollList list;

    private int itemIndex = 1;
    /// <summary>
    /// Seconds between steps while an arrow is held, also used as the scroll duration of each step.
    /// </summary>
    private float scrollInterval = 0.15f;
    private float currentScrollInterval;
    private bool buttonScroll;

    public static bool shopIsActive = false;
    public static bool bombActive = false;

    private bool pricesRetrieved;
    private bool started;

    public ShopType Type
    {
        get { return currentType; }
        set { currentType = value; }
    }

    // singleton gumph
    private ShopListController() { }
    /// <summary>
    /// If no instance is registered, this builds a new GameObject carrying this component. Awake
    /// registers scene instances and destroys any later duplicate.
    /// </summary>
    public static ShopListController Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (_lock)
                {
                    GameObject singletonObject = new GameObject();
                    singletonObject.AddComponent<ShopListController>();
                    _instance = singletonObject.GetComponent<ShopListController>();
                    singletonObject.name = _instance.GetType().ToString();
                }
            }
            return _instance;
        }
    }

    void Awake()
    {
        if (_instance != null && _instance != this)
        {
            DestroyObject(this.gameObject);
            return;
        }
        else if (_instance == null)
        {
            _instance = this.GetComponent<ShopListController>();
        }

        MyAwake();
    }

    #endregion

    void MyAwake()
    {
        list = GetComponent<UIScrollList>();
    }
    /// <summary>
    /// CheckUnlockAllLevels clears this once it has removed the last city prefab, so that removal
    /// happens at most once.
    /// </summary>
    bool unlockAllLevelsIncluded = true;

    void OnEnable()
    {
        // The started check skips the first enable, which Unity runs before Start. Start brings
        // the currency in itself when arriving from a game.
        if (started && !currencyIn)
        {
            StartCoroutine(BringInCurrency(1));
        }
    }
    void Start()
    {
        started = true;

        if (MenuNav.fromGame)
        {
            StartCoroutine(BringInCurrency(.4f));
        }
        // A first-time player arriving from a game sees the vehicle tab at index 2 with the shop
        // tutorial popup. This skips the random scroll and the offer logic.
        if (AppController.Instance.FirstTime && MenuNav.fromGame)
        {
            vehicleSnappedItem = 2;
            ChangeShop(ShopType.Vehicle);
            PopupManager.Instance.CreatePopup(PopupManager.PopupType.Shop_Tutorial, false, false);
            shopIsActive = false;
        }
        else
        {

            // Must run before ChangeShop so that ChangeShop scrolls to the randomly chosen
            // indices.
            FindRandomScroll();

            // bombActive is a one-shot request and is cleared here. Later visits fall back to City
            // unless the bomb offer state is still Show.
            if (bombActive || ShopItemHandler.Instance.bombState == ShopItemHandler.BombOfferState.Show)
            {
                bombActive = false;
                ChangeShop(ShopType.Bomb);
            }
            else
            {
                ChangeShop(ShopType.City);
                if (MenuNav.fromGame)
                {
                    if (shopIsActive)
                    {
                        PopupEvaluation.Instance.Evaluate();
                    }
                    // The City tab is already open at this point. EvaluateCategory then reopens
                    // whichever tab holds the offered item, before the offer popup appears.
                    if (PopupEvaluation.Instance.Eligible)
                    {
                        EvaluateCategory();
                        PopupEvaluation.Instance.ShowOffer();
                    }
                    else if (!AppController.Instance.FirstTime && shopIsActive)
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
        // Saves the outgoing tab's position before the list is cleared. At this point currentType
        // still names the old tab.
        if (list.SnappedItem != null)
        {
            switch (currentType)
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
            }
        }

        list.ClearList(false);

        if (type != ShopType.Last)
        {
            currentType = type;
        }
        else
        {
            type = currentType;
        }

        // Runs after currentType is updated and before the list is filled, so a removed city
        // prefab is never added.
        CheckUnlockAllLevels();

        switch (type)
        {
            case ShopType.City:
                itemIndex = citySnappedItem;
                UIController_Menu.Instance.TabHighlight.transform.localPosition = new Vector3(0, 160, 20);
                for (int i = 0; i < cityItemPrefabs.Count; i++)
                {
                    list.AddItem(cityItemPrefabs[i]);
                }
                PS_scenesTab.PlayAnim("ON");
                PS_vehiclesTab.PlayAnim("OFF");
                PS_bombsTab.PlayAnim("OFF");
                PlayerPrefs.SetInt(hasViewedCityShopBeforeKey,1);
                break;
            case ShopType.Vehicle:
                itemIndex = vehicleSnappedItem;
                UIController_Menu.Instance.TabHighlight.transform.localPosition = new Vector3(-300, 160, 20);
                for (int i = 0; i < vehicleItemPrefabs.Count; i++)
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
                for (int i = 0; i < bombItemPrefabs.Count; i++)
                {
                    list.AddItem(bombItemPrefabs[i]);
                }
                PS_bombsTab.PlayAnim("ON");
                PS_vehiclesTab.PlayAnim("OFF");
                PS_scenesTab.PlayAnim("OFF");
                break;

        }
        // A duration of 0 jumps straight to the remembered item with no scroll animation.
        list.ScrollToItem(itemIndex, 0);
    }

    private void EvaluateCategory()
    {
        if (PopupEvaluation.Instance.OfferedItem.category == ShopItemHandler.Item.Category.Vehicle)
        {

            for (int i = 0; i < vehicleItemPrefabs.Count; i++)
            {
                UIScript_ShopItem item;
                item = vehicleItemPrefabs[i].GetComponentInChildren<UIScript_ShopItem>();

                if (item != null)
                {
                    // Matches by comparing the enum's name with the offered item's name string. If
                    // nothing matches, the shown tab stays unchanged.
                    if (item.VehicleType.ToString() == PopupEvaluation.Instance.OfferedItem.name)
                    {
                        // Start opened the City tab just before this call. ChangeShop therefore
                        // saves the snapped item into citySnappedItem and leaves this vehicle
                        // index intact.
                        vehicleSnappedItem = i;

                        ChangeShop(ShopType.Vehicle);
                        
                        break;
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < cityItemPrefabs.Count; i++)
            {
                UIScript_ShopItem item;
                item = cityItemPrefabs[i].GetComponentInChildren<UIScript_ShopItem>();

                if (item != null)
                {
                    if (item.LevelType.ToString() == PopupEvaluation.Instance.OfferedItem.name)
                    {
                        citySnappedItem = i;

                        ChangeShop(ShopType.City);
                        // The city tab is already open, so ChangeShop kept its snapped item over i.
                        list.ScrollToItem(i, 0);
                        
                        break;
                    }
                }
            }
        }
    }

    private void FindRandomScroll()
    {
        //randomly snap to a shop item
        List<int> lockedItems = new List<int>();
        // Prefers items that are locked and have a positive price. Random.Range with int bounds
        // excludes the upper bound, so three collected indices yield a pick from positions 0 to 2.
        for (int i = 0; i < vehicleItemPrefabs.Count; i++)
        {
            UIScript_ShopItem item;
            item = vehicleItemPrefabs[i].GetComponentInChildren<UIScript_ShopItem>();

            if (item != null)
            {
                if (!item.IsUnlocked && item.Price > 0)
                {
                    lockedItems.Add(i);
                }
            }
        }
        if (lockedItems.Count > 0)
        {
            vehicleSnappedItem = lockedItems[UnityEngine.Random.Range(0,lockedItems.Count)];
            // Emptied so the same list can be reused for the city pass.
            lockedItems.Clear();
        }
        else
        {
            vehicleSnappedItem = UnityEngine.Random.Range(0,vehicleItemPrefabs.Count);
        }

        bool pickRandomCity = true;
        for (int i = 0; i < cityItemPrefabs.Count; i++)
        {
            UIScript_ShopItem item;
            item = cityItemPrefabs[i].GetComponentInChildren<UIScript_ShopItem>();

            // A NewYork item wins outright and ends the search, and any locked items gathered
            // before it are ignored.
            if (item != null && item.LevelType == ShopItemHandler.Levels.NewYork)
            {
                citySnappedItem = i;
                pickRandomCity = false;
                break;
            }
            if (item != null)
            {
                if (!item.IsUnlocked && item.Price > 0)
                {
                    lockedItems.Add(i);
                }
            }
        }
        if (pickRandomCity)
        {
            if (lockedItems.Count > 0)
            {
                citySnappedItem = lockedItems[UnityEngine.Random.Range(0, lockedItems.Count)];
            }
            else
            {
                citySnappedItem = UnityEngine.Random.Range(0, cityItemPrefabs.Count);
            }
        }
    }

    public void CheckUnlockAllLevels()
    {
        // Acts only while the City tab is current, and only once. When Classic, Historic and
        // Tourist are all unlocked, it drops the final entry of cityItemPrefabs for the rest of
        // this component's life.
        if (currentType == ShopType.City)
        {
            if (unlockAllLevelsIncluded)
            {
                if (ShopItemHandler.Instance.IsLevelUnlocked(ShopItemHandler.Levels.Classic) &&
                    ShopItemHandler.Instance.IsLevelUnlocked(ShopItemHandler.Levels.Historic) &&
                    ShopItemHandler.Instance.IsLevelUnlocked(ShopItemHandler.Levels.Tourist))
                {
                    unlockAllLevelsIncluded = false;
                    cityItemPrefabs.RemoveAt(cityItemPrefabs.Count - 1);
                }
            }
        }
    }
    
    /// <summary>
    /// Slides the currency panel in after a delay. Setting currencyIn then stops OnEnable from
    /// repeating it.
    /// </summary>
    private IEnumerator BringInCurrency(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        currencyIn = true;
        panel_currency.BringIn();
    }

    void Update()
    {
        // With zero or one item there is nothing to scroll, so both arrows are hidden instead.
        if (list.Count > 1)
        {
            if (list.SnappedItem != null)
            {
                itemIndex = list.SnappedItem.Index;
            }

            // If both arrows are pressed, left takes priority.
            if (left.controlState == UIButton.CONTROL_STATE.PRESSED)
            {
                if (itemIndex > 0)
                {
                    if (!buttonScroll)
                    {
                        buttonScroll = true;
                        itemIndex = list.SnappedItem.Index;
                    }
                    // On release the accumulator is preset to scrollInterval, so the first frame
                    // of a press steps at once. Each later step waits until more than 0.15 s has
                    // built up again, roughly every tenth frame at 60 fps.
                    currentScrollInterval += Time.deltaTime;
                    if (currentScrollInterval > scrollInterval)
                    {
                        currentScrollInterval = 0;
                        itemIndex -= 1;
                        list.ScrollToItem(itemIndex, scrollInterval);
                        Controller_Menu.Instance.AS_Backward.Play();
                    }
                }
            }
            else if (right.controlState == UIButton.CONTROL_STATE.PRESSED)
            {
                if (itemIndex < list.Count - 1)
                {
                    if (!buttonScroll)
                    {
                        buttonScroll = true;
                        itemIndex = list.SnappedItem.Index;
                    }
                    currentScrollInterval += Time.deltaTime;
                    if (currentScrollInterval > scrollInterval)
                    {
                        currentScrollInterval = 0;
                        itemIndex += 1;
                        list.ScrollToItem(itemIndex, scrollInterval);
                        Controller_Menu.Instance.AS_Forward.Play();
                    }
                }
            }
            else
            { 
                // While no arrow is held, this also settles the list back into item positions
                // every frame.
                currentScrollInterval = scrollInterval;
                list.RepositionItems();
                buttonScroll = false;
            }

            // Left hides at index 0 and right hides at index Count - 1.
            if (list.SnappedItem != null)
            {
                if (list.SnappedItem.Index == 0)
                {
                    left.gameObject.active = false;
                }
                else
                {
                    left.gameObject.active = true;
                }

                if (list.SnappedItem.Index == list.Count - 1)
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
            if (left.gameObject.active || right.gameObject.active)
            {
                left.gameObject.active = false;
                right.gameObject.active = false;
            }
        }
	}
}
