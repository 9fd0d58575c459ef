/*
 * Holds menu UI references as a scene singleton and owns the sound toggle. Awake registers the
 * instance, then MyAwake loads the sound preference and destroys the object tagged Landing.
 * Setting SoundOn saves the preference, sets the listener volume and swaps which sound button is
 * shown. The other properties only expose serialized references.
 */
using UnityEngine;

public class UIController_Menu : MonoBehaviour {
    private static volatile UIController_Menu _instance = null;
    private static object _lock = new object();

    [SerializeField] private Camera uiCamera;
    [SerializeField] private UIManager uiManager;
    [SerializeField] private GameObject go_soundOn, go_soundOff, go_unlockAllButton;

    [SerializeField] private SpriteText shopCurrencyText, creditsCurrencyText;
    [SerializeField] private PackedSprite tabHighlight;

    /// <summary>
    /// Follows the Sound preference, where 0 means on.
    /// </summary>
    private bool soundOn = true;

    private UIController_Menu() {
    }

    public bool SoundOn
    {
        get
        {
            return soundOn;
        }
        set
        {
            soundOn = value;
            // Every assignment applies and saves the state, even when the value is unchanged.
            ToggleSound();
        }
    }

    public GameObject UnlockAllButton {
        get {
            return go_unlockAllButton;
        }
    }

    public SpriteText ShopCurrencyText
    {
        get 
        {
            return shopCurrencyText;
        }
        set
        {
            shopCurrencyText = value;
        }
    }

    public SpriteText CreditsCurrencyText
    {
        get 
        {
            return creditsCurrencyText;
        }
        set
        {
            creditsCurrencyText = value;
        }
    }

    public PackedSprite TabHighlight
    {
        get
        {
            return tabHighlight;
        }
    }

    public Camera UICamera {
        get {
            return uiCamera;
        }
    }

    public UIManager UIManager_Menu {
        get {
            return uiManager;
        }
    }
    private void MyAwake()
    {
        int soundInt = PlayerPrefs.GetInt("Sound");
        // Volume uses the same mapping as MenuNav, where 0 gives 1 and 1 gives 0. Setting the
        // field directly skips ToggleSound, so the buttons are left as they are.
        soundOn = soundInt == 0 ? true : false;
        AudioListener.volume = Mathf.Abs(soundInt - 1);

        TouchManager touchManager = TouchManager.Instance;
        // Destroys the object tagged Landing when the menu controller wakes.
        Destroy(GameObject.FindWithTag("Landing"));
    }

    void ToggleSound()
    {
        AudioListener.volume = soundOn ? 1 : 0;
        int soundInt = soundOn ? 0 : 1;
        PlayerPrefs.SetInt("Sound", soundInt);

        // After each toggle, exactly one of the two sound buttons is active.
        if (soundOn)
        {
            go_soundOff.active = false;
            go_soundOn.active = true;
        }
        else
        {
            go_soundOn.active = false;
            go_soundOff.active = true;
        }
    }

	//Start SINLETON STUFF
    public static UIController_Menu Instance
    {
        get
        {
            if (_instance == null)
            {
                // When no instance exists, creates a host GameObject named after the type.
                lock (_lock)
                {
                    GameObject newGameObject = new GameObject();
                    newGameObject.AddComponent<UIController_Menu>();
                    _instance = newGameObject.GetComponent<UIController_Menu>();
                    newGameObject.name = _instance.GetType().ToString();
                }
            }
            return _instance;
        }
    }
	
	void Awake()
    {
        // check for any other instances (shouldnt...and shouldnt be on a GameObject)
        if (_instance != null && _instance != this)
        {
            
            // A duplicate destroys itself and returns before MyAwake, so loading the preference
            // and removing Landing happen only for the kept instance.
            Destroy(this.gameObject);
            return;
        }
        
        // the _instance should equal this, (its likely the _instance will be null on the first call)
        if (_instance == null)
        {
            _instance = this.GetComponent<UIController_Menu>();
        }
        MyAwake();
    }	//END SINGLETON STUFF
}
