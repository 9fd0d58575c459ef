using UnityEngine;
using System.Collections;

/**
 * TouchManager
 * the class that handles all touches.
 * It will handle mouse as well, if useTouchEvents is not set to true
 */
public class TouchManager : MonoBehaviour {
	
	/// <summary>
	/// Creates the container object on first access, so reading Instance never returns null; an
	/// instance already in a scene assigns itself in Awake.
	/// </summary>
	public static TouchManager Instance {
		get {
			if (mInstance == null) {
				lock (_lock) {
					mInstance = new GameObject("TouchManager_ClassContainer")
						.AddComponent<TouchManager>();
				}
			}
			return mInstance;
		}
	}
	private static TouchManager mInstance = null;
	private static System.Object _lock = new System.Object();
	
	/**
	 * In this hashtable will all current touches be stored.
	 */
	private Hashtable currentTouches;
	
	/**
	 * If set to true, it will handle touchevents otherwise mouse events.
	 * It is nice to use mouse events in the editor
	 */
	public bool useTouchEvents = true;
	
	/**
	 * this is the way the components should be connected. Register/unregister
	 * Ideally an interface would be used here
	 */
	private ArrayList touchReceivers;
	
	public Vector3 worldCoordinatesOfTouch;
	public Vector3 screenCoordinatesOfTouch;
	
	private int tempTouchCount;
	
	/// <summary>
	/// Starts true and is cleared by the first touch that a handler accepts. The setter ignores
	/// every value written to it.
	/// </summary>
	private bool virginTouch = true;
	public bool VirginTouch{
		get{ return virginTouch;}
		set { }
	}
	
	/**
	 * Called at Awake
	 */
	void Awake () {
		currentTouches = new Hashtable();
		touchReceivers = new ArrayList();
		
		screenCoordinatesOfTouch = new Vector3(0, 0, 0);
		mInstance = this;
		// A device always takes touches; in the editor the inspector's choice stands.
		if(!Application.isEditor) useTouchEvents = true;
	}
	
	/**
	 * Called at Update.
	 */
	void Update () {
		HandleInput();
	}
	
	/**
	 * This method is called to handle the mouse events. It will convert the mouseevents
	 * into touch events  
	 */
	private bool HandleMouse () {
		bool retVal = false;
		/**
		 * If the current number of touches are 0, we will start up a new touch
		 */
		if(Input.GetMouseButtonDown(0) && currentTouches.Count == 0){
			retVal = true;
			MouseDown(Input.mousePosition);
		}
		/**
		 * Another part of the handling of the mouse events (and convert it to a touch event)
		 */
		else {
			// The mouse always uses key "0", the same key as a touch down from the mouse position,
			// so the lookup finds that touch.
			string touchKey = string.Format("{0}", 0);
			NPTouch npTouch = updateExistingTouchFromMouse(touchKey);
			retVal = HandleTouch(npTouch, touchKey);
		}
		return retVal;
	}

	/**
	 * Will handle the actual touch input. 
	 * Here, the method considers all the current touches
	 */
	private bool HandleTouches () {
		bool retVal = false;

		// Only one bool is kept for all touches, so the last touch that is not stationary decides
		// the return value.
		foreach (Touch touch in Input.touches) {
			/**
			 * TouchPhase.Began is the phase when you startup a new touch
			 */
			if(touch.phase == TouchPhase.Began){
				retVal = true;
				TouchDown(touch);
			}
			/**
			 * Touches that are not stationary are updated and handled
			 */
			else if(touch.phase != TouchPhase.Stationary){
				string touchKey = string.Format ("{0}", touch.fingerId);
				NPTouch npTouch = updateExistingTouchFromTouch(touch, touchKey);
				retVal = HandleTouch(npTouch, touchKey);
			}
		}
		return retVal;
	}
	
	/**
	 * This method is called from this class, when a touch has started
	 * it handles the beginning of the touch
	 */
	private void TouchDown (Touch touch) {	
		
		NPTouch npTouch = new NPTouch(touch);
		HandleTouchDown(npTouch);
	}
	
	/**
	 * this is the method, that called when you "touch" your mouse button
	 */
	private void MouseDown(Vector3 mousePosition){
		NPTouch npTouch = new NPTouch(mousePosition);
		HandleTouchDown(npTouch);
	}
	
	/**
	 * This method will take delegate the touch down to its receiver 
	 */
	private void HandleTouchDown(NPTouch npTouch) {
		setTouchRayCast(npTouch);
		// A touch is stored only when the handler accepts it. A rejected touch never gets a move
		// or up event.
		if(TouchHandler.Instance.touchDown(npTouch)){
			npTouch.parent = TouchHandler.Instance;
			// Hashtable.Add throws on a duplicate key, so a finger id still tracked from an
			// unfinished touch makes this throw.
			currentTouches.Add(string.Format("{0}", npTouch.fingerId), npTouch);
			
			virginTouch = false;	
		}
	}
	
	/**
	 * This method converts the screen position of the touch into world coordinates,
	 * using the camera of the current scene.
	 */
	public void setTouchRayCast(NPTouch npTouch){
		screenCoordinatesOfTouch.x = npTouch.position.x;
		screenCoordinatesOfTouch.y = npTouch.position.y;
			// Scene 0 uses the menu UI camera and every other scene uses the gameplay camera. Both
			// must exist before the first touch.
			Camera cam = ((int)TouchHandler.Instance.currentScene == 0 ? UIController_Menu.Instance.UICamera : DallaVo.SingletonBase<CameraManager>.Instance.Controller.currentCamera);
		
		// Placing z at the near clip plane maps the touch onto the camera's near plane in world
		// space.
		screenCoordinatesOfTouch.z=cam.nearClipPlane;
		
		worldCoordinatesOfTouch = cam.ScreenToWorldPoint(screenCoordinatesOfTouch);
	}
	
	/**
	 * Get the current touch from the hashtable and update it - this is for touch events
	 */
	private NPTouch updateExistingTouchFromTouch(Touch touch, string key){
		NPTouch retVal = (NPTouch) currentTouches[key];
		// Returns null for a finger that was never accepted, and HandleTouch ignores it.
		if(retVal == null){
			return null;
		} else {
			retVal.UpdateTouch(touch);
			return retVal;
		}
	}
	
	/**
	 * Get the current touch from the hashtable and update it -this is for mouse events
	 */
	private NPTouch updateExistingTouchFromMouse(string key){
		// Button-up is read before the update so that the stored touch can end on the frame of the
		// release.
		bool isDone = Input.GetMouseButtonUp(0);
		NPTouch retVal = (NPTouch) currentTouches[key];
		if(retVal == null){
			return null;
		} else {
			retVal.UpdateMouse(Input.mousePosition, isDone);
			return retVal;
		}
	}
	
	/**
	 * Method to handle the input - either mouse or touch events
	 */
	private void HandleInput(){
		bool hasHandledTouches = false;
		if(useTouchEvents){
			hasHandledTouches = HandleTouches();
		} else {
			hasHandledTouches = HandleMouse();
		}
		
		// Receivers are told every frame, even when no touch changed.
		foreach(NPTouchComponent nptc in touchReceivers){
			nptc.	touchesUpdated();
		}
	}
	
	/**
	 * Generic method for handling a single touch - either mouse or touch events
	 */
	private bool HandleTouch(NPTouch npTouch, string key){
		bool retVal = false;
		if (npTouch != null) {
			setTouchRayCast(npTouch);

			switch(npTouch.phase){
			case TouchPhase.Moved:
				retVal = true;
				touchMove(npTouch);
				break;
			case TouchPhase.Ended:
			case TouchPhase.Canceled:
				retVal = true;
				touchUp(npTouch);
				// The parent is cleared and the key removed only after touchUp, so the handler
				// still sees its parent during the up event.
				npTouch.parent = null;
				currentTouches.Remove(key);
				break;
			}
		}
		
		return retVal;
	}
	
	/**
	 * MOVE METHODS. These are called whenever a touch has actually moved
	 */
	private void touchMove(NPTouch touch){
		if (touch.parent)
			touch.parent.touchMove(touch);
	}
	
	private void touchUp(NPTouch touch){
		if (touch.parent)
			touch.parent.touchUp(touch);
	}
	
	/**
	 * This method and the next are used to allow other components to register and unregister whenever
	 * a touch has been updated (either moved, begun or ended)
	 */
	public void registerComponentForUpdateCallback(NPTouchComponent comp){
		// Duplicate registrations are ignored, so a component gets only one callback per frame.
		if(touchReceivers.IndexOf(comp) == -1){
			touchReceivers.Add(comp);
		}
	}
	public void unregisterComponentForUpdateCallback(NPTouchComponent comp){
		touchReceivers.Remove(comp);
	}

}
