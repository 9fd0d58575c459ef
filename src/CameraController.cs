/*
 * Chooses which scene camera is active each frame and turns it toward a hidden collision cube,
 * whose position CameraManager sets from the objects worth watching. Update first lets
 * CameraManager advance matrix slow motion, then calls SelectCamera, which checks in a fixed order
 * for the matrix camera, the timed landmark cameras, the zone camera named by the cube's current
 * zone letter, and finally the default camera. A switch starts the WaitToChange coroutine, which
 * clears ableToChange for a few seconds so later calls leave the camera alone. Non-static cameras
 * then rotate toward the cube, and the matrix camera circles the tracked object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DallaVo;

public class CameraController : MonoBehaviour {
	
	/// <summary>
	/// Each value is an index into both cameraList and staticCameras, so the inspector list and
	/// that array must follow this order; CamEmpireState is index 28, giving 29 entries.
	/// </summary>
	public enum CameraId {
		CamDefault = 0,
		CamA, CamB, CamC, CamD, 
		CamAWide, CamBWide, CamCWide, CamDWide,
        CamReallyWide,
        CamMatrix,
        CamBattersea,
        CamPetrolStation,
        CamScaffolding,
        CamBigBen,
        CamTOL,
        CamNelsons,
        CamPalace,
        CamLondonEye,
        CamPicadilly,
        CamUnderground,
        CamE,
        CamF,
        CamG,
        CamH,
        CamStatueLiberty,
        CamTimeSquare,
        CamFederalHall,
        CamEmpireState,
    };

    //which cameras don't need to direct to car
    public bool[] staticCameras = new bool[] {
        false,  //CamDefault
        false,
        false,
        false,
        false,
        false,    //this and the 4 above are never turned off, there's no reason other than maybe looks
        false,      
        false,
        false,
        //basic cameras end

        true,   //CamReallyWide always looks down

        false,  //matrix follows the object, ignore

        true, //batter
        true, //petrol
        true, //scaffolding
        true, //big ben
        true, //TOL
        true, //nelsons
        true, //palace
        true, //london eye
        true, //picadilly
        true, //underground

        false,  //e
        false,  //f
        false,  //g
        false,  //h

        true,   //TOML
        true,   //TIme Square
        true,   //FH
        true    //ESB
    };

    private const int wideOffset = 4;
	
	/// <summary>
	/// Cleared by WaitToChange while a switch is held; Update and SelectCamera skip reselection
	/// while it is false, unless forced or in matrix mode.
	/// </summary>
	private bool ableToChange = true;
	/// <summary>
	/// Entries may be null and are checked before use, except index 0, which Awake and the
	/// wide-angle field-of-view step read directly.
	/// </summary>
	public List<Camera> cameraList;
	public GameObject collisionCube;
	private CollisionCube collisionCubeScript;
	public Camera currentCamera;
	/// <summary>
	/// Orbit angle of the matrix camera in degrees around the tracked object, converted to radians
	/// before Sin and Cos.
	/// </summary>
	private float matrixAngle;
	private Transform cachedCubeTrans;

    /// <summary>
    /// MatrixModeOn lowers timeScale to 0.15 and the physics step to 0.003; putting both back here
    /// keeps slow motion from carrying into the next scene if this object is destroyed
    /// mid-sequence.
    /// </summary>
    void OnDestroy() {
        Time.timeScale = 1;
        Time.fixedDeltaTime = 0.02f;
    }

    /// <summary>
    /// Only index 0 starts enabled, so exactly one camera renders, and SetActiveCamera's "already
    /// enabled" early return works from the first switch.
    /// </summary>
    void Awake () {
        currentCamera = cameraList[0];

        for (int k = 1; k < cameraList.Count; k ++) {
            if (cameraList[k] != null) {
                cameraList[k].enabled = false;
            }
        }
    }
	
	// Use this for initialization
	void Start () {

		// Registering first matters because CameraManager reads this controller's cameraList and
		// collisionCube in SetActiveCamera and UpdateAverageCollisionLocation.
		CameraManager.Instance.Controller = this;

        cachedCubeTrans = collisionCube.transform;

        //set up the collisionCube
		collisionCube.GetComponent<Renderer>().enabled = false;
        // Its currentlyIn letter, "A" to "H", picks the zone camera in SelectCamera; any other
        // value falls to the default camera.
        collisionCubeScript = collisionCube.GetComponent<CollisionCube>();

        // Sets every landmark trigger time back to the "never triggered" value and clears the wide
        // flags, so a new level starts on the ordinary cameras.
        CameraManager.Instance.Reset();
	}
	
	/// <summary>
	/// force lets Update re-run the selection while the lock from WaitToChange is still held; the
	/// matrix branch runs whether or not the lock is held.
	/// </summary>
	void SelectCamera(bool force) {

        // Camera selection happens only once GameManager reports GameOver; before that the current
        // camera stays as it is.
        if (!GameManager.Instance.GameOver) {
            return;
        }

        int offset = 0;
        float angleNudge = 0;

        if (CameraManager.Instance.IsMatrixMode()) {
            // Kept before the switch because SetActiveCamera replaces currentCamera, and the orbit
            // should start from the yaw of the view that was showing.
            Camera camera = currentCamera;
            // SetActiveCamera returns true only on the frame it actually switches, so matrixAngle
            // is seeded once and then left to the orbit code in Update.
            if (CameraManager.Instance.SetActiveCamera((int) CameraId.CamMatrix)) {
                matrixAngle = camera.transform.eulerAngles.y;
            }
            return;
        }

        //nudge cam up because we see further in wide cams
        if (CameraManager.Instance.IsWideAngle()) {
            // Zone holds get longer in wide mode: 1.5 + 0.66 = 2.16 seconds instead of 1.5.
            angleNudge = 0.66f;
        }

        if (ableToChange || force) {
            // Landmarks are tested in this order and the first active window wins; when a
            // landmark's camera slot is null, that branch is skipped and the next one is tried.
            if (CameraManager.Instance.IsScaffolding() && cameraList[(int) CameraId.CamScaffolding] != null) {
                // The lock restarts on every pass through here, even when SetActiveCamera finds
                // the camera already on and returns false, so the selection is checked again only
                // after each hold ends.
                StartCoroutine(WaitToChange(1));
                CameraManager.Instance.SetActiveCamera((int) CameraId.CamScaffolding);
            }
            else if (CameraManager.Instance.IsPetrolStation() && cameraList[(int) CameraId.CamPetrolStation] != null) {
                StartCoroutine(WaitToChange(1));
                CameraManager.Instance.SetActiveCamera((int) CameraId.CamPetrolStation);
            }
            else if (CameraManager.Instance.IsTOL() && cameraList[(int) CameraId.CamTOL] != null) {
                StartCoroutine(WaitToChange(1));
                CameraManager.Instance.SetActiveCamera((int) CameraId.CamTOL);
            }
            else if (CameraManager.Instance.IsBigBen() && cameraList[(int) CameraId.CamBigBen] != null) {
                StartCoroutine(WaitToChange(2));
                CameraManager.Instance.SetActiveCamera((int) CameraId.CamBigBen);
            }
            else if (CameraManager.Instance.IsNelsons() && cameraList[(int) CameraId.CamNelsons] != null) {
                StartCoroutine(WaitToChange(1));
                CameraManager.Instance.SetActiveCamera((int) CameraId.CamNelsons);
            }
            else if (CameraManager.Instance.IsPalace() && cameraList[(int) CameraId.CamPalace] != null) {
                StartCoroutine(WaitToChange(1));
                CameraManager.Instance.SetActiveCamera((int) CameraId.CamPalace);
            }
            else if (CameraManager.Instance.IsBattersea() && cameraList[(int) CameraId.CamBattersea] != null) {
                StartCoroutine(WaitToChange(2));
                CameraManager.Instance.SetActiveCamera((int) CameraId.CamBattersea);
            }
            else if (CameraManager.Instance.IsUnderground() && cameraList[(int) CameraId.CamUnderground] != null) {
                StartCoroutine(WaitToChange(1));
                CameraManager.Instance.SetActiveCamera((int) CameraId.CamUnderground);
            }
            else if (CameraManager.Instance.IsLondonEye() && cameraList[(int) CameraId.CamLondonEye] != null) {
                StartCoroutine(WaitToChange(2));
                CameraManager.Instance.SetActiveCamera((int) CameraId.CamLondonEye);
            }
            else if (CameraManager.Instance.IsPicadilly() && cameraList[(int) CameraId.CamPicadilly] != null) {
                StartCoroutine(WaitToChange(1));
                CameraManager.Instance.SetActiveCamera((int) CameraId.CamPicadilly);
            }
            else if (CameraManager.Instance.IsStatueLiberty() && cameraList[(int) CameraId.CamStatueLiberty] != null) {
                StartCoroutine(WaitToChange(1));
                CameraManager.Instance.SetActiveCamera((int) CameraId.CamStatueLiberty);
            }
            else if (CameraManager.Instance.IsTimeSquare() && cameraList[(int) CameraId.CamTimeSquare] != null) {
                StartCoroutine(WaitToChange(1));
                CameraManager.Instance.SetActiveCamera((int) CameraId.CamTimeSquare);
            }
            else if (CameraManager.Instance.IsFederalHall() && cameraList[(int) CameraId.CamFederalHall] != null) {
                // A zero-second wait still holds the lock until the coroutine resumes on a later
                // frame.
                StartCoroutine(WaitToChange(0));
                CameraManager.Instance.SetActiveCamera((int) CameraId.CamFederalHall);
            }
            else if (CameraManager.Instance.IsEmpireState() && cameraList[(int) CameraId.CamEmpireState] != null) {
                StartCoroutine(WaitToChange(1));
                CameraManager.Instance.SetActiveCamera((int) CameraId.CamEmpireState);
            }

            else if (collisionCubeScript.currentlyIn == "A") {
                // Zone cameras are aimed at once with SnapCamera; landmark branches skip it
                // because their staticCameras entries are true, so SnapCamera would do nothing for
                // them.
                StartCoroutine(WaitToChange(1.5f + angleNudge));
                CameraManager.Instance.SetActiveCamera((int) CameraId.CamA + offset);
                SnapCamera();
            }
            else if (collisionCubeScript.currentlyIn == "B") {
                StartCoroutine(WaitToChange(1.5f + angleNudge));
                CameraManager.Instance.SetActiveCamera((int) CameraId.CamB + offset);
                SnapCamera();
            }
            else if (collisionCubeScript.currentlyIn == "C") {
                StartCoroutine(WaitToChange(1.5f + angleNudge));
                CameraManager.Instance.SetActiveCamera((int) CameraId.CamC + offset);
                SnapCamera();
            }
            else if (collisionCubeScript.currentlyIn == "D") {
                StartCoroutine(WaitToChange(1.5f + angleNudge));
                CameraManager.Instance.SetActiveCamera((int) CameraId.CamD + offset);
                SnapCamera();
            }

            else if (collisionCubeScript.currentlyIn == "E") {
                StartCoroutine(WaitToChange(1.5f + angleNudge));
                CameraManager.Instance.SetActiveCamera((int) CameraId.CamE);
                SnapCamera();
            }
            else if (collisionCubeScript.currentlyIn == "F") {
                StartCoroutine(WaitToChange(1.5f + angleNudge));
                CameraManager.Instance.SetActiveCamera((int) CameraId.CamF);
                SnapCamera();
            }
            else if (collisionCubeScript.currentlyIn == "G") {
                StartCoroutine(WaitToChange(1.5f + angleNudge));
                CameraManager.Instance.SetActiveCamera((int) CameraId.CamG);
                SnapCamera();
            }
            else if (collisionCubeScript.currentlyIn == "H") {
                StartCoroutine(WaitToChange(1.5f + angleNudge));
                CameraManager.Instance.SetActiveCamera((int) CameraId.CamH);
                SnapCamera();
            }

            else {
                // With no landmark or zone match, the default camera is held for 0.75 seconds.
                StartCoroutine(WaitToChange(0.75f));
                CameraManager.Instance.SetActiveCamera((int) CameraId.CamDefault);
                SnapCamera();
            }
        }
	}
	
	/// <summary>
	/// Each call runs as its own coroutine and sets ableToChange true when its wait ends.
	/// </summary>
	IEnumerator WaitToChange(float time) {
		ableToChange = false;
		yield return new WaitForSeconds(time);
		ableToChange = true;
	}
	
	// Update is called once per frame
	void Update () {
		
		// Only scenes whose name contains "Game" are directed; menus keep whatever camera they
		// have.
		if (!Application.loadedLevelName.Contains("Game")) {
			return;
		}

        if (!GameManager.Instance.GameOver) {
            return;
        }
		
		//matrix mode gets priority
		if (CameraManager.Instance.IsMatrixMode()) {
			if (CameraManager.Instance.MatrixModeUpdate()) {
				// MatrixModeUpdate returns true on the frame slow motion ends, so unlocking here
				// lets the SelectCamera call below move off the matrix camera on that same frame.
				ableToChange = true;
			}
		}
		
		//run 2 frames to make sure the selection is the correct one first frame
		bool forced = false;
		// The Battersea window is 7 seconds; forcing the selection for all of it keeps that camera
		// in place even while the lock is held.
		if (CameraManager.Instance.IsBattersea() && !CameraManager.Instance.IsMatrixMode()) {
			forced = true;
		}
        // In matrix mode, and while the Battersea camera is forced, SelectCamera must run every
        // frame, even while switching is locked.
        if (ableToChange || CameraManager.Instance.IsMatrixMode() || forced) {
            SelectCamera(forced);
        }
		
		if (CameraManager.Instance.IsMatrixMode()) {
			GameObject trackingObject = CameraManager.Instance.MatrixModeObject();
			// matrixCamAngleSpeed is 500 degrees per scaled second; at timeScale 0.15 that is 75
			// degrees per real second, and the 0.4 scaled seconds of matrix mode cover about 200
			// degrees.
			matrixAngle += Time.deltaTime * CameraManager.matrixCamAngleSpeed;
			// The camera sits on a circle of radius 20 at height 7: angle 0 gives offset (0, 7,
			// 20), and angle 90 gives (20, 7, 0).
			Vector3 offsetFromCar = new Vector3(Mathf.Sin(matrixAngle * Mathf.Deg2Rad ) * CameraManager.matrixCamRadius, CameraManager.matrixCamHeight, Mathf.Cos(matrixAngle * Mathf.Deg2Rad) * CameraManager.matrixCamRadius);
			Camera camera = cameraList[(int) CameraId.CamMatrix];
			if (camera != null) {
				camera.transform.position = trackingObject.transform.position + offsetFromCar;
				camera.transform.LookAt(trackingObject.transform.position);
			}
		}
		
		// Cameras marked static keep their fixed framing. The others turn toward the cube by at
		// most 15 degrees per scaled second, and they do not turn when timeScale is 0.
		if (!staticCameras[CameraManager.Instance.currentCameraId] && Time.timeScale > 0) {
			cachedCubeTrans = collisionCube.transform;
            // Skipping equal positions avoids giving LookRotation a zero direction.
            if (cachedCubeTrans.position != currentCamera.transform.position) {
                Quaternion rotation = Quaternion.LookRotation(cachedCubeTrans.position - currentCamera.transform.position);
                currentCamera.transform.rotation = Quaternion.RotateTowards(currentCamera.transform.rotation, rotation, 15 * Time.deltaTime);
            }
		}
		
		//check if we're using wide angle
		if (CameraManager.Instance.IsWideAngle()) {
			// Only camera 0 widens, whichever camera is active. Lerp with Time.deltaTime as the
			// factor eases toward 85: from 60 at a 0.02 s frame it gains 25 × 0.02 = 0.5 degrees.
			cameraList[(int) CameraId.CamDefault].fov = Mathf.Lerp(cameraList[(int) CameraId.CamDefault].fov, 85, Time.deltaTime);
		}
	}
	
	/// <summary>
	/// Points the current camera straight at the cube, so a newly selected zone camera does not
	/// start off target and then turn slowly at 15 degrees per second; it uses the transform cached
	/// in Start.
	/// </summary>
	void SnapCamera() {
		if (!staticCameras[CameraManager.Instance.currentCameraId]) {
            Quaternion rotation = Quaternion.LookRotation(cachedCubeTrans.position - currentCamera.transform.position);
			currentCamera.transform.rotation = rotation;
		}
	}
}
