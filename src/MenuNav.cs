/*
 * Runs the front-end menu as a scene singleton and routes button actions to UIPanelManager
 * transitions. On Start it either plays the landing sequence (logos, start panel, tyres, then the
 * main menu) or, when coming back from a game, hides the background and loading sprites at once
 * and starts the camera animation. Timings are done with coroutines, and the drop-down banner is
 * moved by a small state machine in Update. The static fromGame flag, read in Start, picks the
 * path, and FadeBackground clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuNav : MonoBehaviour {
    /// <summary>
    /// This is the backing field for Instance; Awake sets it from the scene copy and destroys any
    /// later duplicate.
    /// </summary>
    private static volatile MenuNav _instance = null;
    private static object _lock = new object();
    /// <summary>
    /// Because it is static it survives scene loads, and Start reads it to choose between the
    /// landing sequence and the return path.
    /// </summary>
    public static bool fromGame = false;
    /// <summary>
    /// Because it is static, the version panel appears only on the first landing sequence of the
    /// run.
    /// </summary>
    private static bool hasDisplayedGameVersion = false;
    [SerializeField]
    private UIPanelManager pm;
    [SerializeField]
    private UIPanelBase menuPanel, optionsPanel, shopPanel, loadingPanel, moneyPanel, missionsPanel, unlockPanel, landing_tyreTopPanel, landing_tyreBottomPanel, landing_leftLogoPanel, landing_rightLogoPanel, landing_startPanel, landing_gameVersion;
    [SerializeField]
    private GameObject go_dropDown;
    
    [SerializeField]
    private Sprite backgroundSprite;

    [SerializeField]
    private List<PackedSprite> Landing_LoadSprites;

    private Animation menuCameraAnimation;

    /// <summary>
    /// None means hidden, In means sliding down, Waiting means parked on screen and Out means
    /// sliding up.
    /// </summary>
    private enum DropDownState { None, In, Out, Waiting }
    private DropDownState dropDownState = DropDownState.None;
    private bool dismissDropDown = false;

    private bool unlockPanelShow = true;

    private MenuNav() {
    }

    public UIPanelBase LoadingPanel {
        get {
            return loadingPanel;
        }
    }

    public UIPanelManager PanelManager {
        get {
            return pm;
        }
    }

    public bool UnlockPanelShow {
        get {
            return unlockPanelShow;
        }
    }
	
    // Use this for initialization
	void Start () {
        // A Sound pref of 0 means on: |0-1| gives volume 1 and |1-1| gives 0.
        AudioListener.volume = Mathf.Abs(PlayerPrefs.GetInt("Sound") - 1);
        NPFlurryManager.Instance.EndTimer();
        menuCameraAnimation = GameObject.FindWithTag("MenuCameraAnim").GetComponent<Animation>();		
		
		// On the return path the loading sprites go transparent at once; otherwise they fade out
		// over several steps.
		StartCoroutine(FadeLoadingAssets(0,fromGame));
		
        if (fromGame)
        {
			StartCoroutine(SlightADDelay());
			StartCoroutine(FadeBackground(0,fromGame));
            if (pm.CurrentPanel == menuPanel)
            {
                // Places both tyre panels at the world origin at once, because the landing
                // sequence that would bring them in is skipped on this path.
                landing_tyreTopPanel.transform.position = landing_tyreBottomPanel.transform.position = Vector3.zero;
            }
        }
        else
        {
            BringIn_Sub_Landing();
        }
	}
	
	IEnumerator SlightADDelay()
	{
        yield return new WaitForSeconds(0.2f);
        if (ShopItemHandler.Instance.bombState != ShopItemHandler.BombOfferState.Show && !PopupEvaluation.Instance.Eligible && !AppController.Instance.FirstTime)
        {
        }
	}
	
	public void BringInMenu(bool forwards, bool start, bool tyres)
	{
       if(forwards)
        {
            // Forward moves open the menu after 0.2 seconds. When leaving the start screen they
            // wait 2 seconds, so the logo dismissals and background fade begin first.
            float waitTime = 0.2f;
            if (start)
            {

                landing_leftLogoPanel.Dismiss();
                landing_rightLogoPanel.Dismiss();
                landing_startPanel.Dismiss();

                StartCoroutine(FadeBackground(1, false));

                waitTime = 2;
            }
            pm.Dismiss(UIPanelManager.MENU_DIRECTION.NONE);
            StartCoroutine(BringInMenuWait(waitTime));
        }
        else
        {
            // Backward moves bring the menu in at once from the right.
            pm.Dismiss(UIPanelManager.MENU_DIRECTION.NONE);
            pm.BringIn(menuPanel, UIPanelManager.MENU_DIRECTION.RIGHT);
        }

        if (tyres)
        {
            StartCoroutine(BringInTyreWait(0));
        }
	}
	
	IEnumerator BringInTyreWait(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
        landing_tyreTopPanel.BringIn();
        landing_tyreBottomPanel.BringIn();

        // The version panel follows the tyres after 0.6 of the wait: with a wait of 1 from the
        // landing sequence it appears at 1.6 seconds.
        yield return new WaitForSeconds(waitTime*0.6f);
        if (!hasDisplayedGameVersion)
        {
            landing_gameVersion.BringIn();
            hasDisplayedGameVersion = true;
        }
	}
	
    IEnumerator GoToHomeScreenWait(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        // This runs 3 seconds into the landing sequence, and the version panel is dismissed 1.2
        // seconds later.
        BringInMenu(true, true, false);
        yield return new WaitForSeconds(waitTime * 0.4f);
        landing_gameVersion.Dismiss();
    }
    IEnumerator BringInMenuWait(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        pm.BringIn(menuPanel, UIPanelManager.MENU_DIRECTION.NONE);
    }
	
	public void BringInOptions()
	{
		pm.Dismiss(UIPanelManager.MENU_DIRECTION.NONE);
        pm.BringIn(optionsPanel, UIPanelManager.MENU_DIRECTION.NONE);
	}
    public void BringInMissions()
    {
        landing_tyreBottomPanel.Dismiss();
        landing_tyreTopPanel.Dismiss();
        pm.Dismiss(UIPanelManager.MENU_DIRECTION.NONE);
        pm.BringIn(missionsPanel, UIPanelManager.MENU_DIRECTION.NONE);
    }
	
    public void BringInCredits()
    {
        // Pauses the menu camera animation; BringInShop with forwards false resumes it at speed 1.
        menuCameraAnimation[menuCameraAnimation.clip.name].speed = 0;
        pm.Dismiss(UIPanelManager.MENU_DIRECTION.LEFT);
        pm.BringIn(moneyPanel, UIPanelManager.MENU_DIRECTION.NONE);
    }
	
	public void BringInShop(bool forwards)
	{
        if (forwards)
        {
            landing_tyreBottomPanel.Dismiss();
            landing_tyreTopPanel.Dismiss();
            pm.Dismiss(UIPanelManager.MENU_DIRECTION.LEFT);
            pm.BringIn(shopPanel, UIPanelManager.MENU_DIRECTION.NONE);
        }
        else
        {
            menuCameraAnimation[menuCameraAnimation.clip.name].speed = 1;
            pm.Dismiss(UIPanelManager.MENU_DIRECTION.NONE);
            pm.BringIn(shopPanel, UIPanelManager.MENU_DIRECTION.RIGHT);
        }
        
        // Both paths end by asking ShopListController for the Last shop type.
        ShopListController.Instance.ChangeShop(ShopListController.ShopType.Last);
	}
	
    public void BringInUnlock()
    {
        // The flag follows the panel's visibility for readers of UnlockPanelShow.
        unlockPanelShow = true;
        unlockPanel.BringIn();
        
    }

    public void DismissUnlock()
    {
        unlockPanelShow = false;
        unlockPanel.Dismiss();
    }
    
    private void BringIn_Sub_Landing() {
        landing_leftLogoPanel.BringIn();
        landing_rightLogoPanel.BringIn();
        landing_startPanel.BringIn();
        // Landing timeline: logos and start panel now, tyres at 1 second, version at 1.6 seconds
        // and the menu hand-off at 3 seconds.
        StartCoroutine(BringInTyreWait(1));
        StartCoroutine(GoToHomeScreenWait(3));
        
    }

    public void BringInDropDown()
    {
        
        go_dropDown.GetComponent<DropDownController>().Evaluate();
        // Sets the banner's y to Screen.height before Update slides it down.
        go_dropDown.transform.position = new Vector3(0, Screen.height, go_dropDown.transform.position.z);
        dropDownState = DropDownState.In;
        
    }

    public void DismissDropDown()
    {
        // A hidden banner stays hidden; from In or Waiting it switches to sliding out.
        if (dropDownState != DropDownState.None)
        {
            dropDownState = DropDownState.Out;
        }
    }

    IEnumerator WaitToDismissDropDown()
    {
        yield return new WaitForSeconds(6);
        DismissDropDown();
    }

    void Update()
    {
        switch (dropDownState)
        {
            case DropDownState.None:
                break;
            case DropDownState.Waiting:
                break;
            case DropDownState.In:
                go_dropDown.transform.Translate(Vector3.down * 200 * Time.deltaTime);
                // Slides down at 200 units a second until it is 90 below the camera's orthographic
                // size, then clamps there and schedules the exit 6 seconds later.
                if (go_dropDown.transform.position.y < UIController_Menu.Instance.UICamera.orthographicSize - 90)
                {
                    go_dropDown.transform.position = new Vector3(go_dropDown.transform.position.x, UIController_Menu.Instance.UICamera.orthographicSize - 90, go_dropDown.transform.position.z);
                    dropDownState = DropDownState.Waiting;
                    StartCoroutine(WaitToDismissDropDown());
                }
                break;
            case DropDownState.Out:
                // Leaves at twice the entry speed; once past the orthographic size it is pushed 50
                // higher and marked hidden.
                go_dropDown.transform.Translate(Vector3.up * 400 * Time.deltaTime);
                if (go_dropDown.transform.position.y > UIController_Menu.Instance.UICamera.orthographicSize)
                {
                    go_dropDown.transform.position += Vector3.up * 50;
                    dropDownState = DropDownState.None;
                }
                break;
        }
    }

    IEnumerator FadeBackground(float waitTime, bool autoFade)
    {
        if (autoFade)
        {
            // Return path: the background is hidden at once, and after 0.1 seconds the flag is
            // cleared and the camera animation starts.
            backgroundSprite.SetColor(new Color(1,1,1, 0));
            yield return new WaitForSeconds(0.1f);
            fromGame = false;
            CameraManager.Instance.AnimateMenu();
        }
        else
        {
            yield return new WaitForSeconds(waitTime);
            // Lowers alpha by 0.02 per step and re-queues itself every 0.02 seconds. From alpha 1
            // that is about 50 steps, roughly one second, before the camera animation starts.
            float currentAlpha = backgroundSprite.color.a;
            currentAlpha -= 0.02f;
            backgroundSprite.SetColor(new Color(1,1,1, currentAlpha));
            if (currentAlpha > 0)
            {
                StartCoroutine(FadeBackground(0.02f,false));
            }
            else
            {
                CameraManager.Instance.AnimateMenu();
            }
        }
    }
    
    IEnumerator FadeLoadingAssets(float waitTime, bool autoFade)
    {
	
        if (autoFade)
        {
            foreach (PackedSprite ps in Landing_LoadSprites)
            {
                ps.SetColor(new Color(1, 1, 1, 0));
            }

        }
        else
        {
            yield return new WaitForSeconds(waitTime);
            // Alpha is read from the first sprite and applied to all of them, so the list must not
            // be empty on this path. At 0.05 per step, a fade from 1 takes about 20 steps.
            float currentAlpha = Landing_LoadSprites[0].color.a;
            currentAlpha -= 0.05f;
            foreach (PackedSprite ps in Landing_LoadSprites)
            {
                ps.SetColor(new Color(1, 1, 1, currentAlpha));
            }

            if (currentAlpha > 0)
            {
                StartCoroutine(FadeLoadingAssets(0.02f, false));
            }
        }
    }
	
	
	
	//Start SINLETON STUFF
    public static MenuNav Instance
    {
        get
        {
            // When no instance exists yet, creates a GameObject named after the type and adds the
            // component to it.
            if (_instance == null)
            {
                lock (_lock)
                {
                    GameObject newGameObject = new GameObject();
                    newGameObject.AddComponent<MenuNav>();
                    _instance = newGameObject.GetComponent<MenuNav>();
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
            
            // A second copy destroys its whole GameObject, keeping the first instance.
            Destroy(this.gameObject);
            return;
        }
        
        // the _instance should equal this, (its likely the _instance will be null on the first call)
        if (_instance == null)
        {
            _instance = this.GetComponent<MenuNav>();
        }
    }	//END SINGLETON STUFF
}
