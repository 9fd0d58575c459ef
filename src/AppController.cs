/*
 * Keeps one app-wide controller that lives across scene loads, loads saved player flags and
 * counters from PlayerPrefs at startup, sets up the device and analytics, and reacts when the app
 * is paused or resumed. Awake makes the first instance the singleton and destroys any later copy
 * before MyAwake runs. Instance builds a new GameObject on demand when none exists. Start then
 * grants vehicle unlocks recorded in prefs. OnApplicationPause saves the bonus timer, mutes audio
 * and ends the analytics session, then restarts the session on resume.
 */
using UnityEngine;
using DallaVo;
using Prime31;

public class AppController : MonoBehaviour
{
	public enum Market
	{
		Google = 0,
		Amazon = 1
	}
	
	/// <summary>
	/// The market comes from the field initializer and decides which app ID MyAwake assigns.
	/// </summary>
	public Market GetMarket { get { return market; } }
	
	static volatile AppController _instance = null;
	static object _lock = new object( );
	int currentVersion = 5;
	string versionName = "1.2.3";
	bool first = false;
	bool firstCrash = false;
	bool firstJam = false;
	bool liked = false;
	string appID = "";
	string moreGamesText = "";
	string adReminderText = "";
	int gameVisits = 0;
	Market market = Market.Google;
	
	private AppController()
	{
	}
	
	public string VersionName { get { return versionName; } }

	/// <summary>
	/// The setter changes only the in-memory flag; MyAwake sets the starting value from whether the
	/// FirstTime pref is still 0, and this class never writes that pref.
	/// </summary>
	public bool FirstTime
    {
        get
        {
            return first;
        }
        set
        {
            first = value;
        }
    }
	
	/// <summary>
	/// As with FirstTime, FirstCrash, FirstJam and HasLiked change only fields here; their starting
	/// values come from prefs read in MyAwake.
	/// </summary>
	public bool FirstCrash
	{
		get { return firstCrash; }
		set { firstCrash = value; }
	}
	
	public bool FirstJam
	{
		get { return firstJam; }
		set { firstJam = value; }
	}
	
	public bool HasLiked
	{
		get { return liked; }
		set { liked = value; }
	}
	
	public string AppID { get{ return appID; }}
	
	public string MoreGamesText { get { return moreGamesText; } }
	
	public string ADReminderText { get { return adReminderText; } }
	
	/// <summary>
	/// Unlike the flag properties, setting GameVisits writes straight through to the GameVisits
	/// pref.
	/// </summary>
	public int GameVisits
	{
		get { return gameVisits; }
		set 
		{ 
			gameVisits = value; 
			PlayerPrefs.SetInt("GameVisits", gameVisits);
		}
	}
	
	public static AppController Instance
	{
		get
		{
	    	// AddComponent runs the new component's Awake at once, which registers it as _instance
	    	// and runs MyAwake before GetComponent reads it back.
	    	if ( _instance == null )
			{
				lock(_lock)
				{
					GameObject go = new GameObject();
					go.AddComponent<AppController>();
					_instance = go.GetComponent<AppController>();
					go.name = _instance.GetType().ToString();
				}
			}
			
			return _instance;
		}
	}
	
	private void MyAwake() 
	{
        Screen.orientation = ScreenOrientation.AutoRotation;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToPortraitUpsideDown = false;
        Screen.autorotateToPortrait = false;

		NPFlurryController.Init();

		switch(market)
		{
			case Market.Google:
				appID = "com.dallavo.trafficpanic4";
				break;
			case Market.Amazon:
				appID = "YOUR_AMAZON_APP_ID";
				break;
			default:
				break;
		}

		var key = "AB_MoreGames";
		moreGamesText = PlayerPrefs.GetString(key);
		// An empty string means no label was ever saved. Range(0, 2) yields 0 or 1, so each label
		// has equal odds; the choice is saved so the player keeps it, and it is reported to
		// analytics only once.
		if (moreGamesText == string.Empty)
		{
			var i = UnityEngine.Random.Range(0, 2);
			if (i == 0) moreGamesText = "MORE GAMES";
			else moreGamesText = "MORE FUN";

			PlayerPrefs.SetString(key, moreGamesText);
			NPFlurryController.ReportSingleEvent(key + "_" + moreGamesText);
		}

		// A missing int pref reads as 0, so on a fresh install FirstTime, FirstCrash and FirstJam
		// start true and HasLiked starts false.
		if(PlayerPrefs.GetInt("FirstTime")==0)
		{
			first = true;
		}
		if (PlayerPrefs.GetInt("RealFirstTime") == 0)		// This pref is for the real first time client has played game
		{
			PlayerPrefs.SetInt("RealFirstTime", 1);
		}
		
		if(PlayerPrefs.GetInt("FirstCrash")==0)
		{
			firstCrash = true;
		}
		if(PlayerPrefs.GetInt("FirstJam")==0)
		{
			firstJam = true;
		}
		
		if(PlayerPrefs.GetInt("LikedOnFacebook")!=0)
		{
			liked = true;
		}

		gameVisits = PlayerPrefs.GetInt("GameVisits");

		int currentSavedVersion = PlayerPrefs.GetInt("Version");
		if(currentSavedVersion == 0)
		{
			PlayerPrefs.SetInt("Version",currentVersion);
			currentSavedVersion = currentVersion;
		}
		
		int currentAskForMoreGamesCount = PlayerPrefs.GetInt("showCanAffordCount");
		// Counters below their floor are reset: a showCanAffordCount of 0 or 1 becomes 3 while 2
		// stays 2, and a showIAPCount of 0 or 1 becomes 20 while 5 stays 5.
		if(currentAskForMoreGamesCount < 2) currentAskForMoreGamesCount = 3;
		PlayerPrefs.SetInt("showCanAffordCount", currentAskForMoreGamesCount);
		
		// Check the counter for variable to test asking more for in game purchases
		int currentAskForInAppPurchasesCount = PlayerPrefs.GetInt("showIAPCount");
		if(currentAskForInAppPurchasesCount <= 1) currentAskForInAppPurchasesCount = 20;
		PlayerPrefs.SetInt("showIAPCount", currentAskForInAppPurchasesCount);
		
		PowerupManager.Instance.SetUpPowerups();

		//init the missions
		MissionSystem.Initialize ();
	}
	
	void Start()
	{
		//Check if ExitToFacebook is big during pause
		if(PlayerPrefs.GetInt("ExitToFacebook")==1 && !ShopItemHandler.Instance.IsVehicleUnlocked(VehicleType.Bus))
		{
			// Check bus is unlocked if it isnt, unlock it
			ShopItemHandler.Instance.UnlockVehicle(VehicleType.Bus);
		}
		
		//Check if exit to twitter is big during pause 
		if(PlayerPrefs.GetInt("ExitToTwitter")==1 && !ShopItemHandler.Instance.IsVehicleUnlocked(VehicleType.ThreeWheeler))
		{
			// check that the ThreeWheeler is unlocked, and unlock it
			ShopItemHandler.Instance.UnlockVehicle(VehicleType.ThreeWheeler);
		}
	}
	
	void OnApplicationPause(bool paused)
	{
		if(paused)
		{
			// Saving the remaining bonus seconds here gives BonusScoreController a value to check
			// the clock against later.
			AudioListener.volume = 0;
			NPFlurryController.ReportSingleEvent("App Paused");
			BonusScoreController.StoreRemainingBonusTime();
			FlurryAnalytics.onEndSession();
		}
		else
		{
			// Volume comes back only when the Sound pref is 0; any other value leaves the listener
			// muted after resume.
			if(PlayerPrefs.GetInt("Sound")==0)
			{
				AudioListener.volume = 1;
			}

			FlurryAnalytics.startSession("YOUR_FLURRY_API_KEY", false);
			NPFlurryController.ReportSingleEvent("App Resumed");
		}
	}

	private void Awake()
    {
        // A later copy is destroyed before MyAwake, so only the kept instance loads prefs; the
        // Unity bool test also treats a destroyed instance as missing.
        DontDestroyOnLoad(this);
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        if (!_instance)
            _instance = GetComponent<AppController>();

		MyAwake();
    }
}
