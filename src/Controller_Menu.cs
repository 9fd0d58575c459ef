using UnityEngine;
using System.Collections;
/// <summary>
/// Menu audio holder. Awake keeps the first instance and destroys any later ones.
/// </summary>
public class Controller_Menu : MonoBehaviour {
	//Field variables
	private static volatile Controller_Menu _instance = null;
	private static object _lock = new object();
	
	//Editor references
	[SerializeField] private AudioSource forward;
	[SerializeField] private AudioSource backward;
	[SerializeField] private AudioSource intro;
	[SerializeField] private AudioSource mainTheme;
	[SerializeField] private AudioSource acceleration;
	[SerializeField] private AudioSource purchaseSuccess;
	[SerializeField] private AudioSource purchaseFail;
	
	//Properties
	public AudioSource AS_Forward {
		get { return forward; }
	}
	public AudioSource AS_Backward {
		get { return backward; }
	}
	public AudioSource AS_Acceleration {
		get { return acceleration; }
	}
	public AudioSource AS_PurchaseSuccess {
		get { return purchaseSuccess; }
	}
	public AudioSource AS_PurchaseFail {
		get { return purchaseFail; }
	}
	
	//Constructors
	private Controller_Menu () {}
	/// <summary>
	/// When no instance exists, this builds a new GameObject whose component has none of the
	/// editor-assigned AudioSources.
	/// </summary>
	public static Controller_Menu Instance {
		get {
			//Controls access by only allowing one thread through at a time
			if (_instance == null) {
				lock (_lock) {
					//Creates a new temporary game object
					GameObject singletonObject = new GameObject();
					
					//Adds our script to the game object
					singletonObject.AddComponent < Controller_Menu > ();
					
					//Makes a reference for our instance
					_instance = singletonObject.GetComponent< Controller_Menu > ();
					
					//Sets its name to be equal to the name of our class
					singletonObject.name = _instance.GetType ().ToString ();
				}
			}
			
			return _instance;
		}
	}

	//GameState functions
	private void Start () {
		// When MenuNav.fromGame is set, the intro is skipped and the main theme starts at once.
		if (MenuNav.fromGame) {
			mainTheme.Play ();
		}
		else {		
			intro.Play ();
			// The main theme starts at 97% of the intro length, so it overlaps the intro's tail.
			// For a 10 s intro it starts at 9.7 s.
			StartCoroutine (TimeToMainTheme (intro.clip.length * .97f));
		}
	}
	private IEnumerator TimeToMainTheme (float waitTime) {
		yield return new WaitForSeconds (waitTime);
		mainTheme.Play ();
	}
			
	//QC Functions
	private void Awake()
	{
		// A duplicate destroys its own GameObject, so the scene instance found first stays the one
		// Instance returns.
		if ((_instance != null) && (_instance != this)) {
			Destroy (gameObject);
		}
		else if (_instance == null) {
			_instance = GetComponent< Controller_Menu > ();
		}
	}
}
