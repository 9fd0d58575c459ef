/*
 * Drives in-game panel changes (pause, game over, loading and tips) through a UIPanelManager on
 * the same object, and tracks in PlayerPrefs how many game overs pass between bomb-shop offers.
 * Pausing freezes Time.timeScale and mutes audio; dismissing and Retry put timeScale back to 1. A
 * static instance gives global access, with Awake discarding duplicates.
 */
using UnityEngine;

public sealed class GameNav : MonoBehaviour {

    [SerializeField]
    private UIPanelBase pausePanel;
    [SerializeField]
    private UIPanelBase gameoverPanel;
    [SerializeField]
    private UIPanelBase loadingPanel;
    [SerializeField]
    private UIPanelBase tipPanel;
	[SerializeField]
	private PackedSprite gameOverTitle;

	
    private bool paused;
    public bool IsPaused
    {
        get { return paused; }
    }

	
    private static volatile GameNav _instance;
    private static object _lock = new object();


    private GameNav(){
    }

    public static GameNav Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (_lock)
                {
                    GameObject go = new GameObject();
                    go.AddComponent<GameNav>();
                    _instance = go.GetComponent<GameNav>();
                    go.name = _instance.GetType().ToString();

                }
            }
            return _instance;
        }
    }
    public UIPanelBase LoadingPanel
    {
        get { return loadingPanel; }    
    }

    void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
        }
        else if (_instance == null)
        {
			_instance = this.GetComponent<GameNav>();
        }
        // This runs for a duplicate too, since Destroy takes effect only at the end of the frame.
        MyAwake();
    }
    private UIPanelManager pm;
	void MyAwake() {
       pm = this.GetComponent<UIPanelManager>();
	   sinceLastBombOffer = PlayerPrefs.GetInt("GamesSinceBombOffer");
    }

    void Start() {
        // A stored Sound value of 0 gives volume 1 and a value of 1 gives volume 0, so the pref
        // records muting.
        AudioListener.volume = Mathf.Abs(PlayerPrefs.GetInt("Sound") - 1);   
    }
    public void DismissNotification() {
        pm.DismissImmediate();
    }
    private bool tipActive;
    public void BringInPause() {
        paused = true;
        UIController_Game.Instance.EnableAssets(UIController_Game.DisplayType.Overlay, false);
        pm.BringInImmediate(pausePanel);
        Time.timeScale = 0;
        AudioListener.volume = 0;
    }
    public void DismissPause()
    {
        paused = false;
        UIController_Game.Instance.EnableAssets(UIController_Game.DisplayType.Overlay, true);
        pm.DismissImmediate();
        Time.timeScale = 1;
        AudioListener.volume = Mathf.Abs(PlayerPrefs.GetInt("Sound") - 1);   
    }
    // GAME OVER BRING IN
    public void BringInGameOver() {
        UIController_Game.Instance.EnableAssets(UIController_Game.DisplayType.Overlay, false);

        TextManager.Instance.ShowText(false, true, string.Empty);
        NPFlurryManager.Instance.ReportStats();
		
		if(!PurchaseManager.Instance.PurchaseMade){
		// Only players who have made no purchase are counted. With no bomb uses left, the counter
		// grows each game over; once it passes 5 the offer moves from None to Waiting, and on the
		// next such game from Waiting to Show, with the counter reset to 0. Starting from 5, game
		// 6 sets Waiting and game 7 sets Show.
		if(PowerupManager.Instance.GetUses() <= 0) {
			sinceLastBombOffer += 1;
			if(sinceLastBombOffer > maxSinceLastBombOffer){
				if(ShopItemHandler.Instance.bombState == ShopItemHandler.BombOfferState.None){
					ShopItemHandler.Instance.bombState = ShopItemHandler.BombOfferState.Waiting;
				} else if (ShopItemHandler.Instance.bombState == ShopItemHandler.BombOfferState.Waiting){
					ShopItemHandler.Instance.bombState = ShopItemHandler.BombOfferState.Show;
					sinceLastBombOffer = 0;
				}				
			}
			PlayerPrefs.SetInt("GamesSinceBombOffer", sinceLastBombOffer);
		} else {
			// Having uses left sets the counter to the limit without saving it, so the next game
			// over with none left exceeds 5 at once.
			sinceLastBombOffer = maxSinceLastBombOffer;
		}
		}
		
        pm.BringInImmediate(gameoverPanel);
		if(GameManager.Instance.TrafficJam){
			gameOverTitle.PlayAnim(1);
		} else {
			gameOverTitle.PlayAnim(0);
		}
    }

    public void BringInLoading()
    {
        loadingPanel.BringIn();
        loadingPanel.GetComponentInChildren<AnimatedLoadingBar>().PlayAnim();
    }
    public void BringInTip() {
        tipActive = true;
        tipPanel.BringIn();
    }
    public void DismissTip() {
        if (tipActive) {
            tipActive = false;
            tipPanel.Dismiss();
        }
    }
	
	int sinceLastBombOffer;
	int maxSinceLastBombOffer = 5;
	
    public void Retry() {
        // Time.timeScale survives a scene load, so it is reset here in case Retry comes from the
        // paused state.
        Time.timeScale = 1;
        Application.LoadLevel(Application.loadedLevelName);
    }
}
