using System;
using UnityEngine;

/**
 * Will handle all the menu logic, for the menu scenes. This will handle all the front-end and
 *
 * - Front end
 * - Options
 * - Missions
 * - Store
 * - Credits
 * - Unlock (in-app)
 */
public class UIScript_Menu : MonoBehaviour
{
    /**
     * Called when the user selects to go BACK to the main menu from the OPTIONS part of the front-end
     */

    public void BringInMenuFromOptions ()
    {
        NPFlurryController.ReportSingleEvent ("Options Back");
        MenuNav.Instance.BringInMenu (true, false, false);
    }

    /**
     * Called when the user selects to go BACK to the main menu from the MISSIONS part of the front-end
     */

    public void BringInMenuFromMissions ()
    {
        MenuNav.Instance.BringInMenu (true, false, true);
    }

    /**
     * Called when the user selects to go back to the main menu through using the animated back button
     */

    public void BringInMenuBackwards ()
    {
        MenuNav.Instance.BringInMenu (false, false, true);
    }

    /**
     * Called when the user selects the Missions button on the main menu.
     * Brings the user to the mission screen
     */

    public void BringInMissions ()
    {
        NPFlurryController.ReportSingleEvent ("MainMenu Missions");
        MenuNav.Instance.BringInMissions ();
    }

    /**
     * Called when the user selects the Options button on the main menu
     * Brings the user to the options screen
     */

    public void BringInOptions ()
    {
        NPFlurryController.ReportSingleEvent ("MainMenu Options");
        MenuNav.Instance.BringInOptions ();
    }

    /**
     * Called when the user selects the Credits button on the main menu
     * Brings the user to the credit store
     */

    public void BringInCredits ()
    {
        NPFlurryController.ReportSingleEvent ("Store CoinShop");
        NPFlurryController.ReportPieChartEvent ("CoinShop From", "Location", "Store");
        MenuNav.Instance.BringInCredits ();
    }

    /**
     * Called when the user presses back on the credits shop
     * Brings the user to the vehicle store
     */

    public void BringInShopFromCredits ()
    {
        MenuNav.Instance.BringInShop (false);
    }

    /**
     * Called when the user selects the Store button on the main menu
     * Brings the user to the vehicle store
     */

    public void BringInShopFromMenu ()
    {
        NPFlurryController.ReportSingleEvent ("MainMenu Store");
        MenuNav.Instance.BringInShop (true);
    }

    /**
     * Called when the user selects the Vehicles button on the store screen
     */

    public void BringInVehicle ()
    {
        ShopListController.Instance.ChangeShop (ShopListController.ShopType.Vehicle);
    }

    /**
     * Called when the user selects the Cities button on the store screen
     */

    public void BringInCity ()
    {
        ShopListController.Instance.ChangeShop (ShopListController.ShopType.City);
    }

    /**
     * Called when the user selects the Bombs button on the store screen
     */

    public void BringInBomb ()
    {
        ShopListController.Instance.ChangeShop (ShopListController.ShopType.Bomb);
    }

    /**
     * Called when the user selects to bring in the Unlock UI
     */

    public void BringInUnlock ()
    {
        MenuNav.Instance.BringInUnlock ();
    }

    /**
     * Called when the user selects to dismiss the Unlock UI
     */

    public void DismissUnlock ()
    {
        MenuNav.Instance.DismissUnlock ();
    }

    /**
     * Called when the user selects to dismiss the Alert UI
     */

    public void DismissDropDown ()
    {
        MenuNav.Instance.DismissDropDown ();
    }

    public void GetBombs ()
    {
        PopupManager.Instance.CreatePopup (PopupManager.PopupType.Bomb_Video, false, false);
    }
	
	/**
	 * Handler for when the user has made a decision on whether to watch a video or not to get the bonus score
	 * Blocks the UI and delays starting the game. The loading logic is handled in the DelayActionPlayGame()
	 */
	private void MadeDecisionOnWatchVideo() {
		// Unsubscribes first so that a later popup completion does not start the game a second
		// time.
		PopupManager.Instance.CompletedBonusPopupNarrativeEvent -= MadeDecisionOnWatchVideo;		
			
		// The blocker stops further taps during the delay before loading.
		Instantiate(Resources.Load("UI/UiBlocker") as GameObject);
		
		StartCoroutine(DelayActionPlayGame());
	}
	
	/**
	 * Delays the opening of the game level so that the loading screen can fully be loaded when the game engine is actually
	 * loaded - otherwise we will see a jump on the loading screen.
	 */
	private System.Collections.IEnumerator DelayActionPlayGame() {
		MenuNav.Instance.LoadingPanel.BringIn();
		MenuNav.Instance.LoadingPanel.GetComponentInChildren<AnimatedLoadingBar>().PlayAnim();
		
		// The 0.35 s wait lets the loading panel finish appearing before the level load starts.
		yield return new WaitForSeconds(0.35f);
		
		ActionPlayGame();		
	}
	/**
	 * Updated code that starts the actual game engine with the level logic
	 */
	private void ActionPlayGame() {
		// A bomb offer in the Show state is used up once a game starts, and the offer cycle goes
		// back to None.
		if (ShopItemHandler.Instance.bombState == ShopItemHandler.BombOfferState.Show)
			ShopItemHandler.Instance.bombState = ShopItemHandler.BombOfferState.None;
		
		// This is a no-op unless ActionPlayGame was subscribed somewhere. The handler here is
		// MadeDecisionOnWatchVideo.
		PopupManager.Instance.CompletedBonusPopupNarrativeEvent -= ActionPlayGame;		
		
		MenuNav.Instance.LoadingPanel.BringIn();
		MenuNav.Instance.LoadingPanel.GetComponentInChildren<AnimatedLoadingBar>().PlayAnim();
		
		string levelChoice = ShopItemHandler.Instance.SelectedLevel;
		NPFlurryController.ReportPieChartEvent("MainMenu PlayGame", "Level", levelChoice);
			        
        if(levelChoice == "RandomLevel"){
			System.Collections.Generic.List<string> cityList = new System.Collections.Generic.List<string>();
            // Only the first six enum values are checked. RandomLevel and locked cities are
            // skipped.
            for(int i=0;i<(int)ShopItemHandler.Levels.MAX;++i){
                ShopItemHandler.Levels cityKey = (ShopItemHandler.Levels)i;
				if(cityKey != ShopItemHandler.Levels.RandomLevel && ShopItemHandler.Instance.IsLevelUnlocked(cityKey)){
					cityList.Add(cityKey.ToString());
				}
			}
			// Random.Range with int bounds excludes the maximum, so the index is valid whenever
			// the list is not empty. An empty list throws.
			int cityIndex = UnityEngine.Random.Range(0, cityList.Count);
			levelChoice = cityList[cityIndex];
        }
		
		NPFlurryManager.Instance.StartTimer(NPFlurryManager.TimerType.MenuToGame);
		
		// The scene name is "Game_" plus the enum name, so scene names must match the Levels
		// values exactly.
		Application.LoadLevelAsync("Game_" + levelChoice);
	}
	
	/**
	 * For the bonus score system, if the user has tapped play and the amount left for the bonus score is 0
	 * and we have not already shown it once since the last restart of the game engine, then we show the popup
	 * for bonus score, we store that we have shown it for the session once and then the user can either watch a 
	 * video to get the bonus - or he/she can choose not to in which case the normal score system is activated
	 */
	private static bool hasShownMultiplierPopup = false;
	
	/**
	 * Called when play is tapped - decides whether to show a popup for a video or just go direct to game engine
	 */
	public void PlayGame() {
		// The popup shows once per session, and only when no bonus time is left and more videos
		// can still be watched.
		if (!BonusScoreController.HasRemainingBonusTime && !hasShownMultiplierPopup && !ADManager.Instance.HasViewedMaxVideos) {
			PopupManager.Instance.CreatePopup(PopupManager.PopupType.Multiplier_Video, false, true);
			PopupManager.Instance.CompletedBonusPopupNarrativeEvent += MadeDecisionOnWatchVideo;		
			hasShownMultiplierPopup = true;
		} else {
			ActionPlayGame();
		}
	}

    // Called when the user selects play from the front-end
    public void StartMenu ()
    {
        MenuNav.Instance.BringInMenu (true, true, false);
    }

    /**
     * Called when the user presses the Highscores button on the Main Menu/front-end
     *		Opens the Leaderboards
     */

    public void OpenLeaderboards ()
    {
        NPFlurryController.ReportSingleEvent ("MainMenu GCHighScores");
        ChallengeManager.Instance.OpenLeaderboards ();
    }

    /**
     * Called when the user presses the PocketChange button on the Main Menu/front-end
     *		Reports the press on the Google Play market
     */

    public void OpenPC ()
    {
        if (AppController.Instance.GetMarket == AppController.Market.Google) {
            NPFlurryController.ReportSingleEvent ("MainMenu PocketChange");
        }
    }

    /**
     * Called when the user presses the Sound button in the options menu - it will either enable or
     * disable the sound - calls off UIController_Menu.Instance.SoundOn
     */

    public void Sound ()
    {
        UIController_Menu.Instance.SoundOn = !UIController_Menu.Instance.SoundOn;
        NPFlurryController.ReportPieChartEvent ("Options Sounds", "Toggle", UIController_Menu.Instance.SoundOn ? "On" : "Off");
    }

    /**
     * Called when the user presses the Feedback button in the options menu - opens the email composer through
     * the etceteria plugin
     */

    public void Feedback ()
    {
        NPFlurryController.ReportSingleEvent ("Options Feedback");
        Prime31.EtceteraAndroid.showEmailComposer (CopyScript.Instance.GetFeedback.mailAddress, String.Format (CopyScript.Instance.GetFeedback.androidSubject, AppController.Instance.VersionName), CopyScript.Instance.GetFeedback.androidBody, false);
    }

    /**
     * Called when the user presses the Review button in the options menu - takes the user to the store
     */

    public void Review ()
    {
        NPFlurryController.ReportSingleEvent ("Options Review");
        if (AppController.Instance.GetMarket == AppController.Market.Google) {
            // Google Play opens through the market scheme with the app id. Every other market
            // opens the fixed web store page.
            Application.OpenURL ("market://details?id=" + AppController.Instance.AppID);
        } else {
            Application.OpenURL ("http://www.amazon.com/gp/mas/dl/android?p=com.dallavo.trafficpanic4");
        }
    }

    /**
     * Called when the user presses the Email button in the options menu - opens the email plugin
     */

    public void ShareEmail ()
    {
        Prime31.EtceteraAndroid.showEmailComposer (CopyScript.Instance.GetEmail.mailAddress, CopyScript.Instance.GetEmail.androidSubject, CopyScript.Instance.GetEmail.androidBody, false);
        NPFlurryController.ReportPieChartEvent ("Options Share", "Type", "Email");
    }

    /**
     * Called when the user presses the Facebook button in the options menu - opens the facebook plugin
     */

    public void ShareFacebook ()
    {
        NPFlurryController.ReportPieChartEvent ("Options Share", "Type", "Facebook");
        SocialNetworkingManager.Instance.Post (SocialNetworkingManager.SocialType.Facebook, SocialNetworkingManager.PostType.Menu);
    }

    /**
     * Called when the user presses the Twitter button in the options menu - opens a twitter popup
     */

    public void ShareTwitter ()
    {
        NPFlurryController.ReportPieChartEvent ("Options Share", "Type", "Twitter");
        PopupManager.Instance.CreatePopup (PopupManager.PopupType.Twitter, false, false);
    }

    /**
     * Called when the user presses the Restore button in the options menu - if the user has previously made any IAP
     * they will be restored. 
     */
    public void RestoreTransactions ()
    {
        PurchaseManager.Instance.RestoreTransactions ();
        NPFlurryController.ReportSingleEvent ("Options RestorePurchasedItems");
    }

    /**
     * Called when the user presses the "More Games" button on the Main Menu - takes the user to the store
     */
    public void MoreGamesMenu ()
    {
        NPFlurryController.ReportSingleEvent ("MainMenu MoreGames");
        Application.OpenURL ("https://play.google.com/store/apps/developer?id=Neon+Play&hl=en_GB");
    }
	
	public void BonusPressed() {
		PopupManager.Instance.CreatePopup(PopupManager.PopupType.Multiplier_Video, false, true);
	}

    /**
     * Called when the user presses the "More Games" button in the options menu - takes the user to the store
     */
    public void MoreGamesOptions ()
    {
        NPFlurryController.ReportSingleEvent ("Options MoreGames");
        Application.OpenURL ("https://play.google.com/store/apps/developer?id=Neon+Play&hl=en_GB");
    }

    /**
     * Callback from the IN-APP unlock popup, when a user selects a button
     */

    public void Unlock_All (object sender, EventArgs e)
    {
        AlertEventArgs ne = (AlertEventArgs)e;
        // Only button index 1 starts a purchase. Every other button closes the popup without doing
        // anything.
        if (ne.buttonIndex == 1) {
            StartCoroutine ("ShowActivity");
            PurchaseManager.Instance.Purchase (PurchaseManager.Instance.PIUnlockAll1);
        }
    }

    /**
     * Waits 0.2 secs
     */

    System.Collections.IEnumerator ShowActivity ()
    {
        yield return new WaitForSeconds (0.2f);
    }
	
	void OnEnable () {
		// The listener is subscribed on enable and removed on disable, so a destroyed menu is not
		// kept alive by the static event.
		BonusScoreController.bonusEnabled += BonusEnabledListener;
	}
	void OnDisable () {
		BonusScoreController.bonusEnabled -= BonusEnabledListener;
	}
	/**
	 * This is a called when the game engine is started, meaning that the timer for bonus score is actually running (is enabled.
	 */
	private void BonusEnabledListener() {
		hasShownMultiplierPopup = false;
	}
	
	
}
