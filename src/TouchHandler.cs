using UnityEngine;

/// <summary>
/// TouchHandler.
/// </summary>
public class TouchHandler : NPTouchComponent {

	/// <summary>
	/// Scene enum. 
	/// </summary>
	public enum Scene 		{Menu, Game}
	/// <summary>
	/// Gesture enum.
	/// </summary>
	public enum Gesture 	{None, Tap, DoubleTap, SwipeUp, SwipeDown, SwipeLeft, SwipeRight}
	
	//	Singleton ojbect.
	private static volatile TouchHandler _instance;
	/// <summary>
	/// Created in the static constructor so the lock object exists before Instance is first read.
	/// </summary>
	private static object _lock;

	public Scene currentScene;											//	Currenct scene type.
	private Gesture gesture;											//	Current gesture type.
	
	private float maxSwipeTime = 1f;									//	Max time in which a gesture is valid.
	
	private bool UITouch = true;										//	Indicates if screen had been touched.
	[SerializeField] private UIManager uiManager = null;				//	Current UIManager.
	private Ray hitTestRay;												//	Raycast used to hit/detect UIButton objects.
	private NPButton currentButton;										//	Current button objects that has been pressed.

	private Vector3 touchDownPoint;										//	2DTouch vector.
	private bool hitGameButton;											//	Indicates that touch was on Main button.

	/// <summary>
	/// Initializes the <see cref="TouchHandler"/> class.
	/// </summary>
	static TouchHandler()
	{
		_instance = null;
		_lock = new object();
	}
	
	/// <summary>
	/// Creates new instance of the TouchHandler object.
	/// </summary>
	TouchHandler()
	{
	}
	
	/// <summary>
	/// Gets the instance of TouchHandler.
	/// </summary>
	/// <value>The instance.</value>
	public static TouchHandler Instance
	{
		get 
		{
			// First check.
			if(_instance == null)
			{
				//	Lock the thread.
				lock(_lock)
				{	
					// With no instance yet, a new GameObject is created; Awake on the added
					// component also sets _instance.
					GameObject go = new GameObject();
					go.AddComponent<TouchHandler>();
					
					_instance = go.GetComponent<TouchHandler>();
					go.name = _instance.GetType().ToString();
				}
			}
			
			//	Return instance.
			return _instance;
		}
	}
	
	#region Get/Set Accessors
	
	/// <summary>
	/// Gets or sets the type of the current gesture.
	/// </summary>
	/// <value>The current gesture.</value>
	public Gesture CurrentGesture
	{
		get
		{
			return gesture;
		}
		set
		{
			gesture = value;
		}
	}
	
	/// <summary>
	/// Gets a value indicating whether this <see cref="TouchHandler"/> hit game button.
	/// </summary>
	/// <value><c>true</c> if hit game button; otherwise, <c>false</c>.</value>
	public bool HitGameButton
	{
		get
		{
			return hitGameButton;
		}
	}
	
	#endregion
	
	/// <summary>
	/// Handles Initalization.
	/// </summary>
	void MyAwake()
	{
		//	Sets a ray into the scene, not yet longer than 0 in the z axis until touch event happens.
		hitTestRay = new Ray( new Vector3( 0, 0, 0 ), new Vector3( 0, 0, 0 ) );
	}
	
	
	/// <summary>
	/// On Touch Down event. Does and button touch checks.
	/// </summary>
	/// <param name="touch">Touch.</param>
	public override bool touchDown(NPTouch touch)
	{
		//	Depening on current scene, create ray based on the perspective from UIController_Menu or UIController_Game.
		if(currentScene == Scene.Menu)
		{
			// The ray starts at the near clip plane of the UI camera for the current scene.
			hitTestRay.origin = UIController_Menu.Instance.UICamera.ScreenToWorldPoint(
				new Vector3(touch.position.x, touch.position.y, UIController_Menu.Instance.UICamera.nearClipPlane) );
		}
		else
		{
			hitTestRay.origin = UIController_Game.Instance.UICamera.ScreenToWorldPoint(
				new Vector3(touch.position.x, touch.position.y, UIController_Game.Instance.UICamera.nearClipPlane) );
		}

		
		// Cast straight along world forward from the touch point to hit UI colliders.
		hitTestRay.direction = Vector3.forward;
		UITouch = true;
		RaycastHit hit;
		

		if( Physics.Raycast( hitTestRay, out hit ) )
		{			
			//	Check status of current scene and assign appropriately.
			if( currentScene == Scene.Menu )
			{
				//	If one is not already assigned, assign touch event to hit NPButton.
				if ( hit.collider.gameObject.tag == "NPButton" && currentButton == null )
				{	
					// Only one button is tracked at a time; later touches ignore buttons until
					// this one is released or cancelled.
					currentButton = hit.collider.gameObject.GetComponent<NPButton>();
					currentButton.TouchDown();
					// Stored in screen space so touchMove can compare it with touch positions in
					// pixels.
					touchDownPoint = UIController_Menu.Instance.UICamera.WorldToScreenPoint(hit.point);
				}
			}
			else
			{
				//	If the main game button was hit.
				if ( hit.collider.gameObject.tag == "MainButton" )
				{	
					// In the game scene the main button reacts at once on touch down, not on
					// release.
					GameManager.Instance.ReceiveInput();
				}
			}
		}

		return true;
	}
	
	/// <summary>
	/// On Touch Move event. Checks for any drag ops.
	/// </summary>
	/// <param name="touch">Touch.</param>
	public override bool touchMove(NPTouch touch)
	{
		//	If drag operation.
		if( currentButton != null )
		{
			//	If valid swipe occured if valid distance moved between touches.
			if(Vector2.Distance( touch.position, touchDownPoint ) > uiManager.dragThreshold)
			{	
				//	Record that it was touch and nulify.
				currentButton.TouchCancelled();
				//	Nullify.
				currentButton = null;
				// The press is cancelled once the finger drags past the threshold, so touchUp will
				// not fire the button.
				touchDownPoint = Vector3.zero;
			}
		}
		return true;
	}
	
	/// <summary>
	/// On Touch Up event. Check for tap and swipe validity. Unnullifies the button instance for reuse.
	/// </summary>
	/// <param name="touch">Touch.</param>
	public override bool touchUp(NPTouch touch)
	{
		//	Check for tap and swipe gestures.
		CheckTap(touch);
		// Swipe runs after tap, so a swipe that matches overrides a tap result on the same
		// release.
		CheckSwipe(touch);
		
		//	If there is a valid button, then end 'touch' with TouchUp function and nullify.
		if( currentButton != null )
		{	
			currentButton.TouchUp();
			currentButton = null;
			touchDownPoint = Vector3.zero;
		}
		
		return true;
	}
	
	/// <summary>
	/// On Touch Cancel event. Raised when application goes out of context.
	/// </summary>
	/// <param name="touch">Touch.</param>
	public override void touchCancel(NPTouch touch)
	{
		//	Cancel touch by calling touchUp function.
		touchUp(touch);
	}
	
	
	#region Tap / Swipe Gestures
	
	/// <summary>
	/// Checks for tap gesture.
	/// </summary>
	/// <param name="touch">Touch.</param>
	void CheckTap(NPTouch touch)
	{	
		// A tap must end within half the swipe time (0.5 s) and never pass the 40 pixel move
		// threshold.
		if (touch.timeAlive <= maxSwipeTime / 2 && !touch.moved )
		{	
			//	Check if at ANY point there was only one touch associated with the touch.
			if( touch.tapCount <= 1 )
			{	
				//	Register as a single touch.
				gesture = Gesture.Tap;
			}
			else
			{
				//	Record double touch.
				gesture = Gesture.DoubleTap;
			}
		}
	}
	
	/// <summary>
	/// Checks the quick swipe func.
	/// </summary>
	/// <param name="touch">Touch.</param>
	void CheckSwipe(NPTouch touch)
	{	
		//	If tap count is 0 or 1, and if the touch is still alive within the time it has taken to be unpressed with the screen.
		if( touch.tapCount <= 1 && touch.timeAlive <= maxSwipeTime )
		{	
			//	Create distance based on delta touch positions.
			float distance = Vector2.Distance( touch.startPosition, touch.position ) / Screen.width * 100;
			
			//	Check that the touch has moved far enough.
			if(distance > 5 && touch.TouchedObjectsOnMove != null)
			{
				//	Bind new angle to gestures via ranges.
				float newAngle = touch.Angle;
				
				// Angles exactly on 45, 135, 225 or 315 match no branch, and the previous gesture
				// stays.
				if( newAngle > 315 || newAngle < 45 )
				{					
					gesture = Gesture.SwipeUp;
				}
				else if( newAngle > 45 && newAngle < 135 )
				{					
					gesture = Gesture.SwipeRight;
				}
				else if( newAngle > 135 && newAngle < 225 )
				{					
					gesture = Gesture.SwipeDown;
				}
				else if( newAngle > 225 && newAngle < 315 )
				{					
					gesture = Gesture.SwipeLeft;
				}	
			}
		}
	}

	#endregion

	#region INITIALISATION

	void Awake()
	{
		if ( _instance != null && _instance != this )
		{			
			// Duplicates destroy themselves so only one handler receives touches.
			Destroy(this.gameObject);
			return;
		}
		else if ( _instance == null )
		{
			_instance = GetComponent<TouchHandler>();
		}

		MyAwake();
	}
	
	#endregion
}
