/*
 * Runs one round of the traffic-light game: it holds score, earned cash, damage and game-over
 * state, and turns touches into stop/go switches for every traffic light. Vehicles and lanes
 * report in through AwardPoints, AwardDamage, ShouldStop and the Play methods. Setting GameOver
 * notifies each lane and switches the lights off, after which Update starts the crash camera,
 * crash UI and explosion window. GameOverLogic banks cash, reports challenges and picks the next
 * screen. Clips play through this object's AudioSource, limited by a per-frame counter that Update
 * resets and by a short gate between clips.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour {
	
	#region Singleton
	private const int MAX_CLIPS_PLAYED_IN_A_FRAME = 3; // added to prevent over loud crunches
	private static volatile GameManager _instance;
	private static object _lock = new object();

	private GameManager() {}

	public static GameManager Instance
	{
		get
		{
			if(_instance == null)
			{
				lock(_lock)
				{
					GameObject singleton = new GameObject();
					singleton.AddComponent<GameManager>();
					_instance = singleton.GetComponent<GameManager>();
					singleton.name = _instance.GetType().ToString();
				}
			}
			
			return _instance;
		}
	}
	
	//on awake called
	void Awake()
	{
		// try to get the instance of the GameManager
		if (_instance != null && _instance != this)
		{
			// A duplicate destroys its own GameObject, so the first registered instance stays.
			Destroy(gameObject);
			return;
		}
		
		//if no instance grab the instance since we are in it
		if (_instance == null)
		{
			_instance = GetComponent<GameManager>();
		}
	}
	#endregion

	// for the shop
	[SerializeField]
	private ShopItemHandler.Levels level;
    public ShopItemHandler.Levels Level { get { return level; } }

	public int iCashEarned { get; private set; }
	public int score = 0;
	public int damageScore = 0;
	public float taxiTimer = 0f;
	public bool customTune = false;

	private bool enableBonusScore;
	public void IncrementCashEarned(int increment)
	{
		if (enableBonusScore)
        {
            // The bonus result is floored: a multiplier of 1.5 on an increment of 7 gives 10.5,
            // stored as 10.
            increment = Mathf.FloorToInt(BonusScoreController.bonusMultiplier * increment);
        }
        iCashEarned += increment;
    }

    public bool IsBonusScoreEnabled { get { return enableBonusScore; } }

    private float _damage = 0;

	public float damage
	{
		get { return _damage; }
		set {
			_damage = value;
		}
	}
	private bool eligibleTapsplosion;
	private bool quitting;
	public void AwardDamage(float d)
	{
		damage += d;
	}

	private bool stop;
	public float acceleration;
	public float stoppingDistance;
	public float maxWaitTime;
	public float costPerDamage;

	// static
	public static int tipFrequency = 6;

	#region audio
	public AudioClip lightsGoClick;
	public AudioClip lightsStopClick;
	public AudioClip[] accelerationSoundGeneral;
	public AudioClip accelerationSoundHeavy;
	public AudioClip accelerationSoundSports;
	public AudioClip accelerationSoundTractor_Tank;
    public AudioClip accelerationSoundJet;
    public AudioClip skid1Sound;
	public AudioClip skid2Sound;
	public AudioClip skid3Sound;
	public AudioClip crash1Sound;
	public AudioClip crash2Sound;
	public AudioClip crash3Sound;
	public AudioClip crash4Sound;
	public AudioClip beepBeepSound;
	public AudioClip beeeeeeepSound;
	public AudioClip sirenPolice;
	public AudioClip sirenAmbulance;
	public AudioClip sirenFire;
	public AudioClip alarm1;
	public AudioClip alarm2;
	public AudioClip alarm3;
	public AudioClip alarm4;
	public AudioClip alarm5;

	public AudioClip[] explosions;
	public AudioClip cannon;

	public AudioClip maxPoints;

	public AudioClip trafficJamClip;
	#endregion

	#region level specific stuff
	public VehicleController[] allowedVehicles;
	public LaneController[] lanes;
	public bool playerTruck = false;
	public bool playerBus = false;
	#endregion
	
	public UIPanelBase loadingPanel;

	private Camera mainTrafficCamera;
	private bool playAudio = true;
	private bool gameOver = false;
	public  int playsUntilHiscore = 1;
	private bool trafficJam = false;
    public int clipsPlayedThisFrame = 0;

    [SerializeField]
    private VehicleController[] vehicleControllers;
    public VehicleController[] VehicleControllers { get { return vehicleControllers; } }

    [SerializeField]
    private TrafficLight[] trafficLights;

	public ArrayList flames = new ArrayList();
	
	private bool bringInGameOver;
	/// <summary>
	/// Static, so it keeps counting rounds across scene reloads; Start adds one each round.
	/// </summary>
	public static int replays = 0;
	
	/// <summary>
	/// Emergency vehicles currently inside trigger zones; while this is above zero, lanes the
	/// player does not control are told to stop.
	/// </summary>
	private int noEmergencyVehicles = 0;
	private float taxiSoundTime = 3.5f;
	private bool animateCamera = false;
	private bool notificationShown = false;
	private bool jamFinished = false;
	
	public bool JamFinished { get{ return jamFinished; } set{  jamFinished = value; } }
	
	//reset
	public void Restart()
	{
		// Sets stop to true so a round begins on red, matching the loop in Start that sets every
		// light to stop; the bonus multiplier is enabled only if bonus time remains.
		ChallengeManager.Instance.ResetRecords();
		score = 0;
		gameOver = false;
		trafficJam = false;
		stop = true;
		timeSinceStop = 0;
		noEmergencyVehicles = 0;
        enableBonusScore = BonusScoreController.HasRemainingBonusTime;
	}
	
	//initialise game
	void Start ()
	{
		// Closes whatever analytics timer is running; the gameplay timer is started only after the
		// first-time run, when the tutorial shows instead.
		NPFlurryManager.Instance.EndTimer();

		if (!AppController.Instance.FirstTime)
		{
			NPFlurryManager.Instance.StartTimer(NPFlurryManager.TimerType.Gameplay);
		}

		// touch manager
		TouchManager tm = TouchManager.Instance;

        Restart();
        Time.timeScale = 1;
        CameraManager.Instance.CollisionObjects.Clear();
		mainTrafficCamera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();


        // The delay before delayed crash assets appear starts at minResetTimer; BringInTutorial
        // raises it to 3.2 seconds on a first run.
        resetTimer = minResetTimer;

        replays++;

		if (AppController.Instance.FirstTime)
		{
			StartCoroutine(BringInTutorial());
		}

		foreach (TrafficLight tl in trafficLights)
		{
			tl.SetState(TrafficLight.State.stop);
		}
	}

	private IEnumerator BringInTutorial()
	{
		yield return new WaitForSeconds(0.1f);
		PopupManager.Instance.CreatePopup(PopupManager.PopupType.Tutorial_1, false, false);
		resetTimer = 3.2f;
	}

	private float secondsPlayed;
	private bool touchDown = false;
	//main game update loop
	void Update ()
	{
        // Escape first closes an open popup; with none open it leaves the round, and quitting
        // blocks further presses while the menu loads.
        if (Input.GetKeyDown(KeyCode.Escape) && !quitting)
        {
            if (PopupManager.Instance.CurrentPopup)
            {
                PopupManager.Instance.Dismiss();
            }
            else
            {
                quitting = true;

                Time.timeScale = 1;

                GameNav.Instance.BringInLoading();

                MissionController.Instance.AdvanceCompletedMissions();
                InitialMenuPanelController.mainActive = true;
				// The integer Random.Range excludes 101, so r runs 0 to 100: 0-10 picks
				// Traditional, 11-20 Classic, 21-60 Historic and 61-100 Tourist; for example r =
				// 35 loads Menu_Historic.
				int r = Random.Range (0, 101);
				string level = "Menu_Traditional";
				if (r < 11)
				{
					level = "Menu_Traditional";
				}
				else if (r < 21)
				{
					level = "Menu_Classic";
				}
				else if (r < 61)
				{
					level = "Menu_Historic";
				}
				else
				{
					level = "Menu_Tourist";
				}
				Application.LoadLevelAsync(level);
            }
        }
        
		if(gameOver)
        {
            // animateCamera makes this block run once, on the first frame after GameOver becomes
            // true.
            if (!animateCamera)
            {
                animateCamera = true;
                CameraAnimations();
                NPFlurryManager.Instance.EndTimer();
                NPFlurryManager.Instance.StartTimer(NPFlurryManager.TimerType.Crashplay);
                StartCoroutine(EnableCrashAssets());
                StartCoroutine(WaitForTapsplosion());
			}

            CameraManager.Instance.UpdateAverageCollisionLocation();
		}
		else
		{
			secondsPlayed += Time.deltaTime;
			if (taxiTimer > 0f)
			{
				taxiTimer -= Time.deltaTime;
			}
		}
		// For example, damage 12.5 with costPerDamage 2 gives (int)25.0 = 25, times 10 = 250.
		damageScore = ((int)(damage * costPerDamage)) * 10;

		//reset audio played this frame
		clipsPlayedThisFrame = 0;
	}

	//IENUMERATORS
	public IEnumerator WaitForTapsplosion()
	{
		// Player explosions are refused until this wait ends.
		eligibleTapsplosion = false;

		float waitTime = 0.5f;

		// && binds tighter than ||, so this means (crash and first crash) or (jam and first jam);
		// the 2 second wait applies only when a tutorial popup follows.
		if (!trafficJam && AppController.Instance.FirstCrash || trafficJam && AppController.Instance.FirstJam)
		{
			waitTime = 2.0f;
		}

		yield return new WaitForSeconds(waitTime);

		if (!trafficJam && AppController.Instance.FirstCrash)
		{
			PopupManager.Instance.CreatePopup(PopupManager.PopupType.Tutorial_Crash, false, false);
		}
		else if (trafficJam && AppController.Instance.FirstJam)
		{
			PopupManager.Instance.CreatePopup(PopupManager.PopupType.Tutorial_Jam, false, false);
		}

		eligibleTapsplosion = true;
	}

	private float resetTimer;
    public float minResetTimer = 0.5f;

	private IEnumerator EnableCrashAssets()
	{
		UIController_Game.Instance.EnableAssets(UIController_Game.DisplayType.Crash, false);

		// resetTimer is minResetTimer, or 3.2 seconds after the first-run tutorial popup.
		yield return new WaitForSeconds(resetTimer);

		UIController_Game.Instance.EnableAssets(UIController_Game.DisplayType.DelayedCrash, true);
	}

	public void GameOverLogic()
	{
        NPFlurryManager.Instance.EndTimer();

        //bring in game over
        bool limit = DallaVo.CurrencyManager.GetCurrency() > 10000000;
		if (!limit)
		{
			DallaVo.CurrencyManager.AddCurrency(iCashEarned);

			//Handle currency for missions
			MissionSystem.IncrementProgression("EARN_CREDITS", iCashEarned);
			MissionSystem.IncrementProgression("EARN_S_CREDITS", iCashEarned);
		}

		PowerupManager.Instance.SavePowerupData();
        bringInGameOver = true;

		// || short-circuits, so the damage score is reported only when the score report returns
		// false; either true result shows the high-score popup instead of the game-over panel.
		if (ChallengeManager.Instance.Report (ChallengeManager.Type.Score, score) || ChallengeManager.Instance.Report (ChallengeManager.Type.Damage, damageScore))
		{
			PopupManager.Instance.CreatePopup (PopupManager.PopupType.HiScore, false, false);
		}
		else
		{
            GameNav.Instance.BringInGameOver();
		}

        TextManager.Instance.CalculateGameOver(score, damageScore, iCashEarned);
	}

	//receive input for button
	public void ReceiveInput()
	{
		// At least one touch is needed to act; with none, only touchDown is cleared.
		Touch[] touches = Input.touches;
		bool active = false;
		
		if(touches.Length > 0 || active)
		{
			if (gameOver)
            {
				// After game over, a tap triggers the player explosion only before the game-over
				// screen is brought in and after WaitForTapsplosion opens the window.
				if (!bringInGameOver && eligibleTapsplosion)
                {
					PowerupManager.Instance.PlayerExplosion();
				}
			}
			else
			{
				GameNav.Instance.DismissTip();
				
				stop = !stop;
				// Flips the lights button between states 0 and 1: |0-1| = 1 and |1-1| = 0.
				UIController_Game.Instance.Btn_TrafficLights.SetToggleState(Mathf.Abs(UIController_Game.Instance.Btn_TrafficLights.GetStateIndex(UIController_Game.Instance.Btn_TrafficLights.StateName) - 1));
				if (stop)
				{
					foreach(TrafficLight tl in trafficLights)
					{
						tl.SetState(TrafficLight.State.stop);
					}

					GetComponent<AudioSource>().PlayOneShot(lightsStopClick);

					// Recorded so PlaySkid plays a skid only within 0.25 seconds of this stop.
					timeSinceStop = Time.timeSinceLevelLoad;
				}
				else
				{
					foreach(TrafficLight tl in trafficLights)
					{
						tl.SetState(TrafficLight.State.go);
					}
					
					GetComponent<AudioSource>().PlayOneShot(lightsGoClick);
				}
			}
		}
		else
		{
			touchDown = false;
		}
	}

	//need to get score added by transistions/effects/vehicles which come in the update loop and thus begin
	public void AwardPoints(int points, int lane, bool hi)
	{
		// Points that arrive after game over are dropped.
		if(!gameOver)
		{
			if (enableBonusScore)
			{
				points = Mathf.FloorToInt(BonusScoreController.bonusMultiplier * points);
			}

			// add the score to the number above lane and hence main score
			if (lane == 1)
			{
				// Lane 1 uses slot 0 and lane 2 uses slot 1; any other value, 0 or 3 included,
				// goes to slot 2.
				UIController_Game.Instance.LaneScores[0].NewScore(points, hi);
			}
			else if (lane == 2) 
			{
				UIController_Game.Instance.LaneScores[1].NewScore(points, hi);	
			}
			else
			{
				UIController_Game.Instance.LaneScores[2].NewScore(points, hi);	
			}
			
			score += points;


			// Left-pads the main score with zeros to six digits: 1234 has four digits, so two
			// zeros give 001234; scores of six or more digits are shown as they are.
			int digits = score.ToString().Length;
			UIController_Game.Instance.Txt_MainScore.Text = string.Empty;
			if (digits < 6)
			{
				for (int i = 0; i < (6 - digits); i++)
				{
					UIController_Game.Instance.Txt_MainScore.Text += '0';
				}
			}
            
			UIController_Game.Instance.Txt_MainScore.Text += score.ToString();
		}
	}
	
	#region accessors and mutators
	
	//car
	public bool Stop { set { stop = value; } }
	
	#endregion
	
	/// <summary>
	/// During game over every lane follows trafficJam; otherwise the player's lane follows the
	/// light toggle, and other lanes stop while any emergency vehicle is in a trigger zone.
	/// </summary>
	public bool ShouldStop(LaneController lane)
	{
		//if super controlling, i.e. gameover, [] stopperoonie, else should be a lane one
		if(gameOver)
			return trafficJam;
		else
		{
			//if it controlls the tl
			if (lane.playerControlled)
				return stop;
			else {
				if(noEmergencyVehicles > 0)
					return true;
				else
					return false;
			}
		}	
	}
	
	//sounds
	public SOUND GetAlarm()
	{
		return (SOUND)Random.Range((int)SOUND.ALARM_1, (int)SOUND.ALARM_5);
	}

	public void PlayCrash(float severity)
	{
		//highest being 3
		int crash = (int)(severity / 100.0f);
		if (crash > 3)
		{
			crash = 3;
		}

		// Volume scales with severity: 50 gives 0.5, and anything from 100 up plays at full volume
		// 1.
		float volume = severity / 100f;
		if (volume > 1f)
		{
			volume = 1f;
		}

		SOUND crashSound = (SOUND)Random.Range((int)SOUND.CRASH_1, (int)SOUND.CRASH_4);

		PlaySound(crashSound, true, volume);
	}
	private float timeSinceStop;
	//skid
	public void PlaySkid()
	{
		if (!gameOver)
		{
			//only play shortly after a stop
			if (Time.timeSinceLevelLoad - timeSinceStop < 0.25f) {
				SOUND skid = (SOUND)Random.Range((int)SOUND.SKID_1, (int)SOUND.SKID_3);
				PlaySound(skid);
			}
		}
	}

	//acceleration
	public void PlayAccelerate(VehicleController.AccelerationType accelType)
	{
		if (!gameOver)
		{
			SOUND sound = SOUND.ACCELERATE_GENERAL;			
			switch(accelType)
			{
			case VehicleController.AccelerationType.Heavy:
				sound = SOUND.ACCELERATE_HEAVY;
				break;
			case VehicleController.AccelerationType.Sports:
				sound = SOUND.ACCELERATE_SPORTS;
				break;
			case VehicleController.AccelerationType.Tractor_Tank:
				sound = SOUND.ACCELERATE_TRACTOR_TANK;
				break;
            case VehicleController.AccelerationType.Jet:
                sound = SOUND.ACCELERATE_JET;
                break;
            default:
				break;
			}

			// Each acceleration plays at a random volume between 0.8 and 0.9.
			PlaySound(sound, Random.Range(0.8f,0.9f));
		}
	}
	
	//alarm
	public void PlayAlarm()
	{
		SOUND alarm = (SOUND)Random.Range((int)SOUND.ALARM_1, (int)SOUND.ALARM_5);
		PlaySound(alarm, 0.15f);
	}

	public bool PlaySound(SOUND sound)
	{
		// Defaults to full volume and, through the next overload, to oneShot true.
		return PlaySound(sound, 1.0f);
	}

	public bool PlaySound(SOUND sound, float volume)
	{
		bool oneShot = true;
		return PlaySound(sound, oneShot, volume);
	}
	
	public bool PlaySound(SOUND sound, bool oneShot, float volume)
	{
		// A slot is used before the clip lookup, so a request for an unset clip still counts
		// toward the three allowed this frame.
		if (AudioPlayedThisFrame())
		{
			return false;
		}
		AudioClip clip = GetAudioClip(sound);
		
		if (clip == null)
		{
			return false;
		}
		
		if (playAudio)
		{
			// StartCoroutine runs WaitToPlay up to its first yield at once, closing the gate
			// before PlayOneShot; requests in the next 0.05 seconds play nothing but still return
			// true.
			StartCoroutine(WaitToPlay(0.05f));
			GetComponent<AudioSource>().PlayOneShot(clip, volume);
		}
		return true;
	}
	
	private IEnumerator WaitToPlay(float waitTime)
	{
		playAudio = false;
		yield return new WaitForSeconds(waitTime);
		playAudio = true;
	}

	public AudioClip GetAudioClip(SOUND sound)
	{
		switch(sound)
		{
		case SOUND.LIGHTS_GO:
			return lightsGoClick;
		case SOUND.LIGHTS_STOP:
			return lightsStopClick;
		case SOUND.ACCELERATE_GENERAL:
			// Picks one general clip at random, so the array needs at least one entry.
			int index = Random.Range(0, accelerationSoundGeneral.Length);
			return accelerationSoundGeneral[index];
		case SOUND.ACCELERATE_HEAVY:
			return accelerationSoundHeavy;
		case SOUND.ACCELERATE_SPORTS:
			return accelerationSoundSports;
		case SOUND.ACCELERATE_TRACTOR_TANK:
			return accelerationSoundTractor_Tank;
        case SOUND.SKID_1:
			return skid1Sound;
		case SOUND.SKID_2:
			return skid2Sound;
		case SOUND.SKID_3:
			return skid3Sound;
		case SOUND.CRASH_1:
			return crash1Sound;
		case SOUND.CRASH_2:
			return crash2Sound;
		case SOUND.CRASH_3:
			return crash3Sound;
		case SOUND.CRASH_4:
			return crash4Sound;
		case SOUND.BEEP_BEEP:
			// Looking up either horn clip starts the 3.5 second taxi timer, which Update counts
			// down while the round is live, even if the gate then skips playback.
			taxiTimer = taxiSoundTime;
			return beepBeepSound;
		case SOUND.BEEEEEEEP:
			taxiTimer = taxiSoundTime;
			return beeeeeeepSound;
		case SOUND.SIREN_POLICE:
			return sirenPolice;
		case SOUND.SIREN_AMBULANCE:
			return sirenAmbulance;
		case SOUND.SIREN_FIRE:
			return sirenFire;
		case SOUND.ALARM_1:
			return alarm1;
		case SOUND.ALARM_2:
			return alarm2;
		case SOUND.ALARM_3:
			return alarm3;
		case SOUND.ALARM_4:
			return alarm4;
		case SOUND.ALARM_5:
			return alarm5;
		case SOUND.EXPLOSION:
			int indexE = Random.Range(0, explosions.Length);
			return explosions[indexE];
		case SOUND.CANNON:
			return cannon;
		case SOUND.MAX_POINTS:
			return maxPoints;
		case SOUND.TRAFFIC_JAM:
			return trafficJamClip;
        case SOUND.ACCELERATE_JET:
            return accelerationSoundJet;
        default:
			// Sounds with no case return null, which PlaySound treats as a failure.
			return null;
		}
	}

    /// <summary>
    /// clipsPlayedThisFrame is set back to zero at the end of each GameManager Update.
    /// </summary>
    private bool AudioPlayedThisFrame()
    {
        // Allows up to MAX_CLIPS_PLAYED_IN_A_FRAME clips per frame; the next request is refused.
        if (clipsPlayedThisFrame >= MAX_CLIPS_PLAYED_IN_A_FRAME)
        {
            return true;
        }
        clipsPlayedThisFrame++;
        return false;
    }

	private void PlayAgain()
	{
		GameNav.Instance.Retry();
	}
    
	public VehicleController GetVehicle()
	{
		// allowedVehicles must not be empty; the integer Random.Range(0, n) yields 0 to n-1.
		return allowedVehicles[Random.Range(0,allowedVehicles.Length)];
	}

	public void AddEmergencyVehicleInTriggerZone()
	{
		noEmergencyVehicles++;
	}

	public void RemoveEmergencyVehicleFromTriggerZone()
	{
		// An unmatched removal is ignored rather than taking the count below zero.
		if(noEmergencyVehicles > 0)
			noEmergencyVehicles--;
	}
	
	#region accessors
	public bool GameOver
	{
		get { return gameOver; }
		set { 
            // Only setting true has side effects: each lane is told the game is over and every
            // traffic light is switched off for good; setting false just clears the flag.
            gameOver = value;

            if(gameOver)
            {
                foreach (LaneController lc in lanes)
                {
                    lc.GameOverCalled();
                }

                foreach (TrafficLight tl in trafficLights)
                {
                    tl.PermanentlySwitchOff();
                }
            }
        }
	}
	
	public bool TrafficJam
	{
        get { return trafficJam; }
        set { trafficJam = value; }
	}
	#endregion
	
	private void CameraAnimations()
	{
		// Plays the default clip of the Animation on the camera tagged MainCamera that Start
		// found.
		mainTrafficCamera.GetComponent<Animation>().Play();
	}
    
    // misc
    private int clearedCars = 0;
    private int carsHit = 0;

    public int CarsHit { get { return carsHit; } set { carsHit = value; } }

    public bool GameOverScreen { get { return bringInGameOver; } }
}
