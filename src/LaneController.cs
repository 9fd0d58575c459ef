using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using System.Collections.Generic;
using DallaVo;

/// <summary>
/// One lane of traffic. Vehicles are kept in spawn order, so index 0 is furthest along and each
/// vehicle's leader is the one before it in the list.
/// </summary>
public class LaneController : MonoBehaviour {
	
	private const float MIN_VEHICLE_GAP		=	6f;
	private const float VEHICLE_ACCEL		=	500f;

	private const float MINIMUM_PARKING_SEPARATION = 0f;
	private const float MINIMUM_TRAFFIC_LIGHT_SEPARATION = 7.5f;

	/// <summary>
	/// A stop point this large sits beyond any lane length, so a lane left at this value never
	/// brings vehicles to a stop.
	/// </summary>
	public const float DEFAULT_STOP_POINT	=	99999f;
	private const float EMERGENCY_STOP_POINT_BUFFER =	10f;

	public float truckSpawnTime				=	1f;
	public float topSpeed					=	30f;
	public float minimumSpawnTime			=	2f;
	public float maximumSpawnTime			=	5f;
	public int maxVehicles					=	10;
	private float minEmergencyTime			=	10f;

    private ArrayList allowedVehicles;
    private ArrayList allowedVehiclesNoEmergency;

	public VehicleController[] excludedVehicles;
	
	public bool playerControlled;
	public float laneStopPoint;
	private bool spawnTrucks				=	false;
	private float emergencyStopPoint;
	
	public float brakeReactionTime			=	1.5f;

	public float nextSpawnTime;
	public Vector3 spawnPoint;
	public Vector3 direction;
	public float laneLength;
    public ArrayList vehicles;
	public int laneIndex;

	private float lastEmergencyTime			=	0f;

	private int activeEmergencyVehicles		=	0;
	
	private int longVehicleCount			=	0;

	private bool waitForTutorial			=	false;
	
	
	// Use this for initialization
	void Start () {
        var downRight = new Vector3(-0.5f, -2f, 0f);
        spawnPoint = transform.TransformPoint(downRight);
		laneLength = transform.localScale.x;
        direction = transform.TransformDirection(Vector3.right);
		
		// Computed once at start, so changing laneStopPoint or stoppingDistance afterwards does
		// not move it.
		emergencyStopPoint = laneStopPoint - GameManager.Instance.stoppingDistance - EMERGENCY_STOP_POINT_BUFFER;

		// hide the lane objects, we don't want to see in-game
		GetComponent<Renderer>().enabled = false;

		// Must run before any spawn, because GetVehicle reads both lists that this builds.
		BuildAllowedVehiclesList();
		
		vehicles = new ArrayList();
		// The first spawn comes within half the minimum spawn time, e.g. 0 to 1 second with the
		// default of 2.
		nextSpawnTime = UnityEngine.Random.Range(0f, minimumSpawnTime * 0.5f);
	
		StartCoroutine( SpawnTrucks() );
	}
	
	void Update() {
		// skip updating if in popup
		if(PopupManager.Instance.CurrentPopup)
			return;

		// manage the braking-speed
		if(GameManager.Instance.GameOver) {
			// After game over, vehicles keep their speed for brakeReactionTime seconds and then
			// lose 50 units of top speed per second. From 30 they reach zero about 0.6 seconds
			// after the delay ends.
			brakeReactionTime -= Time.deltaTime;
			if(brakeReactionTime < 0) {
				topSpeed -= Time.deltaTime * 50;
				if(topSpeed < 0)
					topSpeed = 0;
			}
		}
		
		// vehicle spawner
		nextSpawnTime -= Time.deltaTime;
		if (nextSpawnTime < 0) {
			SpawnVehicle();
			float extraTime = 0f;
			
			if(playerControlled == false) {
				// AI lanes get up to 0.5 s of extra gap at level start, fading to nothing by 15 s.
				// From 60 s the gap shrinks, reaching -0.5 s at 120 s. For example, at 90 s the
				// factor is 0.5, so the extra time is -0.25.
				extraTime = Mathf.Clamp01((15f - Time.timeSinceLevelLoad) / 15f) * 0.5f;
				if(Time.timeSinceLevelLoad > 60f) {
					// increase speed
					float factor = 1f - Mathf.Clamp01((60f - (Time.timeSinceLevelLoad - 60f)) / 60f * 1f);
					extraTime -= 0.5f * factor;
				}
			}
			else {
				// Player lanes get only a 0.2 s start-up bonus, fading out by 15 s, and never
				// speed up later.
				extraTime = Mathf.Clamp01((15f - Time.timeSinceLevelLoad) / 15f) * 0.20f;
			}
			
			nextSpawnTime = UnityEngine.Random.Range(minimumSpawnTime + extraTime, maximumSpawnTime + extraTime);
		}
		
		// update all vehicles in this lane
        if (vehicles == null || vehicles.Count <= 0)
            return;
		
		VehicleController inFront = null;
		float lastPosition = 0f;
		
		// count backwards, allows us to remove vehicles if necessary
		for(int i = vehicles.Count - 1; i >= 0; i--) {
            var v = (VehicleController)vehicles[i];

			// get a handle on the vehicle in front
			if(i > 0)
				inFront = (VehicleController)vehicles[i-1];
			else 
				inFront = null;

			if(v.isUnderLaneControl && !GameManager.Instance.GameOver) {

				// update this vehicle's position in relation to the lane
                lastPosition = v.lastPosition;

				if(v.position > laneLength && !GameManager.Instance.GameOver) {
					// it's finished, so remove it
					vehicles.RemoveAt(i);
					GameObject.Destroy(v.gameObject);
				}
				else {
					// A vehicle counts as survived once past about 71% of the lane (1/1.4). The
					// flag makes sure it is scored only once.
					if(v.position > (laneLength/1.4f) && !v.survived) {
						// hasn't been counted as survived, but should be...
						v.survived = true;
						VehicleSurvived(ref v);
					
					}
					
					// check if this vehicle should be stopping because of something in its lane
					bool stopping = GameManager.Instance.ShouldStop( this);
					
					if(v.isStopping && GameManager.Instance.GameOver)
						stopping = true;
					
					// need to make sure it's not waiting for a fuel tanker, or a traffic cop with his hands in the air...
					if(!v.stoppedForLight) // we make sure cars stop for traffic lights, but we don't stop them unless they're already stopping
						v.isStopping = false;

					// stop or release the car based on what we're feeding back about the lane
					if(stopping) {
                        // we need to create a new point here based on the stopping vehicles total length
						float stoppingPoint = laneStopPoint - GameManager.Instance.stoppingDistance - v.GetHalfLength( true);
						
						// only start stopping from this vehicle if it isn't stopped on the next iteration
						// this is to stop vehicles slamming on brakes unnaturally when they theoretically started stopping an update before the trafficlight changed, or something along those lines...
						if(v.position < stoppingPoint && v.position + (v.currentSpeed * Time.deltaTime) >= stoppingPoint) {
							v.isStopping = true;

							if(!v.stoppedForLight) {
								v.stoppedForLight = true;
								GameManager.Instance.PlaySkid();
							}
						}

					}
					else if(v.stoppedForLight) {
						v.isStopping = false;
						v.stoppedForLight = false;
						
						if(v.currentSpeed == 0) {
							GameManager.Instance.PlayAccelerate(v.accelerationType);
						}
					}
					

					// see if this vehicle needs letting through first
					if(inFront != null && inFront.currentSpeed <= v.currentSpeed * 0.5f) {
						float vehicleSep = Mathf.Abs(v.position - inFront.position);
						// The gap is measured between centres, so both half lengths are added to
						// the 6-unit buffer. Diggers need 20% more room.
						float minSep = MIN_VEHICLE_GAP + (inFront.GetHalfLength(false) + v.GetHalfLength(true));
						if(v.type == VehicleType.Digger) {
							minSep *= 1.2f;
						}
							
						
						if(vehicleSep < minSep)
							v.isStopping = true;
						
						// Deep inside the gap (more than 3 units short), the follower is braked
						// this frame as well. This comes on top of the normal braking below, so it
						// slows at roughly double the rate.
						if(vehicleSep < minSep - 3) {
							// picked up this fancy technique from Extreme G3; slowing down the faster moving vehicle when it gets stuck behind the slower vehicle :P
							v.currentSpeed -= (VEHICLE_ACCEL * Time.deltaTime);
							if(v.currentSpeed < 0)
								v.currentSpeed = 0;
						}
					}
					
					
					// Acceleration and braking both use 500 units per second squared and are
					// clamped, to topSpeed and to 0 respectively.
					if(!v.isStopping && v.currentSpeed != topSpeed) {
						v.currentSpeed += VEHICLE_ACCEL * Time.deltaTime;
						if(v.currentSpeed > topSpeed)
							v.currentSpeed = topSpeed;
					}
					
					if(v.isStopping && v.currentSpeed != 0) {
						v.currentSpeed -= VEHICLE_ACCEL * Time.deltaTime;
						if(v.currentSpeed < 0)
							v.currentSpeed = 0;
					}
				
					if(v.currentSpeed < topSpeed)
						v.waited += Time.deltaTime;
					
		
					// finally, move on!
					v.UpdatePosition();
					// Position is a scalar distance along the lane from the spawn point. The world
					// position is rebuilt from it every frame, plus the vehicle's own offset.
					v.transform.position = spawnPoint + (direction * v.position) + v.WorldOffset;
					
					v.transform.forward = direction;
					v.GetComponent<Rigidbody>().velocity = direction * v.currentSpeed;
				}
			}
		}
	}
	
	// The long vehicles, of which a lane holds at most two at once.
	private static bool IsLongVehicle(VehicleController vehicle) {
		return vehicle.type == VehicleType.Truck || vehicle.type == VehicleType.Coach || vehicle.type == VehicleType.Bus || vehicle.type == VehicleType.Transporter || vehicle.type == VehicleType.FuelTanker || vehicle.type == VehicleType.BigRig;
	}
	
	/// <summary>
	/// Only player lanes award points, cash and mission progress. AI lanes just release a long
	/// vehicle's slot.
	/// </summary>
	private void VehicleSurvived(ref VehicleController vehicle) {
		// let the game manager know our vehicle has just survived...
		
		if(IsLongVehicle(vehicle)) {
			// This releases the long-vehicle slot taken in GetVehicle, in every lane.
			longVehicleCount--;
		}

		if(playerControlled) {
            MissionController.Instance.CarPass(vehicle.type);


			if(vehicle.customAudioPlaying) {
				StartCoroutine( WaitToAllowCustomMusic(2) );
			}
			if(vehicle.type == VehicleType.JetCar) {
				JetcarController jetcar = vehicle.GetComponent<JetcarController>();
				if(jetcar.playingLoop) {
					StartCoroutine( WaitToAllowCustomMusic(2) );
				}
			}

			// work out bonus points for bang on time, etc...
			float waitFactor = 1f - (Mathf.Min(GameManager.Instance.maxWaitTime, vehicle.waited) / GameManager.Instance.maxWaitTime);
			float points = (waitFactor * vehicle.maxPoints);
			if(points < vehicle.minPoints)
				points = vehicle.minPoints;
			
			bool heartStopper = false;
			
			if(waitFactor == 1) {
				points *= 2;
				heartStopper = true;
			}
			
			GameManager.Instance.AwardPoints((int)points, laneIndex, heartStopper);
			GameManager.Instance.IncrementCashEarned(vehicle.PlayValue);
			
			// we can indicate certain powers have been used successfully
			if(vehicle.type == VehicleType.Truck) {
				GameManager.Instance.playerTruck = false;
			}
			
			if(vehicle.type == VehicleType.Bus) {
                GameManager.Instance.playerBus = false;
			}
		}
	}

	private IEnumerator WaitToAllowCustomMusic(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		GameManager.Instance.customTune = false;
	}

	private IEnumerator WaitToFinishJam() {
		yield return new WaitForSeconds(1f);
		GameManager.Instance.JamFinished = true;
	}
	
	private bool SpawnVehicle() {
		if(GameManager.Instance.GameOver || vehicles == null || vehicles.Count >= maxVehicles)
			return false;
		
		VehicleController vehicle = GetVehicle();
		
		// there were no vehicles to spawn, no problems
		if(vehicle == null)
			return false;
		
		// break if we can't spawn the proposed vehicle
		if(!CanSpawn(ref vehicle)) {
			// A long vehicle that did not fit gives back the slot GetVehicle took for it.
			if(IsLongVehicle(vehicle))
				longVehicleCount--;
			if(playerControlled) {
				// wait to finish jam
				StartCoroutine( WaitToFinishJam() );

				GameNav.Instance.DismissTip();
                GameManager.Instance.TrafficJam = true;

                GameManager.Instance.GameOver = true;

                GameManager.Instance.PlaySound(SOUND.TRAFFIC_JAM);
				NPFlurryController.ReportPieChartEvent("Gameplay Gameover", "Jammed", "Amount");
            } 

			return false;
		}

		VehicleController newVehicle = (VehicleController)GameObject.Instantiate(vehicle, spawnPoint, Quaternion.LookRotation(direction));
		newVehicle.laneIndex = laneIndex;
		// New vehicles enter at full top speed and are not stopping.
		newVehicle.currentSpeed = topSpeed;
		newVehicle.isStopping = false;
		newVehicle.stoppedForLight = false;
		newVehicle.AlarmOn = false;

		vehicles.Add(newVehicle);

		if(newVehicle.IsEmergencyVehicle)
			lastEmergencyTime = Time.timeSinceLevelLoad;
		
		

		return true;
	}
	
	private IEnumerator SpawnTrucks() {
		yield return new WaitForSeconds(truckSpawnTime);
		spawnTrucks = true;
	}
	
	private VehicleController GetVehicle() {
		// return a random vehicle controller
        ArrayList tmpAllowedVehicles = allowedVehiclesNoEmergency;

		// Emergency vehicles may only be picked once minEmergencyTime seconds have passed since
		// the last one spawned in this lane.
		if(Time.timeSinceLevelLoad - lastEmergencyTime > minEmergencyTime) {
			// allow all vehicles
			tmpAllowedVehicles = allowedVehicles;
		}
		
        if (tmpAllowedVehicles == null || tmpAllowedVehicles.Count == 0)
            return null;

        VehicleController vehicle;
		
		int rndIndex = 0;

		rndIndex = UnityEngine.Random.Range(0, tmpAllowedVehicles.Count);

        vehicle = (VehicleController)tmpAllowedVehicles[rndIndex];
		
		// While trucks are not yet allowed, or once two long vehicles are already counted, a long
		// pick is swapped for entry 0 of the list.
		if(IsLongVehicle(vehicle)) {
			if(!spawnTrucks) {
                // truncate to the first vehicle which should be the cheapest
                vehicle = (VehicleController)(tmpAllowedVehicles[0]);
            }
			else {
				if(longVehicleCount >= 2) {
                    // not allowed to spawn a 'super long' vehicle right now...
                    vehicle = (VehicleController)(tmpAllowedVehicles[0]);
                }
				else {
					longVehicleCount++;
                }
			}
		}

        return vehicle;
	}

    private void BuildAllowedVehiclesList() {
        allowedVehicles = new ArrayList();

        for (int v = 0; v < GameManager.Instance.allowedVehicles.Length; v++)
        {
            if (!IsVehicleExcluded(ref GameManager.Instance.allowedVehicles[v]))
            {
                allowedVehicles.Add(GameManager.Instance.allowedVehicles[v]);
            }
        }

        // A copy, so the emergency vehicles added to allowedVehicles stay out of it.
        allowedVehiclesNoEmergency = new ArrayList(allowedVehicles);

        AddPaidForVehicles();
    }

	private void AddPaidForVehicles() {
		activeEmergencyVehicles = 0;
		
		VehicleController[] paidForVehicles = GameManager.Instance.VehicleControllers;
		
		foreach(VehicleController vc in paidForVehicles) {
			AddVehicle(vc);
		}

		// Each active emergency type shortens the emergency cooldown by one second from 6. For
		// example, two types give a 4 s cooldown.
		minEmergencyTime = 6 - activeEmergencyVehicles;
	}
	
	private void AddVehicle(VehicleController controllerType) {
		bool banned = controllerType != null && controllerType.BannedLevels.Any(l => l == GameManager.Instance.Level);

		if(controllerType != null && !banned && !IsVehicleExcluded(ref controllerType) && SingletonBase<ShopItemHandler>.Instance.IsVehicleSelected(controllerType.type)) {
			// A type is added TotalToAddToGamePool times, which weights how often it is picked at
			// random.
			for(int iter = 0; iter < controllerType.TotalToAddToGamePool; iter++) {
				allowedVehicles.Add(controllerType);
			}
			if(controllerType.IsEmergencyVehicle) {
				// keep track of how many active emergency vehicles there are in the game
				activeEmergencyVehicles++;
			}
			else {
				// only add freebie vehicles to the emergency free list
				for(int iter = 0; iter < controllerType.TotalToAddToGamePool; iter++) {
					allowedVehiclesNoEmergency.Add(controllerType);
				}
			}
		}
	}
	
	private bool IsVehicleExcluded(ref VehicleController vehicle) {
		foreach(VehicleController excludedVehicle in excludedVehicles) {
			if(excludedVehicle.Equals(vehicle))
				return true;
		}
		return false;
	}

	public void GameOverCalled() {
		for( int iter = vehicles.Count - 1; iter >= 0; iter-- ) {
            var v = (VehicleController)vehicles[iter];

			if(v != null) {
                if (v.type == VehicleType.MonsterTruck)
                {
					v.EndGameCalled();
				}
			}
		}
	}

	private bool CanSpawn(ref VehicleController proposedVehicle) {
		// checks the gap between vehicles and makes sure it can spawn

		if(vehicles.Count == 0)
			return true;

		// The new vehicle fits only if the tail of the last vehicle is further along than the new
		// vehicle's half length plus the stopping distance. A ratio of exactly equal does not fit.
		float halfLength = proposedVehicle.GetHalfLength(true) + GameManager.Instance.stoppingDistance;
		
		VehicleController lastInLane = (VehicleController)vehicles[vehicles.Count - 1];
		float gapSize = lastInLane.position - lastInLane.GetHalfLength(false);
		
		if(halfLength < gapSize)
			return true;
		
		return false;
	}



	
}
