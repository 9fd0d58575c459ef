using UnityEngine;

/// <summary>
/// Wraps the Prime31 Android alert and passes the tapped button to handlers added with SetDelegate.
/// It persists across scenes.
/// </summary>
public class AlertManager : MonoBehaviour {

	#region Singleton
	private static volatile AlertManager _instance;
	private static object _lock = new object();
	
	public static AlertManager Instance
	{
		get
		{
			if(_instance == null)
			{
				lock(_lock)
				{
					GameObject singleton = new GameObject();
					singleton.AddComponent<AlertManager>();
					_instance = singleton.GetComponent<AlertManager>();
					singleton.name = _instance.GetType().ToString();
				}
			}
			
			return _instance;
		}
	}
	
	private AlertManager() {}
	
	//on awake called
	void Awake()
	{		
		// try to get the instance of the AlertManager
		if (_instance != null && _instance != this)
		{
			Destroy(gameObject);
			return;
		}
		
		//if no instance grab the instance since we are in it
		if (_instance == null)
		{
			_instance = GetComponent<AlertManager>();
		}
		
		// Thou shalt not pass!
		DontDestroyOnLoad(this);
	}
	#endregion

	public event System.EventHandler alertButtonClicked;

	public static void SetDelegate(System.EventHandler handler)
	{
		Instance.alertButtonClicked += handler;
	}

	public string actionTitle = null;
	public static void ShowAlert(string title, string message, string buttonTitle1)
	{
		// With a single button there is no action title, so the handler always gets index 0.
		Instance.actionTitle = null;

		// Subscribes again on every call; the handler unsubscribes once per click, so overlapping
		// alerts leave extra subscriptions.
		Prime31.EtceteraAndroidManager.alertButtonClickedEvent += Instance.alertViewClickedButton;
		Prime31.EtceteraAndroid.showAlert(title, message, buttonTitle1);
	}

	public static void ShowAlert(string title, string message, string buttonTitle0, string buttonTitle1)
	{
		Instance.actionTitle = buttonTitle1;

		Prime31.EtceteraAndroidManager.alertButtonClickedEvent += Instance.alertViewClickedButton;
		Prime31.EtceteraAndroid.showAlert(title, message, buttonTitle0, buttonTitle1);
	}
	
	public void alertViewClickedButton(string buttonTitle)
	{
		// We check/invoke our event handler if not null.
		if (alertButtonClicked != null) 
		{
			int index = 0;

			if (actionTitle != null)
			{
				// Index 1 means the second button, matched by title, so two buttons with the same
				// title both report 1.
				if (actionTitle == buttonTitle)
				{
					index = 1;
				}
			}

			// We pass the current instance (alertManager instance) into the 
			// signature as the sending source, and an AlertEventArgs instance
			AlertEventArgs e = new AlertEventArgs(buttonTitle, index);
			alertButtonClicked(this, e);
		}

		Prime31.EtceteraAndroidManager.alertButtonClickedEvent -= alertViewClickedButton;
		// Handlers are cleared after one click, so callers must call SetDelegate again before
		// every alert.
		alertButtonClicked = null;
	}
}

// These classes extended  the EventArgs class,
// with our own properties to hold the alert control type (agree not agree),
// and which command was pressed.
public class AlertEventArgs : System.EventArgs
{
	public string    buttonTitle;
	public int		 buttonIndex;
	
	public AlertEventArgs(string buttonTitle, int buttonIndex)
	{
		this.buttonTitle = buttonTitle;
		this.buttonIndex = buttonIndex;
	}
}
