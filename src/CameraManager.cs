/*
 * Shared camera state behind CameraController: the registered controller, the objects to frame,
 * timed landmark triggers, wide-angle flags, matrix slow motion and camera shake. Gameplay calls
 * the SetOff methods to stamp the current level time once; the controller then polls the matching
 * Is methods, each true for a fixed number of seconds after its stamp.
 * UpdateAverageCollisionLocation moves the controller's collision cube to the weighted centre of
 * the tracked objects, and the controller aims at it. Controller must be assigned, as
 * CameraController.Start does, before any method that reaches through it is called.
 */
using UnityEngine;
using System.Collections.Generic;
using DallaVo;

//InitCamTime is used so we can use the timeSinceStart thing correctly
public sealed class CameraManager : SingletonBase<CameraManager> {

	/// <summary>
	/// Marks a trigger as never set off. Because it is negative, timeSinceLevelLoad minus it is at
	/// least 10, above every window (the longest is 7), so the Is checks stay false without testing
	/// for it.
	/// </summary>
	private const double INIT_CAM_TIME = -10;
	
	public const float matrixCamSpeed = 0.15f;
	/// <summary>
	/// Length of a matrix sequence in scaled seconds: 0.4 / 0.15 is about 2.7 real seconds.
	/// </summary>
	public const float matrixCamTime = 0.4f;
	
	public const float matrixCamRadius = 20.0f;
	public const float matrixCamHeight = 7.0f;
	public const float matrixCamAngleSpeed = 500f;

	private CameraController controller;
	private List<GameObject> collisionObjects;
	/// <summary>
	/// Area of the xz bounding box of the tracked objects, compared with the wide-angle thresholds.
	/// </summary>
	private float interestVolume;
	/// <summary>
	/// Only ever set to true here, so wide mode lasts until Reset, while useReallyWide is
	/// recomputed on each update.
	/// </summary>
	private bool useWide;
	private bool useReallyWide = false;

	private double useScaffoldingStart = INIT_CAM_TIME;

    /// <summary>
    /// Counts PetrolSetOff calls, because the petrol camera starts only on the second one.
    /// </summary>
    private int pumpsSetOff = 0;
	private double usePetrolStationStart = INIT_CAM_TIME;

	private double useBigBenStart = INIT_CAM_TIME;

	private double useTOLStart = INIT_CAM_TIME;

    private double usePalaceStart = INIT_CAM_TIME;

    private double useNelsonsStart = INIT_CAM_TIME;

    private double useBatterseaStart = INIT_CAM_TIME;

    private double useLondonEyeStart = INIT_CAM_TIME;

    private double usePicadillyStart = INIT_CAM_TIME;

    private double useUndergroundStart = INIT_CAM_TIME;

    private double useStatueLibertyStart = INIT_CAM_TIME;

    private double useTimeSquareStart = INIT_CAM_TIME;

    private double useFederalHallStart = INIT_CAM_TIME;

    private double useEmpireStateStart = INIT_CAM_TIME;

    private bool matrixModeOn = false;
    /// <summary>
    /// Allows a single matrix sequence per Reset, since MatrixModeOn refuses while this is true.
    /// </summary>
    private bool matrixModeDone = false;
	private GameObject matrixObject = null;
	private float matrixModeTime = 0.0f;

	/// <summary>
	/// Recomputed by each UpdateAverageCollisionLocation; while true, the scaffolding, palace and
	/// London Eye cameras are suppressed so the action stays in view.
	/// </summary>
	public bool somethingToSee = false;

	/// <summary>
	/// Index of the enabled camera in cameraList, also used to read staticCameras.
	/// </summary>
	public int currentCameraId = 0;
	
	CameraShake shake;

	private CameraManager() {
		collisionObjects = new List<GameObject>();
	}
	
	public CameraController Controller {
		get {
			return controller;
		}
		set {
			controller = value;
		}
	}
	
	/// <summary>
	/// Returns the live list, so callers add and remove tracked objects directly; it is never null,
	/// because the constructor creates it.
	/// </summary>
	public List<GameObject> CollisionObjects {
		get {
			return collisionObjects;
		}
	}

    public void AnimateMenu() {
        // Needs the current camera to have a parent carrying an Animation component.
        controller.currentCamera.transform.parent.GetComponent<Animation>().Play();
    }

	/// <summary>
	/// Does not end a running matrix sequence or restore timeScale; it only re-arms matrix mode and
	/// the triggers.
	/// </summary>
	public void Reset() {
		useWide = false;
		useReallyWide = false;
		useScaffoldingStart = usePetrolStationStart = useBatterseaStart = useBigBenStart = useTOLStart = usePalaceStart = useNelsonsStart = useLondonEyeStart = usePicadillyStart = useUndergroundStart = useStatueLibertyStart = useTimeSquareStart = useFederalHallStart = useEmpireStateStart = INIT_CAM_TIME;
		somethingToSee = false;
        pumpsSetOff = 0;

        matrixModeDone = false;
	}

	/// <summary>
	/// Returns false without changes when the requested camera is already enabled; otherwise
	/// exactly that camera is left enabled, and true is returned.
	/// </summary>
	public bool SetActiveCamera(int index) {
		
		//don't bother setting it if it's already set
		if (controller.cameraList[index].enabled) {
			return false;
		}
		
		for (int k = 0; k < controller.cameraList.Count; k++) {
			if (k != index) {
				if (controller.cameraList[k] != null) {
					if (controller.cameraList[k].enabled) {
						// A camera being turned off gets its scene renderers back, which the next
						// branch hid while it was active.
						controller.cameraList[k].enabled = false;
                        //re-enable scene-related things
                        CameraSceneEnabler enabler = controller.cameraList[k].GetComponent<CameraSceneEnabler>();
                        if (enabler != null) {
                            enabler.SetEnable(true);
                        }
					}
				}
			}
			else {
				controller.cameraList[k].enabled = true;
				controller.currentCamera = controller.cameraList[k];
				currentCameraId = index;
                //disable scene-related things
                CameraSceneEnabler enabler = controller.cameraList[k].GetComponent<CameraSceneEnabler>();
                if (enabler != null) {
                    enabler.SetEnable(false);
                }

				// Cached so that Shake and RapidReturn act on the camera now in use.
				shake = controller.currentCamera.GetComponent<CameraShake>();
			}
		}
		
		return true;
	}

    /// <summary>
    /// Moves the collision cube to the weighted centre of the tracked objects. Weights: base 0.25;
    /// damaged cars +0.75 (1.0 in total); set to explode +100; on fire +5; tank targeting +200. A
    /// tank's target also adds its position at weight 150, which is counted in totalWeight (not in
    /// the tank's own weight) so the division stays balanced.
    /// </summary>
    public void UpdateAverageCollisionLocation() {
        Vector3 averageLocation = Vector3.zero;
        // The box starts at the origin, so it always contains it: objects spread over x 10 to 30
        // give a width of 30, not 20.
        Vector3 minXY = Vector3.zero;
        Vector3 maxXY = Vector3.zero;
        maxXY.y = 1;

        somethingToSee = false;

        //just sanity checking - if the car is hidden in its cave or spinning, doesn't hurt to ensure the currentObject is null anyways
        if (collisionObjects.Count > 0) {   //will kill box in a second if this fails
            float totalWeight = 0.0f;
            for (int k = 0; k < collisionObjects.Count; k ++) {
                if (collisionObjects[k] == null) {
                    // Removes one stale entry and leaves the cube where it was for this call;
                    // later calls clear any others one at a time.
                    collisionObjects.RemoveAt(k);
                    return;
                }
                Vector3 position = collisionObjects[k].transform.position;

                float weight = 0.25f;

                VehicleController vehicle = collisionObjects[k].GetComponent<VehicleController>();

                if (vehicle) {
                    //all damaged cars have a higher weighting so that they are likely to be visible
                    if (vehicle.damage > 0) {
                        weight += 0.75f;
                    }

                    RandomExplosion explosion = vehicle.gameObject.GetComponent<RandomExplosion>();
                    if (explosion != null && explosion.SetToExplode()) {
                        weight += 100.0f;   //ensure we get the static cameras that focus on it

                        somethingToSee = true;
                    }
                    if (vehicle.isOnFire) {
                        weight += 5.0f;
                    }

                    TankVengence tank = vehicle.gameObject.GetComponent<TankVengence>();
                    if (tank != null && tank.IsTargetting()) {
                        weight += 200.0f;
                        if (tank.target) {
                            averageLocation += tank.target.position * 150.0f;  //we do really wanna see him put the tank to use
                            totalWeight += 150.0f;
                        }

                        somethingToSee = true;
                    }
                }

                averageLocation += position * weight;
                
                if (position.x < minXY.x) {
                    minXY.x = position.x;
                }
                if (position.z < minXY.z) {
                    minXY.z = position.z;
                }
                if (position.x > maxXY.x) {
                    maxXY.x = position.x;
                }
                if (position.z > maxXY.z) {
                    maxXY.z = position.z;
                }

                totalWeight += weight;
            }
            
            // Each object adds at least 0.25, so totalWeight is positive here. An idle car at x 0
            // (weight 0.25) and a damaged one at x 10 (weight 1) give x = 10 / 1.25 = 8.
            averageLocation /= totalWeight;
            
            interestVolume = (maxXY.x - minXY.x) * (maxXY.z - minXY.z);
            
            // Really wide needs more than 11000 square units; the wide threshold below is 5000.
            useReallyWide = interestVolume > (100f*110f);
            
            //common cam is too tight, just use wide
            //"B" camera comes into effect
            if (interestVolume > (100f*50f)) {	
                useWide = true;
            }
        }
        else {  //if it's 0, we're at the main menu... don't want the camera going to max xz
            // With nothing tracked, the cube is parked at a fixed point instead of at the weighted
            // average.
            averageLocation = new Vector3(0,0,-50);
            interestVolume = 0;
        }

        // Keeps the aim point between 1 and 15 units high, whatever the heights of the tracked
        // objects.
        averageLocation.y = Mathf.Clamp(averageLocation.y, 1, 15);

        controller.collisionCube.transform.position = averageLocation;
    }
	
	public bool IsMatrixMode() {
		return matrixModeOn;
	}
	
	public bool IsWideAngle() {
		return useWide;
	}

    public bool IsReallyWide() {
        return useReallyWide;
    }

    /// <summary>
    /// Only the first call per Reset stamps the time, so repeated triggers do not extend the
    /// window.
    /// </summary>
    public void BatterseaSetOff() {
        if (useBatterseaStart == INIT_CAM_TIME) {
            useBatterseaStart = Time.timeSinceLevelLoad;
        }
    }
	
	public void PetrolSetOff() {
		pumpsSetOff++;
		
		//start this trigger on the second one
        if (pumpsSetOff >= 2 && usePetrolStationStart == INIT_CAM_TIME) {
            usePetrolStationStart = Time.timeSinceLevelLoad;
        }
	}
	
	public void ScaffoldingSetOff() {
		if (useScaffoldingStart == INIT_CAM_TIME) {
			useScaffoldingStart = Time.timeSinceLevelLoad;
		}
	}
	
	public void BigBenSetOff() {
        if (useBigBenStart == INIT_CAM_TIME) {
			useBigBenStart = Time.timeSinceLevelLoad;
		}
	}
	
	public void TOLSetOff() {
        if (useTOLStart == INIT_CAM_TIME) {
			useTOLStart = Time.timeSinceLevelLoad;
		}
	}

    public void NelsonsSetOff() {
        if (useNelsonsStart == INIT_CAM_TIME) {
            useNelsonsStart = Time.timeSinceLevelLoad;
        }
    }

    public void PalaceSetOff() {
        if (usePalaceStart == INIT_CAM_TIME) {
            usePalaceStart = Time.timeSinceLevelLoad;
        }
    }

    public void LondonEyeSetOff() {
        if (useLondonEyeStart == INIT_CAM_TIME) {
            useLondonEyeStart = Time.timeSinceLevelLoad;
        }
    }

    public void PicadillySetOff() {
        if (usePicadillyStart == INIT_CAM_TIME) {
            usePicadillyStart = Time.timeSinceLevelLoad;
        }
    }

    public void UndergroundSetOff() {
        if (useUndergroundStart == INIT_CAM_TIME) {
            useUndergroundStart = Time.timeSinceLevelLoad;
        }
    }

    public void StatueOfLibertySetOff() {
        if (useStatueLibertyStart == INIT_CAM_TIME) {
            useStatueLibertyStart = Time.timeSinceLevelLoad;
        }
    }

    public void TimeSquareSetOff() {
        if (useTimeSquareStart == INIT_CAM_TIME) {
            useTimeSquareStart = Time.timeSinceLevelLoad;
        }
    }

    public void FederalHallSetOff() {
        if (useFederalHallStart == INIT_CAM_TIME) {
            useFederalHallStart = Time.timeSinceLevelLoad;
        }
    }

    public void EmpireStateSetOff() {
        if (useEmpireStateStart == INIT_CAM_TIME) {
            useEmpireStateStart = Time.timeSinceLevelLoad;
        }
    }

    public bool IsBattersea() {
        // Example: set off at 30 s, this is true until 37 s of level time.
        return (Time.timeSinceLevelLoad - useBatterseaStart < 7);
    }

	public bool IsScaffolding() {

        // Another event the cube is weighting toward takes priority over this landmark.
        if (somethingToSee) {
            return false;
        }

        return (Time.timeSinceLevelLoad - useScaffoldingStart < 2);
	}
	
	public bool IsPetrolStation() {
        if (usePetrolStationStart == INIT_CAM_TIME) {
            return false;
        }

        return (Time.timeSinceLevelLoad - usePetrolStationStart < 3);
	}
	
	public bool IsBigBen() {
		return (Time.timeSinceLevelLoad - useBigBenStart < 3);
	}
	
	public bool IsTOL() {
        return (Time.timeSinceLevelLoad - useTOLStart < 4.5);
	}

    public bool IsNelsons() {
        return (Time.timeSinceLevelLoad - useNelsonsStart < 2.5);
    }

    public bool IsPalace() {
        if (somethingToSee) {
            return false;
        }

        return (Time.timeSinceLevelLoad - usePalaceStart < 2);
    }

    public bool IsLondonEye() {
        if (somethingToSee) {
            return false;
        }

        return (Time.timeSinceLevelLoad - useLondonEyeStart < 5);
    }

    public bool IsPicadilly() {
        return (Time.timeSinceLevelLoad - usePicadillyStart < 3.5);
    }

    public bool IsUnderground() {
        return (Time.timeSinceLevelLoad - useUndergroundStart < 2.5);
    }

    public bool IsStatueLiberty() {
        return (Time.timeSinceLevelLoad - useStatueLibertyStart < 3);
    }

    public bool IsTimeSquare() {
        return (Time.timeSinceLevelLoad - useTimeSquareStart < 5.5);
    }

    public bool IsFederalHall() {
        return (Time.timeSinceLevelLoad - useFederalHallStart < 3);
    }

    public bool IsEmpireState() {
        return (Time.timeSinceLevelLoad - useEmpireStateStart < 3);
    }

    public void RapidReturn() {

        if (controller.currentCamera == null) {
            return;
        }

        if (shake == null) {
            shake = controller.currentCamera.GetComponent<CameraShake>();
        }

        //returns to its 'home' position
        shake.RapidReturn();
    }

    public void Shake(float magnitude) {

        if (controller.currentCamera == null) {
            return;
        }

        if (shake == null) {
            shake = controller.currentCamera.GetComponent<CameraShake>();
        }

        // A missing CameraShake, or a magnitude of zero or less, does nothing.
        if (shake != null && magnitude > 0)
            shake.Shake(magnitude);
    }
	
	/// <summary>
	/// Runs once per Reset: it slows game time to 0.15 and shortens the physics step to 0.003 s so
	/// the slowed physics keeps fine steps.
	/// </summary>
	public void MatrixModeOn(GameObject trackObject) {
		
		//don't do it twice in a row
		if (matrixModeOn) {
			return;
		}

        if (matrixModeDone) {
            return;
        }
		
		matrixObject = trackObject;
		matrixModeOn = true;
		matrixModeTime = 0.0f;
		Time.timeScale = matrixCamSpeed;
		Time.fixedDeltaTime = 0.003f;
        matrixModeDone = true;
	}
	
	public GameObject MatrixModeObject() {	
		if (!matrixModeOn) {
			return null;
		}
		
		return matrixObject;
	}
	
	/// <summary>
	/// Called every frame by CameraController; it adds scaled time, and once that passes
	/// matrixCamTime it restores normal time, returning true only on that frame.
	/// </summary>
	public bool MatrixModeUpdate() {
		
		if (!matrixModeOn) {
			return false;
		}
		
		matrixModeTime += Time.deltaTime;

		if (matrixModeTime > matrixCamTime) {
			matrixModeOn = false;
			matrixModeTime = 0.0f;
			Time.timeScale = 1.0f;
			Time.fixedDeltaTime = 0.02f;
			return true;
		}
		return false;
	}
}
