/*
 * Persistent singleton that gathers play statistics and sends them as events through
 * NPFlurryController. Update adds up the session's seconds every frame, and also a separate
 * elapsed time while a timer type is set. StartTimer picks the type, and EndTimer turns the
 * elapsed time into a named bracket, reports it and clears both. ReportStats counts games and
 * saves the running total in PlayerPrefs. ReportFlurryOnPurchase sends a snapshot of the counts,
 * tagged with a product identifier, and then resets the per-session values.
 */
using UnityEngine;
using DallaVo;

public class NPFlurryManager : MonoBehaviour 
{
	public enum TimerType
	{
		None,
		MenuToGame,		//Load time timing
		GameToMenu,		//Load time timing
		Gameplay,		//Bracket timing
		Crashplay,		//Bracket timing
	}
	
	private static volatile NPFlurryManager _instance;
	private static object _lock = new object();
	
	public static NPFlurryManager Instance
	{
		get
		{
			// Creating the object here runs Awake inside AddComponent, which already stores the
			// new component in _instance. The getter then stores the same component again and
			// names the object after the type.
			if (_instance == null)
			{
				lock (_lock)
		 		{
					GameObject singleton = new GameObject();
					singleton.AddComponent<NPFlurryManager>();
					_instance = singleton.GetComponent<NPFlurryManager>();
				    singleton.name = _instance.GetType().ToString();
				}
		    }
		    return _instance;
		}
	}
	private NPFlurryManager(){}
	
	private TimerType timerType = TimerType.None;
	private float loadingTimer = 0.0f;

	
	const string GAMES_PLAYED_TOTAL = "GamesPlayedTotal";
	int gamesPlayedTotal;
	int gamesPlayedSession;
	int vehiclesUnlocked;
	int scenesUnlocked;
	float secondsThisSession = 0.0f;
	
	
	void MyAwake()
	{
		DontDestroyOnLoad(this);
		gamesPlayedTotal = PlayerPrefs.GetInt(GAMES_PLAYED_TOTAL);
	}	
	
	void Awake() 
	{
		// MyAwake runs before the duplicate check, so even a copy that is about to be destroyed
		// reads the saved total and is marked to survive scene loads.
		MyAwake();
		
		if (_instance != null && _instance != this)
				Destroy(this.gameObject);
		else if(_instance == null)
				_instance = GetComponent<NPFlurryManager>();
	}
	
	void Update()
	{
		secondsThisSession += Time.deltaTime;
		
		if(timerType != TimerType.None)
			loadingTimer += Time.deltaTime;
	}
	
	/// <summary>
	/// Only sets the type. loadingTimer is zeroed only by EndTimer, so any time counted since the
	/// last EndTimer is included.
	/// </summary>
	public void StartTimer(TimerType type)
	{
		timerType = type;
	}
	
	public void EndTimer()
	{
		if(timerType != TimerType.None)
		{
			string bracket = string.Empty;
			
			switch(timerType)
			{
				case TimerType.MenuToGame:
					bracket = GetLoadBracket();
					break;
				case TimerType.GameToMenu:
					bracket = GetLoadBracket();
					break;
				case TimerType.Gameplay:
					bracket = GetGameBracket();
					break;
				case TimerType.Crashplay:
					bracket = GetGameBracket();
					break;
			}
			
			// Example: a menu-to-game load lasting 2.5 seconds is sent as Timer_MenuToGame_2-3sec.
			NPFlurryController.ReportSingleEvent("Timer_" + timerType.ToString() + "_" + bracket);
			
			timerType = TimerType.None;
			loadingTimer = 0.0f;
		}
	}
	
	private string GetLoadBracket()
	{
		string bracket = string.Empty;
			
		// Upper bounds are exclusive: exactly 1.0 seconds falls in 1-2sec, and anything from 10
		// seconds on is 10sec+.
		if(loadingTimer < 1.0f)
			bracket = "0-1sec";
		else if(loadingTimer < 2.0f)
			bracket = "1-2sec";
		else if(loadingTimer < 3.0f)
			bracket = "2-3sec";
		else if(loadingTimer < 4.0f)
			bracket = "3-4sec";
		else if(loadingTimer < 5.0f)
			bracket = "4-5sec";
		else if(loadingTimer < 6.0f)
			bracket = "5-6sec";
		else if(loadingTimer < 10.0f)
			bracket = "6-10sec";
		else
			bracket = "10sec+";
			
		return bracket;
	}
	
	private string GetGameBracket()
	{
		string bracket = string.Empty;
			
		// Play time uses wider brackets: 75 seconds fails every test below 60 and lands in 1-2min,
		// and 300 seconds or more gives 5min+.
		if(loadingTimer < 10.0f)
			bracket = "0-10sec";
		else if(loadingTimer < 20.0f)
			bracket = "10-20sec";
		else if(loadingTimer < 30.0f)
			bracket = "20-30sec";
		else if(loadingTimer < 40.0f)
			bracket = "30-40sec";
		else if(loadingTimer < 50.0f)
			bracket = "40-50sec";
		else if(loadingTimer < 60.0f)
			bracket = "50-60sec";
		else if(loadingTimer < 120.0f)
			bracket = "1-2min";
		else if(loadingTimer < 180.0f)
			bracket = "2-3min";
		else if(loadingTimer < 240.0f)
			bracket = "3-4min";
		else if(loadingTimer < 300.0f)
			bracket = "4-5min";
		else
			bracket = "5min+";
			
		return bracket;
	}
	
	public void ReportFlurryOnPurchase(string productIdentifier)
	{
		vehiclesUnlocked = 0;
		scenesUnlocked = 0;

		// Only paid items (price above zero) that are unlocked are counted. Vehicles go to one
		// counter and items of every other category go to the scene counter.
		for(int i=0; i < ShopItemHandler.Instance.ShopItems.Count; i++)
		{
			ShopItemHandler.Item item = ShopItemHandler.Instance.ShopItems[i];
			
			if(item.category == ShopItemHandler.Item.Category.Vehicle)
			{
				if(item.price > 0 && item.state == ShopItemHandler.Item.State.Unlocked)
					vehiclesUnlocked++;
			}
			else if(item.price > 0 && item.state == ShopItemHandler.Item.State.Unlocked)
			{
				scenesUnlocked++;
			}
		}				

		// All seven values go under one event name built from the product identifier. N0 adds
		// digit grouping and rounds the session seconds to a whole number, e.g. 83.6 becomes 84.
		NPFlurryController.ReportPieChartEvent(productIdentifier + "_User Stats", "Coin Balance", CurrencyManager.GetCurrency().ToString("N0"));
		NPFlurryController.ReportPieChartEvent(productIdentifier + "_User Stats", "Bomb Balance", PowerupManager.Instance.GetUses().ToString("N0"));
		NPFlurryController.ReportPieChartEvent(productIdentifier + "_User Stats", "Total Games Played", gamesPlayedTotal.ToString("N0"));
		NPFlurryController.ReportPieChartEvent(productIdentifier + "_User Stats", "Session Games Played", gamesPlayedSession.ToString("N0"));
		NPFlurryController.ReportPieChartEvent(productIdentifier + "_User Stats", "Vehicles Unlocked", vehiclesUnlocked.ToString());
		NPFlurryController.ReportPieChartEvent(productIdentifier + "_User Stats", "Scenes Unlocked", scenesUnlocked.ToString());
		NPFlurryController.ReportPieChartEvent(productIdentifier + "_User Stats", "Seconds this session", secondsThisSession.ToString("N0"));
		
		// Session counters restart after each purchase report, so the next report covers only the
		// games and time since this one.
		gamesPlayedSession = 0;
		secondsThisSession = 0.0f;
	}
	
	public void ReportStats()
	{
		gamesPlayedTotal++;
		gamesPlayedSession++;
		// Only the total is persisted; the session count lives in memory and starts from zero at
		// each launch.
		PlayerPrefs.SetInt(GAMES_PLAYED_TOTAL, gamesPlayedTotal);
	}
}
