/*
 * Keeps interstitial and rewarded-video ads loading through an advert service held by a singleton
 * that survives scene loads, and shows them on request. Start initialises the service and starts a
 * retrying request loop for each enabled ad type. ShowAd mutes game audio while an ad plays,
 * requests the next ad after each display, and counts rewarded videos. HasViewedMaxVideos checks
 * that count against a cap, and each level load resets it.
 */
using UnityEngine;
using System.Collections;

public class ADManager : MonoBehaviour {
	
	/// <summary>
	/// Becomes true once two rewarded videos have been counted in the current level, and stays true
	/// until OnLevelWasLoaded resets the count.
	/// </summary>
	public bool HasViewedMaxVideos { get { return totalVideoAdsViewed >= maxVideoAdsToShow; } }
	
    private const int maxVideoAdsToShow = 2;

    public void ResetTotalVideoAdsViewed()
	{ totalVideoAdsViewed = 0; }
	
	// singleton
	private static volatile ADManager _instance;
	private static object _lock = new object();
	
	public bool DisplayInterstitials
	{
		get
        {
            return false;
		}
	}
	public bool InterstitialReady { get { return adManager.HasAdOfType(DallaVo.Adverts.AdType.Interstitial); } }
	public bool VideoReady { get { return adManager.HasAdOfType(DallaVo.Adverts.AdType.VideoReward); } }
	
	private ADManager() {}
	
	#region Singleton
	public static ADManager Instance
	{
		get
		{
			if(_instance == null)
			{
				lock(_lock)
				{
					GameObject singleton = new GameObject();
					singleton.AddComponent<ADManager>();
					_instance = singleton.GetComponent<ADManager>();
					singleton.name = _instance.GetType().ToString();
				}
			}
			
			return _instance;
		}
	}
	
	void Awake()
	{
		// Thou shalt not pass!
		DontDestroyOnLoad(this);
		
		if (_instance != null && _instance != this)
		{
			Destroy(gameObject);
			return;
		}
		
		if (_instance == null)
		{
			_instance = this;
		}
	}
	#endregion
	
	private bool hasLoaded = false;
	
	private DallaVo.Adverts.AdvertManagerInterface adManager;
	public DallaVo.Adverts.AdvertManagerInterface AdInterface
	{ get { return adManager; } }
	
	private bool adSwitchedOn;
	
	// Use this for initialization
	void Start ()
	{
		adManager = new DallaVo.Adverts.FyberManager();

		string appId = string.Empty;
		string securityToken = string.Empty;

		appId = "YOUR_FYBER_APP_ID";
		securityToken = "YOUR_FYBER_SECURITY_TOKEN";

		adManager.Initialise(appId, securityToken);

		// Any stored value other than 0 switches ads on; a missing key reads as 0, so ads default
		// to off.
		adSwitchedOn = PlayerPrefs.GetInt("AdsSwitchedOn") == 0 ? false : true;
        
		if (DisplayInterstitials)
		{
			StartCoroutine(RequestAdUntilSuccessful(DallaVo.Adverts.AdType.Interstitial, 5));
		}
		StartCoroutine(RequestAdUntilSuccessful(DallaVo.Adverts.AdType.VideoReward, 5));
	}

	void OnLevelWasLoaded(int levelLoaded)
	{
		ResetTotalVideoAdsViewed();
	}
	
	private IEnumerator RequestAdUntilSuccessful(DallaVo.Adverts.AdType adType, int delay)
	{
		yield return new WaitForSeconds(delay);
		
		System.Action requestComplete = () =>
		{
			//do nothing
		};
		
		// Each failure starts a new coroutine that waits 15 seconds, so requests repeat until one
		// succeeds; success does nothing more.
		System.Action<string> requestFailed = (string reason) =>
		{
			StartCoroutine(RequestAdUntilSuccessful(adType, 15));
		};
		
		adManager.RequestAd(adType, requestComplete, requestFailed);
	}

	private int totalVideoAdsViewed = 0;
	public void ShowAd(DallaVo.Adverts.AdType adType, System.Action onComplete = null, System.Action onFailed = null)
	{
		if (adType == DallaVo.Adverts.AdType.VideoReward)
		{
			// Counted before availability is checked; the else branch below takes the count back
			// when no ad is ready.
			totalVideoAdsViewed++;
		}
		
		// Interstitials stop here because DisplayInterstitials is false, and neither onComplete
		// nor onFailed is invoked.
		if (adType == DallaVo.Adverts.AdType.Interstitial &&
		    !DisplayInterstitials)
		{
			return;
		}

		if (adManager.HasAdOfType(adType))
		{
			System.Action requestComplete = () =>
			{
				// The next ad of the same type is requested 2 seconds after this one finishes.
				StartCoroutine(RequestAdUntilSuccessful(adType, 2));

				if (onComplete != null)
				{
					onComplete();
				}
			};

			System.Action<string> requestFailed = (string reason) =>
			{
				StartCoroutine(RequestAdUntilSuccessful(adType, 2));
				AlertManager.ShowAlert("Failed to show video", "Please try again", "OK");

				if (onFailed != null)
				{
					onFailed();
				}

				EnableAudioListeners(true);
			};

			EnableAudioListeners(false);

			adManager.DisplayAd(adType, requestComplete, requestFailed);
		}
		else
		{
			AlertManager.ShowAlert("Failed to show video", "Please check your internet connection and try again", "OK");
			totalVideoAdsViewed--;
			if (onFailed != null)
			{
				onFailed();
			}
		}
	}

	private void EnableAudioListeners(bool enable)
	{
		// A Sound pref of 0 gives volume |0-1| = 1 and a pref of 1 gives 0; passing false always
		// gives 0.
		AudioListener.volume = (enable) ? Mathf.Abs(PlayerPrefs.GetInt("Sound") - 1) : 0;
	}
}
