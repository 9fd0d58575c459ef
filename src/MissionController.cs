/*
 * Feeds gameplay events into MissionSystem as progression under string keys. Every frame it
 * advances active missions and checks a counter of buildings hit that other code sets through
 * BuildingsHit. CarPass and CarCrash map a vehicle type to one or more keys, and
 * AdvanceCompletedMissions pays coins for finished mission slots. A single instance is reached
 * through Instance, which creates a GameObject when none exists, while Awake destroys any second
 * copy.
 */
using UnityEngine;
using DallaVo;

public class MissionController : MonoBehaviour {
	/// <summary>
	/// Only the exact value 4 triggers the multi-building progression in Update, which then resets
	/// it to 0.
	/// </summary>
	private int buildingsHit			=	0;

	/// <summary>
	/// Set either by Awake on an existing component or by Instance when it builds one.
	/// </summary>
	private static volatile MissionController _instance = null;
	private static object _lock						=	new object();

	// Use this for initialization
	void Start () {	
		
	}

	// Update is called once per frame
	void Update () {
		// Runs every frame, before the building check and whether or not any building was hit.
		MissionSystem.UpdateActiveMissions(Time.deltaTime);
		
		if(buildingsHit == 4) {
			// multi building... crumble!
			switch(Application.loadedLevelName) {
			case "Game_Classic":
				MissionSystem.IncrementProgression("MULTI_CLASSIC", 1f);
				break;
			case "Game_Historic":
				MissionSystem.IncrementProgression("MULTI_HISTORIC", 1f);
				break;
			case "Game_Tourist":
				MissionSystem.IncrementProgression("MULTI_TOURIST", 1f);
				break;
			case "Game_NewYork":
				MissionSystem.IncrementProgression("MULTI_NEWYORK", 1f);
				break;
			}
				
			buildingsHit = 0;
		}
	}

	public int BuildingsHit {
		get {
			return this.buildingsHit;
		}
		set {
			buildingsHit = value;
		}
	}

	/// <summary>
	/// Counts the explosion toward a cumulative key and also reports it as a timed occurrence under
	/// a separate key.
	/// </summary>
	public void Exploded_FuelTanker() {
		MissionSystem.IncrementProgression("BLOW_PTANKER", 1f);
		MissionSystem.ReportTimedOccurance("BLOW_S_PTANKER");
	}

	/// <summary>
	/// Called from LaneController.VehicleSurvived, only for player lanes. Every call counts
	/// PASS_CARS first, then at most one type case. YellowCab, BigRig and AmericanPolice also feed
	/// the general taxi, truck and police keys, LimoDark shares the Limo key, and a type with no
	/// case counts only toward PASS_CARS.
	/// </summary>
	public void CarPass(VehicleType type) {
		MissionSystem.IncrementProgression("PASS_CARS", 1f);
		switch(type) {
		case VehicleType.SuperLuxury:
			MissionSystem.IncrementProgression("PASS_SUPERLUX", 1f);
			break;
		case VehicleType.Bike:
			MissionSystem.IncrementProgression("PASS_COURIER", 1f);
			break;
		case VehicleType.Bus:
			MissionSystem.IncrementProgression("PASS_LONBUS", 1f);
			break;
		case VehicleType.Coach:
			MissionSystem.IncrementProgression("PASS_COACH", 1f);
			break;
		case VehicleType.Ambulance:
			MissionSystem.IncrementProgression("PASS_AMBO", 1f);
			break;
		case VehicleType.FireEngine:
			MissionSystem.IncrementProgression("PASS_FIRE", 1f);
			break;
		case VehicleType.Police:
			MissionSystem.IncrementProgression("PASS_POLICE", 1f);
			break;
		case VehicleType.HippieVan:
			MissionSystem.IncrementProgression("PASS_HVAN", 1f);
			break;
		case VehicleType.Limo:
			MissionSystem.IncrementProgression("PASS_LIMOUSINE", 1f);
			break;
		case VehicleType.Luxury:
			MissionSystem.IncrementProgression("PASS_LUXURY", 1f);
			break;
		case VehicleType.Micro:
			MissionSystem.IncrementProgression("PASS_MICRO", 1f);
			break;
		case VehicleType.ThreeWheeler:
			MissionSystem.IncrementProgression("PASS_3WHEELER", 1f);
			break;
		case VehicleType.Sports:
			MissionSystem.IncrementProgression("PASS_SPORTS", 1f);
			break;
		case VehicleType.Tank:
			MissionSystem.IncrementProgression("PASS_TANK", 1f);
			break;
		case VehicleType.FuelTanker:
			MissionSystem.IncrementProgression("PASS_PTANKER", 1f);
			break;
		case VehicleType.Taxi:
			MissionSystem.IncrementProgression("PASS_TAXI", 1f);
			break;
		case VehicleType.Tractor:
			MissionSystem.IncrementProgression("PASS_TRACTOR", 1f);
			break;
		case VehicleType.Transporter:
			MissionSystem.IncrementProgression("PASS_CARTRAN", 1f);
			break;
		case VehicleType.Truck:
			MissionSystem.IncrementProgression("PASS_TRUCK", 1f);
			break;
		case VehicleType.WhiteVan:
			MissionSystem.IncrementProgression("PASS_WVAN", 1f);
			break;
		case VehicleType.Beetle:
			MissionSystem.IncrementProgression("PASS_BEETLE", 1f);
			break;
		case VehicleType.YellowCab:
			MissionSystem.IncrementProgression("PASS_TAXI", 1f);
			MissionSystem.IncrementProgression("PASS_YELLOWCAB", 1f);
			break;
		case VehicleType.BigRig:
			MissionSystem.IncrementProgression("PASS_TRUCK", 1f);
			MissionSystem.IncrementProgression("PASS_BIGRIG", 1f);
			break;
		case VehicleType.AmericanPolice:
			MissionSystem.IncrementProgression("PASS_POLICE", 1f);
			MissionSystem.IncrementProgression("PASS_USPOLICE", 1f);
			break;
		case VehicleType.AdTruck:
			MissionSystem.IncrementProgression("PASS_ADTRUCK", 1f);
			break;
		case VehicleType.HotDogVan:
			MissionSystem.IncrementProgression("PASS_HOTDOG", 1f);
			break;
		case VehicleType.DogVan:
			MissionSystem.IncrementProgression("PASS_DOGVAN", 1f);
			break;
		case VehicleType.Hummer:
			MissionSystem.IncrementProgression("PASS_HUMMER", 1f);
			break;
		case VehicleType.GeneralLee:
			MissionSystem.IncrementProgression("PASS_GENERALLEE", 1f);
			break;
		case VehicleType.LimoDark:
			MissionSystem.IncrementProgression("PASS_LIMOUSINE", 1f);
			break;
		}
	}
	
	/// <summary>
	/// Counts CRASH_CARS for every call, then the type-specific key. Types without a case here,
	/// such as FuelTanker, Ambulance, FireEngine and Police, add only to CRASH_CARS.
	/// </summary>
	public void CarCrash(VehicleType type) {
		MissionSystem.IncrementProgression("CRASH_CARS", 1f);
		switch(type) {
		case VehicleType.SuperLuxury:
			MissionSystem.IncrementProgression("CRASH_SUPERLUX", 1f);
			break;
		case VehicleType.Bike:
			MissionSystem.IncrementProgression("CRASH_COURIER", 1f);
			break;
		case VehicleType.Bus:
                MissionSystem.IncrementProgression("CRASH_LONBUS", 1f);
                // These are independent checks on substrings of the scene name, so a name
                // containing two of the words would count toward both level keys.
                if ( Application.loadedLevelName.Contains("Traditional") )
                        MissionSystem.IncrementProgression("CRASH_LONBUS_L1", 1f);
                if ( Application.loadedLevelName.Contains("Classic") )
                        MissionSystem.IncrementProgression("CRASH_LONBUS_L2", 1f);
                if ( Application.loadedLevelName.Contains("Historic") )
                        MissionSystem.IncrementProgression("CRASH_LONBUS_L3", 1f);
                if ( Application.loadedLevelName.Contains("Tourist") )
                        MissionSystem.IncrementProgression("CRASH_LONBUS_L4", 1f);
			break;
		case VehicleType.Coach:
			MissionSystem.IncrementProgression("CRASH_COACH", 1f);
			break;
		case VehicleType.HippieVan:
			MissionSystem.IncrementProgression("CRASH_HVAN", 1f);
			break;
		case VehicleType.Limo:
			MissionSystem.IncrementProgression("CRASH_LIMO", 1f);
			break;
		case VehicleType.Luxury:
			MissionSystem.IncrementProgression("CRASH_LUXURY", 1f);
			break;
		case VehicleType.Micro:
			MissionSystem.IncrementProgression("CRASH_MICRO", 1f);
			break;
		case VehicleType.ThreeWheeler:
			MissionSystem.IncrementProgression("CRASH_3WHEELER", 1f);
			break;
		case VehicleType.Sports:
			MissionSystem.IncrementProgression("CRASH_SPORTS", 1f);
			break;
		case VehicleType.Tank:
			MissionSystem.IncrementProgression("CRASH_TANK", 1f);
			break;
		case VehicleType.Taxi:
			MissionSystem.IncrementProgression("CRASH_TAXI", 1f);
			break;
		case VehicleType.Tractor:
			MissionSystem.IncrementProgression("CRASH_TRACTOR", 1f);
			break;
		case VehicleType.Transporter:
			MissionSystem.IncrementProgression("CRASH_CARTRAN", 1f);
			break;
		case VehicleType.Truck:
			MissionSystem.IncrementProgression("CRASH_TRUCK", 1f);
			break;
		case VehicleType.WhiteVan:
			MissionSystem.IncrementProgression("CRASH_WVAN", 1f);
			break;
		case VehicleType.Beetle:
			MissionSystem.IncrementProgression("CRASH_BEETLE", 1f);
			break;
		case VehicleType.YellowCab:
			MissionSystem.IncrementProgression("CRASH_TAXI", 1f);
			MissionSystem.IncrementProgression("CRASH_YELLOWCAB", 1f);
			break;
		case VehicleType.BigRig:
			MissionSystem.IncrementProgression("CRASH_TRUCK", 1f);
			MissionSystem.IncrementProgression("CRASH_BIGRIG", 1f);
			break;
		case VehicleType.AmericanPolice:
			MissionSystem.IncrementProgression("CRASH_POLICE", 1f);
			MissionSystem.IncrementProgression("CRASH_USPOLICE", 1f);
			break;
		case VehicleType.AdTruck:
			MissionSystem.IncrementProgression("CRASH_ADTRUCK", 1f);
			break;
		case VehicleType.HotDogVan:
			MissionSystem.IncrementProgression("CRASH_HOTDOG", 1f);
			break;
		case VehicleType.DogVan:
			MissionSystem.IncrementProgression("CRASH_DOGVAN", 1f);
			break;
		case VehicleType.Hummer:
			MissionSystem.IncrementProgression("CRASH_HUMMER", 1f);
			break;
		case VehicleType.GeneralLee:
			MissionSystem.IncrementProgression("CRASH_GENERALLEE", 1f);
			break;
		case VehicleType.LimoDark:
			MissionSystem.IncrementProgression("CRASH_LIMO", 1f);
			break;
		}
	}

	/// <summary>
	/// Walks mission slots 0 to 2; each slot reporting complete first adds its coin reward to
	/// currency and then is advanced.
	/// </summary>
	public void AdvanceCompletedMissions() {
		for(int m = 0; m < 3; m++) {
			if(MissionSystem.GetMissionComplete(m)) {
				CurrencyManager.AddCurrency(MissionSystem.GetMissionCoins(m));
				MissionSystem.AdvanceMission(m);
			}
		}
	}

	/// <summary>
	/// Lazily creates a new GameObject with this component when no instance is set, naming it after
	/// the type. AddComponent runs Awake immediately, which already sets _instance; the following
	/// assignment sets it to the same component.
	/// </summary>
	public static MissionController Instance {
		get {
			if(_instance == null) {
				lock(_lock) {
					GameObject newGO = new GameObject();
					newGO.AddComponent<MissionController>();
					_instance = newGO.GetComponent<MissionController>();
					newGO.name = _instance.GetType().ToString();
				}
			}
			return _instance;
		}
		
	}

	/// <summary>
	/// Unity creates components through AddComponent, so direct construction is kept out of other
	/// code.
	/// </summary>
	private MissionController() { }

    /// <summary>
    /// The first instance to wake is kept; a later one destroys its whole GameObject, not just this
    /// component.
    /// </summary>
    void Awake()
    {
        if ((_instance != null) && (_instance != this))
        {
            GameObject.Destroy(this.gameObject);
            return;
        }

        if (_instance == null)
        {

			_instance = GetComponent<MissionController>();
         }
    }
}
