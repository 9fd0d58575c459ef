/*
 * Drives one traffic vehicle: lane position, crash handling, damage-driven effects and its alarm
 * and custom tune. Start picks a random look and alarm clip, may claim the single custom tune and
 * sets the centre of mass. OnCollisionEnter is the main path: a hit from a vehicle in another
 * lane, or any vehicle hit after game over, marks the vehicle crashed, pays PlayValue once, runs
 * type-specific behaviour, ends the game and sounds the alarm. Damage builds up only while
 * GameManager.GameOver is true, and reaching explosionDamageThreshold explodes the vehicle. Update
 * reads damage every frame to move from steam to smoke to flames, and manages the tune and the
 * alarm cut-off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DallaVo;

/// <summary>
/// Sound identifiers; alarmSound holds one chosen by GameManager.GetAlarm, which GetAudioClip turns
/// into a clip.
/// </summary>
public enum SOUND {
	LIGHTS_GO,
	LIGHTS_STOP,
	ACCELERATE_GENERAL,
	ACCELERATE_HEAVY,
	ACCELERATE_SPORTS,
	ACCELERATE_TRACTOR_TANK,
	ACCELERATE_JET,
	SKID_1,
	SKID_2,
	SKID_3,
	CRASH_1,
	CRASH_2,
	CRASH_3,
	CRASH_4,
	BEEP_BEEP,
	BEEEEEEEP,
	SIREN_POLICE,
	SIREN_AMBULANCE,
	SIREN_FIRE,
	ALARM_1,
	ALARM_2,
	ALARM_3,
	ALARM_4,
	ALARM_5,
	EXPLOSION,
	CANNON,
	FIREWORKS,
    MAX_POINTS,
    TRAFFIC_JAM
}

/// <summary>
/// Vehicle kinds; Start, ForceBehaviour, OnCollisionEnter and DestroyVehicle branch on specific
/// members.
/// </summary>
public enum VehicleType {
	Bike,
	ThreeWheeler,
	Micro,
	Taxi,
	HippieVan,
	WhiteVan,
	Luxury,
	Sports,
	SuperLuxury,
	Limo,
	Tractor,
	Truck,
	Bus,
	Transporter,
	Tank,
	Ambulance,
	FireEngine,
	Police,
	FuelTanker,
	Digger,
	FireworksTruck,
	JetCar,
	IceCreamVan,
	CementMixer,
	YellowCab,
	Beetle,
	AdTruck,
	BigRig,
	GeneralLee,
	HotDogVan,
	Hummer,
	LimoDark,
	DogVan,
	AmericanPolice,
	Hatchback,
	Estate,
	Coach,
	MonsterTruck,
	MAX
}

public class VehicleController : MonoBehaviour {
	public enum AccelerationType {
		General,
		Heavy,
		Sports, 
		Tractor_Tank,
		Jet
	}
	
	public VehicleType type = VehicleType.Hatchback;
	public AccelerationType accelerationType;
	public List<ShopItemHandler.Levels> BannedLevels;
	
	/// <summary>
	/// Set in Start and Initialise; MakeItExplode and Update rely on it, so they need Start to have
	/// run first.
	/// </summary>
	private Transform cachedTrans;
	[SerializeField]
	private bool isEmergencyVehicle = false;
	
	/// <summary>
	/// Cash passed to IncrementCashEarned on the vehicle's first qualifying crash.
	/// </summary>
	[SerializeField]
	private int playValue = 38;
	
	public bool isUnderLaneControl = true;
	/// <summary>
	/// Scales the damage points awarded in OnCollisionEnter.
	/// </summary>
	public float damageScoreMultiplier = 1;
	/// <summary>
	/// A parked vehicle that reaches flame damage counts once toward the BLOW_PARKED mission.
	/// </summary>
	[SerializeField]
	public bool isParked;
	
	/// <summary>
	/// Initialise sets centre of mass to (0, offset + box collider centre y, 0); 0 keeps the
	/// physics default. Example: -1 with centre y 1.2 gives y 0.2.
	/// </summary>
	public float centerOfGravityOffset = -1f;
	
	/// <summary>
	/// Damage stages relative to this: at most 50% steam, above 50% smoke, at least 75% flames, at
	/// least 100% explosion. With 500: 250 steam, 300 smoke, 375 flames, 500 explodes.
	/// </summary>
	public float explosionDamageThreshold = 500;
	
	[SerializeField]
	private int totalToAddToGamePool = 1;
	
	public float stopPoint = LaneController.DEFAULT_STOP_POINT;
	
	public bool isAlarmOn = true;
	
	private Rigidbody cachedRigid;
	
	public GameObject shadow;
	
	/// <summary>
	/// When false, CrushVehicle does nothing.
	/// </summary>
	[SerializeField]
	private bool canBeCrushed = true;
	
	/// <summary>
	/// Initialise assigns one entry at random when the array is non-empty.
	/// </summary>
	public Material[] materialList;
	public Material materialDestroyed;
	public Material materialWheelDestroyed;
	
	private Vector3 spawn = Vector3.zero;
	private Vector3 direction = Vector3.zero;
	
	public int maxPoints;
	public int minPoints;
	
	public int laneIndex;
	
	/// <summary>
	/// Grows only after game over; DestroyVehicle pins it to explosionDamageThreshold.
	/// </summary>
	public float damage;
	
	public float waited;
	public float currentSpeed;
	public float acceleration;
	
	public float lastPosition;
	public float position;
	
	[SerializeField]
	private Vector3 worldOffset;
	
	public bool isStopping = false;
	public bool stoppedForLight;
	public bool isGoingForGreen = false;
	public bool playedAccelerate = false;
	
	public bool survived = false;
	
	public bool debugging = false;
	
	/// <summary>
	/// Delay range handed to Detonate unless MakeItExplode is told to ignore time.
	/// </summary>
	public float minimumTimeToExplode = 1.5F;
	public float maximumTimeToExplode = 3F;
	public int percentageToExplode = 50;
	
	/// <summary>
	/// Force and radius are scaled by MakeItExplode's forceMultiplier and floored.
	/// </summary>
	public int force = 3000;
	public int radius = 20;
	
	public IndicatorFlasher indicatorFlasher;
	public AudioSource audioSource;
	
	/// <summary>
	/// Direct children whose name contains lower-case "wheel", gathered in Awake; DestroyVehicle
	/// hides or reskins them.
	/// </summary>
	private List<GameObject> wheels = new List<GameObject>();
	
	/// <summary>
	/// These flags make each effect get created at most once.
	/// </summary>
	public bool isOnFire = false;
	private bool isSteaming = false;
	private bool isSmoking = false;
	public bool hasExploded = false;
	
	private SOUND alarmSound;
	
	/// <summary>
	/// Set on the first qualifying collision; gates Update's damage effects and the explosion
	/// check.
	/// </summary>
	private bool crashed = false;
	
	/// <summary>
	/// Ensures the object is added to CameraManager.CollisionObjects only once.
	/// </summary>
	private bool collisionLocationUpdated = false;
	
	private bool reportedParked = false;
	
	public float stopGapFront = 0f;
	public float stopGapBehind = 0f;
	
	public ExplosionType explosionType;
	
	public AudioClip customMusic;
	public AudioSource AS_custom;
	public bool customAudioPlaying = false;
	/// <summary>
	/// Stops Update from starting a second WaitToPlayCustom while one is pending.
	/// </summary>
	private bool customAudioDelaying = false;
	
	public bool IsEmergencyVehicle {
		get { return isEmergencyVehicle; }
	}
	
	public int TotalToAddToGamePool {
		get { return totalToAddToGamePool; }
	}
	
	public Vector3 WorldOffset {
		get { return worldOffset; }
	}

	public int PlayValue {
		get { return playValue; }
		set { playValue = value; }
	}
	
	/// <summary>
	/// Caches the rigidbody and wheels before Start, since Initialise sets centerOfMass on
	/// cachedRigid.
	/// </summary>
	private void Awake( ) {
		cachedRigid = GetComponent<Rigidbody>();
		
		foreach (Transform t in transform) {
			if (t.gameObject.name.Contains("wheel")) {
				wheels.Add(t.gameObject);
			}
		}
	}
	
	// Use this for initialization
	private void Start() {
		cachedTrans = transform;
		direction = cachedTrans.forward;
		
		// Each coroutine runs up to its first yield and resumes next frame, after Initialise has
		// assigned a material, so its colour or texture lands on that material.
		if (type == VehicleType.Hatchback || type == VehicleType.Limo || type == VehicleType.Estate || type == VehicleType.WhiteVan) {
			StartCoroutine(SetVehicleColour());
		}
		else if (type == VehicleType.Micro) {
			StartCoroutine(SetVehicleTexture());
		}

		Initialise();
	}
	
	IEnumerator SetVehicleTexture() {
		
		yield return null;
	
		// Integer Range excludes the upper bound, so this yields 0 or 1: two textures.
		int random = Random.Range(0, 2);
		GetComponent<Renderer>().material.mainTexture = (Texture)Resources.Load("Vehicles/AlternateTextures/miniDiffuse" + (random == 0 ? "Green" : "Blue"));
	}
	
	IEnumerator SetVehicleColour() {
		yield return null;
		// Needs a VehicleColours component with at least one colour.
		GetComponent<Renderer>().material.color = GetComponent<VehicleColours>().colours[UnityEngine.Random.Range(0, GetComponent<VehicleColours>().colours.Count)];
	}
	
	/// <summary>
	/// Order matters: the material is chosen before any coroutine recolours it, and the alarm clip
	/// is preloaded so PlayAlarm only has to call Play.
	/// </summary>
	protected virtual void Initialise() {
		cachedTrans = transform;
		
		if (materialList.Length > 0) {
			GetComponent<Renderer>().material = materialList[Random.Range(0, materialList.Length)];
		}
		
		isGoingForGreen = false;
		
		indicatorFlasher = gameObject.GetComponent<IndicatorFlasher>();
		
		alarmSound = GameManager.Instance.GetAlarm();
		
		audioSource = GetComponent<AudioSource>();
		
		if (audioSource != null) {
			audioSource.clip = GameManager.Instance.GetAudioClip(alarmSound);	
		}
		
		// Only one vehicle holds the tune: it needs the shared customTune flag clear, a non-zero
		// lane and a roll above 60 on 0 to 100 (40 of 101 values). It then sets the flag and needs
		// a ParticleSystem in its children.
		if (customMusic != null) {
			if (!GameManager.Instance.customTune) {
				if (laneIndex != 0) {
					int random = Random.Range(0, 101);
					if (random > 60) {
						GameManager.Instance.customTune = true;
						customAudioPlaying = true;
						AS_custom = gameObject.AddComponent<AudioSource>();
					 	AS_custom.clip = customMusic;
						AS_custom.rolloffMode = AudioRolloffMode.Linear;
						// The ice cream van's tune plays once; Update replays it after a
						// two-second pause.
						if (type != VehicleType.IceCreamVan) {
							AS_custom.loop = true;
						}
						
						AS_custom.Play();
						GetComponentInChildren<ParticleSystem>().Play();
					}
				}
			}
		}
		
		spawn = transform.position;
		
		if (centerOfGravityOffset != 0f) {
			float colliderCentreY = 0f;
			
			BoxCollider boxCollider = GetComponent<BoxCollider>();
			
			if (boxCollider != null) {
				colliderCentreY = boxCollider.center.y;
			}
			
			cachedRigid.centerOfMass = new Vector3(0f, centerOfGravityOffset + colliderCentreY, 0f);
		}
	}
	
	// Update is called once per frame
	protected virtual void Update () {
		// Tanks get no damage effects. Above 75% a vehicle has both flames and smoke, since that
		// also exceeds 50%.
		if (crashed) {
			
			if (type != VehicleType.Tank) {
				if (damage >= (explosionDamageThreshold * 0.75f)) {
					AddFlames();
					
					if (isParked) {
						if (!reportedParked) {
							reportedParked = true;
							
							MissionSystem.IncrementProgression("BLOW_PARKED", 1f);
						}
					}
				}
				
				if (damage <= (explosionDamageThreshold * 0.5f)) {
					AddSteam();
				}
				else {
					AddSmoke();
				}
			}

			// This field holds steam or, after AddSmoke, smoke; each frame it is kept 2.5 up and
			// at the front edge.
			if (steam != null) {
				steam.transform.position = cachedTrans.position + cachedTrans.up * 2.5f + cachedTrans.forward * GetHalfLength(true);
			}
		}	
		
		// Pause mutes the tune and unpausing restores full volume. Game over mutes it and stops
		// its particles once, guarded by the volume check.
		if (customAudioPlaying) {
			if (!GameManager.Instance.GameOver) {
				if (GameNav.Instance.IsPaused) {
					if (AS_custom.volume > 0f) {
						AS_custom.volume = 0f;
					}
				}
				else {
					if (type != VehicleType.IceCreamVan) {
						if (!AS_custom.isPlaying) {
							AS_custom.Play();
						}
					}
					else {	
						if (!AS_custom.isPlaying && !customAudioDelaying) {
							customAudioDelaying = true;
							StartCoroutine(WaitToPlayCustom());
						}
					}
					
					AS_custom.volume = 1f;
				}
			}
			else {
				if (AS_custom.volume > 0f) {
					AS_custom.volume = 0f;
					GetComponentInChildren<ParticleSystem>().Stop();
				}
			}
		}
		
		if (!isUnderLaneControl && shadow.active) {
			shadow.active = false;
		}
		
		if (audioSource != null) {
			// alarmStartTime is non-zero only after PlayAlarm. The alarm stops after more than 3
			// seconds or once damage passes half the threshold.
			if (alarmStartTime != 0 && audioSource.isPlaying) {
				if ((Time.timeSinceLevelLoad - alarmStartTime) > 3) {
					audioSource.Stop();
				}
				if (damage > explosionDamageThreshold * 0.5f) {
					audioSource.Stop();
				}
			}
		}
	}
	
	/// <summary>
	/// Empty hook for subclasses, called at the end of every qualifying collision.
	/// </summary>
	protected virtual void Hit(Collision other = null) {

	}
	
	public virtual void EndGameCalled() {

	}
	
	/// <summary>
	/// Makes the type-specific Hit run only once per vehicle.
	/// </summary>
	bool forceBehaviour = false;
	public void ForceBehaviour() {
		if (!forceBehaviour) {
			forceBehaviour = true;
			
			switch(type) {
			case VehicleType.Digger:
				GetComponentInChildren<DiggerController>().Hit();
				break;
			case VehicleType.FireworksTruck:
				GetComponent<FireworksTruckController>().Hit();
				break;
			case VehicleType.JetCar:
				// The collider is resized before the controller's Hit runs; the cement mixer below
				// keeps its collider depth.
				GetComponent<BoxCollider>().size = new Vector3(1.5f, 3.0f, 17.5f);

				GetComponent<JetcarController>().Hit();
				break;
			case VehicleType.IceCreamVan:
				GetComponent<IceCreamController>().Hit();
				break;
			case VehicleType.CementMixer:
				BoxCollider boxCollider = GetComponent<BoxCollider>();
				boxCollider.size = new Vector3(6.5f, 6.7f, boxCollider.size.z);
				boxCollider.center = new Vector3(0f, 3.15f, 0f);
				
				GetComponent<CementMixerController>().Hit();
				break;
			default:
				break;
			}
		}
		
		
		
	}
	
	#region Collision
	
	/// <summary>
	/// Counts as a crash when the other vehicle is in a different lane or the game is already over;
	/// the other Vehicle-tagged object must have a VehicleController.
	/// </summary>
	public void OnCollisionEnter(Collision other) {
		if (other.gameObject.tag == "Vehicle") {
			if (other.gameObject.GetComponent<VehicleController>().laneIndex != laneIndex || GameManager.Instance.GameOver) {
				
				// During an unfinished traffic jam this returns entirely, so the damage code below
				// is skipped too.
				if (GameManager.Instance.TrafficJam && !GameManager.Instance.JamFinished) {
					return;
				}
				
				foreach (ContactPoint p in other.contacts) {
					SpecialEffectsManager.Instance.AddSpark(gameObject, p.point);
				}
				
				// Cash and forced behaviour happen only on the first crash; the tank retarget,
				// transporter hit, upward force and sounds below repeat on each one.
				if (!crashed) {
					crashed = true;
			
					GameManager.Instance.IncrementCashEarned(PlayValue);
					
					ForceBehaviour();
				}
				
				if (type == VehicleType.Tank) {
					
					TankVengence tankVenge = GetComponent<TankVengence>();
					
					if (tankVenge) {
						tankVenge.SetTarget(other.gameObject.transform);
					}
				}
				else if (type == VehicleType.Transporter) {
					GetComponent<TransporterController>().Hit();
				}
				
				// CarCrash is reported only the first time the vehicle leaves lane control.
				if (isUnderLaneControl) {
					MissionController.Instance.CarCrash(type);
				}
				
				isUnderLaneControl = false;
				
				if (!collisionLocationUpdated) {
					collisionLocationUpdated = true;
					
					CameraManager.Instance.CollisionObjects.Add(gameObject);
				}
				
				if (other.gameObject.tag == "Vehicle") {
					
					if (other.contacts.Length >= 1) {
						
						if (cachedRigid != null) {
							
							// 0.1 × √mass × a random value between half and all of the impact
							// speed. Example: mass 1600 at 20 gives 0.1 × 40 × 10..20 = 40..80,
							// applied at the first contact.
							float forceUp = 0.1f * Mathf.Sqrt(cachedRigid.mass) * Random.Range(0.5f * other.relativeVelocity.magnitude, other.relativeVelocity.magnitude);
					
							cachedRigid.AddForceAtPosition(Vector3.up * forceUp, other.contacts[0].point);
						}
					}
				}
				
				// The first qualifying crash while the game is running logs an analytics event and
				// ends the game.
				if (!GameManager.Instance.GameOver) {
					
					string vehType = type.ToString();
					if (vehType == null) {
						vehType = string.Empty;
					}		
					NPFlurryController.ReportPieChartEvent("Gameplay Gameover", "Crashed", vehType);
					
					if (GameManager.Instance != null) {
						GameManager.Instance.GameOver = true;
					}
					
				}
				
				GameManager.Instance.PlayCrash(other.relativeVelocity.magnitude);
				
				// PlayAlarm starts the alarm only once per vehicle, since alarmStartTime is never
				// reset.
				if (isAlarmOn) {
					FlashIndicators();
					PlayAlarm();
				}				
				
				Hit(other);
			}
		}
		
		// Any collision except with Ground-tagged objects causes damage: the mean of impact speed
		// and own speed, divided by 10 unless tapsplosion is active. Example: 30 and 10 give 20,
		// then 2.
		float dmgVal = 0;
		
		if (other.gameObject.tag != "Ground") {
			
			dmgVal = (other.relativeVelocity.magnitude + cachedRigid.velocity.magnitude) / 2.0f;
			if (PowerupManager.Instance.tapsplosionInEffect == 0) {
				dmgVal /= 10f;
			}
		}
		
		// Includes the collision that just set GameOver. Reaching the threshold explodes only a
		// crashed, unexploded vehicle and awards nothing. Below it, a traffic jam halves the award
		// but not the stored damage.
		if (GameManager.Instance.GameOver) {
			damage += dmgVal;
			
			if (damage >= explosionDamageThreshold) {
				if (!hasExploded) {
					if (crashed) {
						MakeItExplode(false, percentageToExplode);
					}
				}
			}
			else {
				if (GameManager.Instance.TrafficJam) {
					dmgVal /= 2f;
				}
				
				GameManager.Instance.AwardDamage(dmgVal * damageScoreMultiplier);
			}
		}
	}
	
	#endregion
	
	#region EXPLOSION
	public enum ExplosionType {
		Small,
		Large
	}
	
	/// <summary>
	/// Runs once per vehicle. ignoreTime makes the delay zero. Example: force 3000 and radius 20
	/// with multiplier 0.5 give 1500 and 10.
	/// </summary>
	public void MakeItExplode(bool ignoreTime, int explosionPercent, float forceMultiplier = 1) {
	
		if (!hasExploded) {
			hasExploded = true;
			
			RandomExplosion explosion = gameObject.AddComponent<RandomExplosion>();
			
			if (explosion != null) {
				switch(explosionType) {
				case VehicleController.ExplosionType.Small:
					explosion.Detonate( RandomExplosion.ExplosionType.Small, cachedTrans.position, ignoreTime ? 0f : minimumTimeToExplode, ignoreTime ? 0f : maximumTimeToExplode, explosionPercent, Mathf.FloorToInt(force * forceMultiplier), Mathf.FloorToInt(radius * forceMultiplier), true, false);
					break;
				case VehicleController.ExplosionType.Large:
					explosion.Detonate( RandomExplosion.ExplosionType.Large, cachedTrans.position, ignoreTime ? 0f : minimumTimeToExplode, ignoreTime ? 0f : maximumTimeToExplode, explosionPercent, Mathf.FloorToInt(force * forceMultiplier), Mathf.FloorToInt(radius * forceMultiplier), true, false);
					break;
				}
			}
		}
	}
	#endregion
	
	#region CRUSH
	public void CrushVehicle() {
		if (canBeCrushed) {
			// Immediate, 100 percent, multiplier 0, so force and radius are both 0.
			MakeItExplode(true, 100, 0);
		}
	}
	#endregion
	
	#region update position
	/// <summary>
	/// Keeps the previous value before advancing; speed 10 at deltaTime 0.02 adds 0.2.
	/// </summary>
	public void UpdatePosition() {
		lastPosition = position;
		
		position += currentSpeed * Time.deltaTime;
	}
	#endregion
	
	#region REPORTING
	
	private void AddFlames() {
		if (!isOnFire) {
			isOnFire = true;
			
			SpecialEffectsManager.Instance.AddFlames(gameObject);
		}
	}
	
	GameObject steam;
	private void AddSteam() {
		if (!isSteaming) {
			isSteaming = true;

			steam = SpecialEffectsManager.Instance.CreateSteam(gameObject);
		}
	}
	
	/// <summary>
	/// Destroys the steam object and reuses the same field for smoke, which Update then
	/// repositions.
	/// </summary>
	private void AddSmoke() {
		if (!isSmoking) {
			isSmoking = true;
			Destroy(steam);
			steam = SpecialEffectsManager.Instance.CreateVehicleSmoke(gameObject);	
		}
	}
	
	private void FlashIndicators() {
		if (indicatorFlasher == null) {
			return;
		}
		
		indicatorFlasher.FlashIndicators();
	}
	

	/// <summary>
	/// Zero means the alarm has not been played.
	/// </summary>
	private double alarmStartTime = 0;
	
	private void PlayAlarm() {
		if (audioSource != null) {
			if (alarmStartTime == 0) {
				audioSource.Play();
				
				alarmStartTime = Time.timeSinceLevelLoad;
			}
		}
	}
	
	public bool AlarmOn {
		get { return isAlarmOn; }	
		set { isAlarmOn = value; }
	}
	
	#endregion
	
	/// <summary>
	/// Distance from the pivot to the front or rear edge, including the stop gap and scaled by
	/// localScale.z. Example: extents.z 2, centre z 0.5 and front gap 1 give 3.5 for the front; 1.5
	/// for the rear with no gap.
	/// </summary>
	public float GetHalfLength(bool frontHalf) {
		BoxCollider boxCollider = GetComponent<BoxCollider>();
		
		float halfLength = boxCollider.extents.z;
		
		if (frontHalf) {
			halfLength += stopGapFront;
			halfLength += boxCollider.center.z;
		}
		else {
			halfLength -= boxCollider.center.z;
			halfLength += stopGapBehind;
		}
		
		halfLength *= transform.localScale.z;
		
		return halfLength;
	}
	
	public void DestroyVehicle(bool noForce = false) {
		// Pinning damage at the threshold passes Update's flame and smoke cut-offs and stops the
		// alarm.
		damage = explosionDamageThreshold;
		
		if (type == VehicleType.FuelTanker) {
			MissionController.Instance.Exploded_FuelTanker();	
		}
		
		if (GetComponent<Renderer>()) {
			GetComponent<Renderer>().material = materialDestroyed;
			
			if (type == VehicleType.Digger) {
				GetComponentInChildren<DiggerController>().DestroyScoop(materialDestroyed);
			}
		}
		
		if (indicatorFlasher != null) {
			indicatorFlasher.ShowLights(indicatorFlasher.indicatorLights, false);
		}
		
		// Emergency vehicles must carry an EmergencyLightFlasher.
		if(IsEmergencyVehicle) {
			EmergencyLightFlasher flasher = GetComponent<EmergencyLightFlasher>();
			flasher.StopLights();
			Destroy(flasher);
		}
		
		// Debris is parented to the vehicle. Each wheel is hidden on a roll above 75 on 0 to 100
		// (24 of 101 values); otherwise it gets the destroyed material.
		if (!noForce) {
			GameObject go = (GameObject)Instantiate(SpecialEffectsManager.Instance.damageItems, transform.position, Quaternion.identity);
			
			go.transform.parent = transform;
			
			foreach (GameObject w in wheels) {
				int random = Random.Range(0, 101);
				
				if (random > 75) {
					w.active = false;
				}
				else {
					w.GetComponent<Renderer>().material = materialWheelDestroyed;
				}
			}
		}
	}
	
	/// <summary>
	/// Clears the delay flag only after the two-second wait, so Update cannot queue another replay
	/// meanwhile.
	/// </summary>
	IEnumerator WaitToPlayCustom() {
		yield return new WaitForSeconds(2);
		
		customAudioDelaying = false;
		
		AS_custom.Play();
	}
}
