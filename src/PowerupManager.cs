/*
 * Tracks the player's tap bomb count, keeps it in PlayerPrefs and turns screen taps into
 * explosions where a raycast hits. SetUpPowerups seeds the count randomly on first run or loads
 * it, while AddUses and the reward callbacks add bombs, raise AddedTapBombsEvent and save.
 * PlayerExplosion spends one bomb per tap unless taps are unlimited.
 */
using UnityEngine;
using System.Collections;
using DallaVo.Adverts;
public class PowerupManager : MonoBehaviour
{
#region members
    /// <summary>
    /// Number of tap bombs granted for each rewarded video.
    /// </summary>
    private const int hardcodedRewardTotal = 25;
    private static volatile PowerupManager _instance;
    private static object _lock = new object();
    /// <summary>
    /// Greater than zero while any tap explosion is within 2 seconds of triggering.
    /// </summary>
    public int tapsplosionInEffect;
    private bool unlimitedTaps;
    private int uses;
    private bool hasUsedExplosion;
    private int bombsReceived;
    #endregion

    #region event declarations
    public event System.Action<int> AddedTapBombsEvent;
    #endregion

    #region properties
    public bool UnlimitedTaps { get { return unlimitedTaps; } set { unlimitedTaps = value; } }
    public int BombsReceived { get { return bombsReceived; } }
    #endregion

    #region methods
    public void SetUpPowerups()
    {
		if (AppController.Instance.FirstTime)
		{
            // Random.Range with integer bounds excludes the maximum, so the result is 0 or 1 and
            // first-run players start with 100 or 250 bombs with equal odds.
            int startingAmountGroup = Random.Range(0, 2);

            if (startingAmountGroup == 0)
            {
                uses = 100;
            }
            else
            {
                uses = 250;
            }

            // The chosen amount is built into the analytics event name, such as one ending in 100.
            NPFlurryController.ReportSingleEvent("AB_TapBombStartingAmount_" + uses);

            PlayerPrefs.SetInt("Powerup_Uses_AfterTouch", uses);
		}
		else
		{
			uses = PlayerPrefs.GetInt ("Powerup_Uses_AfterTouch");
		}

		// Any non-zero stored value enables unlimited taps.
		unlimitedTaps = PlayerPrefs.GetInt("UnlockTaps") == 0 ? false : true;
	}

    /// <summary>
    /// The parameter shadows the field, so this.uses is the stored total; a total of 40 plus 25
    /// saves 65 and passes 65 to the event.
    /// </summary>
    public void AddUses(int uses)
    {
        this.uses += uses;

        if (AddedTapBombsEvent != null)
        {
            AddedTapBombsEvent(this.uses);
        }

        SavePowerupData();
    }

    public int GetUses()
    {
        return uses;
    }

    private void ReceivedVirtualCurrency(VirtualCurrencyReward reward)
    {
    }

    private void FailedToReceiveVirtualCurrency(string reason)
    {
        // Grants the same 25 bombs and the received popup as a successful video, then removes both
        // handlers.
        bombsReceived = hardcodedRewardTotal;
        AddUses(bombsReceived);
        PopupManager.Instance.CreatePopup(PopupManager.PopupType.Bomb_Video_Complete, false, false);
        ADManager.Instance.AdInterface.VirtualCurrencyReceivedEvent -= new System.Action<VirtualCurrencyReward>(ReceivedVirtualCurrency);
        ADManager.Instance.AdInterface.VirtualCurrencyReceiveFailedEvent -= new System.Action<string>(FailedToReceiveVirtualCurrency);
    }

    public void ShowAdvertForBombReward()
    {
        // Runs when the video succeeds, granting 25 bombs and opening the received-bombs popup; no
        // failure callback is given.
        System.Action adShownCallback = delegate()
        {
            bombsReceived = hardcodedRewardTotal;
            AddUses(bombsReceived);
            PopupManager.Instance.CreatePopup(PopupManager.PopupType.Bomb_Video_Complete, false, false);
        };

        ADManager.Instance.ShowAd(AdType.VideoReward, adShownCallback, null);
    }

    public void PlayerExplosion()
	{
        // A bomb is spent before the raycast, so with limited taps a tap that hits nothing still
        // costs one.
        if (uses > 0 || unlimitedTaps)
        {
            if (!unlimitedTaps)
            {
                uses--;
            }

            RaycastHit hit = new RaycastHit();

            // The ray starts at the pointer position on the current camera's near clip plane, and
            // only layers in the explosion mask are tested.
            Ray ray = DallaVo.SingletonBase<CameraManager>.Instance.Controller.currentCamera.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, DallaVo.SingletonBase<CameraManager>.Instance.Controller.currentCamera.nearClipPlane));

            if (Physics.Raycast(ray, out hit, Mathf.Infinity, SpecialEffectsManager.Instance.explosionMask))
            {
                MissionSystem.IncrementProgression("USE_TAPLOSIVE", 1f);
                StartCoroutine(EligibleToExplode(2.0f));

                GameObject hitPoint = new GameObject("Hit point");
                // The explosion origin sits 2 units below the hit point.
                hitPoint.transform.position = new Vector3(hit.point.x, hit.point.y - 2f, hit.point.z);

                RandomExplosion explosion = hitPoint.AddComponent<RandomExplosion>();
                explosion.transform.parent = hitPoint.transform;

                explosion.Detonate(RandomExplosion.ExplosionType.Large, hitPoint.transform.position, 0, 0, 100, 5000, 30, false, false);
            }
        }
        else
        {
            // The out-of-bombs message is cleared by HideText 3 seconds later.
            TextManager.Instance.ShowText(true, false, "YOU'RE OUT OF TAP BOMBS");
            StartCoroutine(HideText());

		}
	}

	private IEnumerator EligibleToExplode(float waitTime)
	{
		tapsplosionInEffect++;

		yield return new WaitForSeconds (waitTime);

        tapsplosionInEffect--;
	}

	private IEnumerator HideText()
	{
		yield return new WaitForSeconds (3.0f);

		// The message is cleared only when a game scene is still loaded.
		if (Application.loadedLevelName.Contains ("Game"))
		{
			TextManager.Instance.ShowText (false, false, string.Empty);
		}
	}

	public void SavePowerupData ()
	{
		// In unlimited mode the stored count is left unchanged.
		if (!unlimitedTaps)
	    {
			PlayerPrefs.SetInt ("Powerup_Uses_AfterTouch", uses);
		}
	}

	void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			// Saving and flushing on pause keeps the bomb count if the app is closed while in the
			// background.
			SavePowerupData ();
			PlayerPrefs.Save ();
		}
	}
	#endregion

#region accessors
	/// <summary>
	/// Lazily creates a container object with this component, named after the type, when no
	/// instance exists yet.
	/// </summary>
	public static PowerupManager Instance
	{
		get 
		{
			if (_instance == null)
			{	
				lock (_lock)
				{
					GameObject container = new GameObject();
					container.AddComponent<PowerupManager>();

					_instance = container.GetComponent<PowerupManager>();
					container.name = _instance.GetType().ToString();
				} 
			}
			return _instance;
		} 
	}
    #endregion

    #region unity methods
    /// <summary>
    /// A duplicate destroys its own object before DontDestroyOnLoad, so only the first instance
    /// persists across scenes.
    /// </summary>
    void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }
        else if (_instance == null)
        {
            _instance = GetComponent<PowerupManager>();
        }

        DontDestroyOnLoad(gameObject);
    }
    #endregion
}
