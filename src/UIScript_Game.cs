/*
 * Holds the in-game button handlers for pause, resume, retry, sound, menu and shop exits, each
 * forwarding to GameNav, UIController_Game or a scene load and reporting an analytics event. The
 * handlers are private and have no callers here beyond each other, so they are reachable by name,
 * as with NPButton's Invoke. Leaving for the menu always goes through MenuLogic, with a static
 * flag on InitialMenuPanelController picking the panel the menu opens on.
 */
using UnityEngine;
using System.Collections;

public class UIScript_Game : MonoBehaviour {
	
	private void Pause(){
		GameNav.Instance.BringInPause();
	}
	
	private void Resume(){
		NPFlurryController.ReportPieChartEvent("Gameplay Pause", "Action", "Resume");
		GameNav.Instance.DismissPause();
	}
	
	private void GameOver(){
		GameNav.Instance.BringInGameOver();
	}
	
	private void Retry(){
		// GameOver false means Retry came from the pause panel, so it is logged as a pause action.
		if(!GameManager.Instance.GameOver){
			NPFlurryController.ReportPieChartEvent("Gameplay Pause", "Action", "Retry");
		} else {
			NPFlurryController.ReportSingleEvent("GameEnd Retry");
		}
		MissionController.Instance.AdvanceCompletedMissions();
		// Restores the clock before the async reload, since a paused game has timeScale 0.
		Time.timeScale = 1;
		GameNav.Instance.BringInLoading();
		Application.LoadLevelAsync(Application.loadedLevelName);
	}
	
	private void Sound(){
		
		// Flips the stored value between 0 and 1, where the new value 0 means sound on. From a
		// stored 1 (muted), |1 − 1| = 0, so volume becomes 1.
		int sound = Mathf.Abs( PlayerPrefs.GetInt("Sound")-1 );
		
		bool soundOn = sound == 0 ? true : false;
		AudioListener.volume = soundOn ? 1 : 0;
		PlayerPrefs.SetInt("Sound", sound);
		
		if(soundOn){
			UIController_Game.Instance.GO_SoundOn.active = true;
			UIController_Game.Instance.GO_SoundOff.active = false;
		} else {			
			UIController_Game.Instance.GO_SoundOn.active = false;
			UIController_Game.Instance.GO_SoundOff.active = true;
		}
		
		NPFlurryController.ReportPieChartEvent("Gameplay Pause", "Action", "Sound " + (soundOn ? "On" : "Off"));
	}
	
	private void Menu(){
		// A first-time player is sent to the vehicle shop instead of the plain menu.
		if(!AppController.Instance.FirstTime){
			if(!GameManager.Instance.GameOver){
				NPFlurryController.ReportPieChartEvent("Gameplay Pause", "Action", "Main Menu");
			} else {
				NPFlurryController.ReportSingleEvent("GameEnd Home");
			}
			InitialMenuPanelController.mainActive = true;
			MenuLogic();
		} else {
			MenuVehicleShop();
		}
	}

	// SCREEN LOGIC
	
	// GAME OVER SCREEN
	private void BringInGameOver(){
		UIController_Game.Instance.EnableAssets(UIController_Game.DisplayType.DelayedCrash, false);
		UIController_Game.Instance.EnableAssets(UIController_Game.DisplayType.Overlay, false);
		GameManager.Instance.GameOverLogic();
	}
	
	// MAIN MENU
	private void MenuLogic(){
		Time.timeScale = 1;
		GameNav.Instance.BringInLoading();
		MissionController.Instance.AdvanceCompletedMissions();
		// Range(0, 101) yields 0–100: 0–10 picks Traditional, 11–20 Classic, 21–60 Historic and
		// 61–100 Tourist, giving 11, 10, 40 and 40 chances in 101.
		int roll = UnityEngine.Random.Range(0, 101);
		string levelLogic = "Menu_Traditional";
		if(roll<11){
			levelLogic = "Menu_Traditional";
		} else if (roll<21){
			levelLogic = "Menu_Classic";
		} else if (roll<61){
			levelLogic = "Menu_Historic";
		} else {
			levelLogic = "Menu_Tourist";
		}
		
		PowerupManager.Instance.SavePowerupData();
		
		NPFlurryManager.Instance.StartTimer(NPFlurryManager.TimerType.GameToMenu);
		
		Application.LoadLevelAsync(levelLogic);
	}

	// FRONT END
	// VEHICLE SHOP
	private void MenuVehicleShop(){
		NPFlurryController.ReportSingleEvent("GameOver Continue");
		InitialMenuPanelController.shopVehicleActive = true;
		MenuLogic();
	}
	
	// CREDITS SHOP
	private void MenuCreditsShop(){
		if(!AppController.Instance.FirstTime){
			NPFlurryController.ReportSingleEvent("GameOver Credits");
			InitialMenuPanelController.creditsActive = true;
			MenuLogic();
		} else {
			MenuVehicleShop();
		}
	}
	
	// BOMB SHOP
	private void MenuBombShop(){
		if(!AppController.Instance.FirstTime){
			NPFlurryController.ReportSingleEvent("GameOver Bombs");
			InitialMenuPanelController.shopBombActive = true;
			MenuLogic();
		} else {
			MenuVehicleShop();
		}
	}
	
	public void GetBombs() {
		if(!PowerupManager.Instance.UnlimitedTaps) {
			PopupManager.Instance.CreatePopup(PopupManager.PopupType.Bomb_Video, false, false);
		}
	}
	
	IEnumerator WaitForScene(string scene, float waitTime){
		yield return new WaitForSeconds(waitTime);
		Application.LoadLevel(scene);
	}
}
