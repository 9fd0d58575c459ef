/*
 * Persistent singleton that posts game messages to Twitter and Facebook through the Android
 * plugins, and opens the configured Facebook and Twitter URLs. Post records the requested post
 * type, and when the user is not logged in it starts a login instead. The login-success callbacks
 * wired up in AddDelegates then call Post again with that stored type, so the post goes out after
 * login. Results and failures are shown as alerts, and each public entry point that does work
 * first checks network reachability. Saved like and follow state is restored in Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prime31;
using DallaVo;

public class SocialNetworkingManager : MonoBehaviour
{
	public event Action facebookLoginDidSucceed;
	public event Action facebookLoginDidFail;
	
	public event Action DallaVoFacebookLikesDidChange;
	public event Action DallaVoFacebookLikesDidFinish;
	public event Action userLikedDallaVoOnFacebookDidRefresh;
	public event Action FollowingUserRequestDidFinish;

	public enum PostType
	{
		Menu,
		Mission,
		Hiscore,
		MAX
	};
	
	public enum SocialType
	{
		Twitter, 
		Facebook
	};
	
	// singleton pattern
	private static volatile SocialNetworkingManager _instance;
	private static object _lock = new object();
	
	private string twitterKey = "YOUR_TWITTER_CONSUMER_KEY";
	private string twitterSecret = "YOUR_TWITTER_CONSUMER_SECRET";
	
	/* FACEBOOK KEYS */
	public static string facebookID = "YOUR_FACEBOOK_APP_ID";
	/* END FACEBOOK KEYS */
	
	public static string facebookLikePageID = "YOUR_FACEBOOK_PAGE_ID";
	
	/// <summary>
	/// Mission index used to build mission posts. Set it through PostingMissionIndex before posting
	/// a Mission type, since it starts at -1.
	/// </summary>
	private int postingMissionIndex = -1;
	public int PostingMissionIndex { get{return postingMissionIndex;}
		set{ postingMissionIndex = value;} }
	
	private bool _followingDallavo = false;
	public bool followingDallavo { get { return _followingDallavo; } }
	
	private string twitterUserName;
	
	private bool requestingDallaVoLikes = false;
	private int _numberOfLikes = 0;
	public int NumberOfLikes { get { return _numberOfLikes; } }
	
	private string storedNumericIDForAppPage;
	
	private bool waitingToRewardFacebookLike = false;
	private bool waitingToRewardTwitterFollow = false;
	
	/// <summary>
	/// Kept across the login round trip so the success callbacks can repeat the post that started
	/// the login.
	/// </summary>
	private PostType currentPost;
	
	private bool checkingForTwitterFollowing = false;
	
	private bool triggerLikeAfterLogin;
	private bool _userLikedDallaVo;
	public bool UserLikedDallaVo { get { return _userLikedDallaVo; } }
	
	private bool postAfterLogin;

	SocialNetworkingManager() {}
	
	void Start() 
	{
		// The plugins are initialised before the handlers are attached. The handlers are detached
		// again in OnDestroy so the static plugin events keep no reference to a destroyed object.
		Prime31.TwitterAndroid.init(twitterKey, twitterSecret, "twitterplugin");
		Prime31.FacebookAndroid.init(true);
		
		AddDelegates();
	}
	
	void OnDestroy()
	{
		RemoveDelegates();
	}
	
	#region Delegates 	
	private void AddDelegates() 
	{
		// Listen for all the Twitter events we care about
		TwitterManager.loginSucceededEvent += twitterAndroidLogin;
		TwitterManager.loginFailedEvent += twitterLoginFailed;
		TwitterManager.requestDidFinishEvent += twitterPostAndroid;
		TwitterManager.requestDidFailEvent += twitterPostFailed;
		
		
		// Listen for all the Facebook events we care about
		FacebookManager.sessionOpenedEvent += facebookLoginSucceeded;
		FacebookManager.loginFailedEvent += facebookLoginFailed;
		FacebookManager.shareDialogSucceededEvent += facebookShareSucceededListener;
		FacebookManager.shareDialogFailedEvent += facebookPostFailed;
		FacebookManager.graphRequestCompletedEvent += facebookDidReceiveCustomRequest;
	}
	
	private void RemoveDelegates() 
	{
		// Remove all the Twitter event listeners
		TwitterManager.loginSucceededEvent -= twitterAndroidLogin;
		TwitterManager.loginFailedEvent -= twitterLoginFailed;
		TwitterManager.requestDidFinishEvent -= twitterPostAndroid;
		TwitterManager.requestDidFailEvent -= twitterPostFailed;
		
		
		// Remove all the Facebook event listeners
		FacebookManager.sessionOpenedEvent -= facebookLoginSucceeded;
		FacebookManager.loginFailedEvent -= facebookLoginFailed;
		FacebookManager.shareDialogSucceededEvent -= facebookShareSucceededListener;
		FacebookManager.shareDialogFailedEvent -= facebookPostFailed;
		FacebookManager.graphRequestCompletedEvent -= facebookDidReceiveCustomRequest;
	}
	#endregion
	
	
	
	#region Twitter Events
	/// <summary>
	/// The plugin's message is ignored; a successful login simply retries the pending post.
	/// </summary>
	void twitterAndroidLogin( string message)
	{
		twitterLogin("Android login success");
	}
	
	void twitterLogin(string message)
	{
		Post(SocialType.Twitter, currentPost);
	}
	
	void twitterLoginFailed(string error)
	{
		AlertManager.ShowAlert("Twitter Login Failed", error, "OK");
	}
	
	void twitterPostAndroid(object requestObj)
	{
		twitterPost("Android post success");
	}
	
	void twitterPost(object result)
	{
		// if the popup manager has a current popup, dismiss it
		if(PopupManager.Instance.CurrentPopup)
			PopupManager.Instance.Dismiss();
		
		AlertManager.ShowAlert("Twitter", "Posting Successful", "OK");
	}
	void twitterPostFailed(string error)
	{
		AlertManager.ShowAlert("Tweet Failed", "" + error, "OK");

	}
	#endregion
	
	#region Facebook Events
	/// <summary>
	/// Fires on any opened session, so a login started by Post ends in a share dialog for the
	/// stored post type.
	/// </summary>
	void facebookLoginSucceeded()
	{
		Post(SocialType.Facebook, currentPost);
	}
	
	void facebookLoginFailed(P31Error error)
	{
		AlertManager.ShowAlert("Login Failed", error.message, "Ok");
	}
	
	void facebookShareSucceededListener(string postId)
	{
	}
	
	void facebookDidReceiveCustomRequest(object jsonObject)
	{
		string json = jsonObject.ToString();
	}
	void facebookPostFailed(P31Error error)
	{
		AlertManager.ShowAlert("Posting failed", error.message, "OK");
	}
	#endregion
	
	public bool FacebookLike()
	{
		// Only the reachability check can return false here. When the network is reachable, the
		// Facebook URL is opened and true is returned whatever the user then does on the page.
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			AlertManager.ShowAlert(CopyScript.Instance.GetInternet.cannotConnect_Title, CopyScript.Instance.GetInternet.cannotConnect_Body, "OK"); 
			return false;
		}
		else
		{				
			Application.OpenURL(CopyScript.Instance.GetFacebook.URL);
			return true;
		}
	}
	
	public bool TwitterFollow()
	{
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			AlertManager.ShowAlert(CopyScript.Instance.GetInternet.cannotConnect_Title, CopyScript.Instance.GetInternet.cannotConnect_Body, "OK"); 
			return false;
		}
		else
		{			
			Application.OpenURL(CopyScript.Instance.GetTwitter.URL);
			return true;
		}
	}
	
	private IEnumerator CR_IsUserFollowing(string usersTwitterName, string followingTwitterName)
	{
		yield return null;
	}
	
	public void Post(SocialType socialType, PostType postType)
	{
		// Stored before the reachability check, so even a failed attempt changes what a later
		// login callback will post.
		currentPost = postType;
		
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			AlertManager.ShowAlert(CopyScript.Instance.GetInternet.cannotConnect_Title, CopyScript.Instance.GetInternet.cannotConnect_Body, "OK");
			return;
		}
		else
		{		
			if(socialType == SocialType.Facebook)
			{				
				// Without a valid session only the login is started and nothing is posted on this
				// call; facebookLoginSucceeded retries the post.
				bool hasSessionValid = FacebookAndroid.isSessionValid();
				
				if(!hasSessionValid)
				{
					FacebookAndroid.login();
					postAfterLogin = true;
				}	
				else
				{
					Dictionary<string, object> dict = new Dictionary<string, object>();
					// Every Facebook share carries the game link. The switch adds the title,
					// description and image, and MAX matches no case, leaving only the link.
					dict.Add("contentURL", CopyScript.Instance.GetFacebook.gameLink);
					
					#region switch for post type
					switch(postType)
					{
						case PostType.Menu:
							dict.Add("title", CopyScript.Instance.GetFacebook.menuTitle);
							dict.Add("description", CopyScript.Instance.GetFacebook.menuBody);
							dict.Add("imageURL", CopyScript.Instance.GetFacebook.menuImageLink);
							break;
						case PostType.Mission:
							dict.Add("title", string.Format(CopyScript.Instance.GetFacebook.missionTitle, MissionSystem.GetMissionName(postingMissionIndex)));
							dict.Add("description", CopyScript.Instance.GetFacebook.missionStatus);
							dict.Add("imageURL", CopyScript.Instance.GetFacebook.hiScoreImageLink);
							break;
						case PostType.Hiscore:
						
							// NewBestScore chooses the message: a new best score posts BestScore,
							// otherwise BestDamage is posted with the damage texts and image. N0
							// formats 1234567 as 1,234,567 in an English culture.
							if(ChallengeManager.Instance.NewBestScore)
							{
								dict.Add("title", string.Format(CopyScript.Instance.GetFacebook.hiScoreTitle, ChallengeManager.Instance.BestScore.ToString("N0")));
								dict.Add("description", CopyScript.Instance.GetFacebook.hiScoreBody);
								dict.Add("imageURL", CopyScript.Instance.GetFacebook.hiScoreImageLink);
							}
							else
							{
								dict.Add("title", string.Format(CopyScript.Instance.GetFacebook.hiDamageTitle, ChallengeManager.Instance.BestDamage.ToString("N0")));
								dict.Add("description", CopyScript.Instance.GetFacebook.hiDamageBody);
								dict.Add("imageURL", CopyScript.Instance.GetFacebook.hiDamageImageLink);
							}
		
							break;
					}
					#endregion	
					FacebookAndroid.showFacebookShareDialog(dict);
				}
			}
			
			// Checked separately from the Facebook branch, but a call has only one social type, so
			// at most one branch runs.
			if(socialType == SocialType.Twitter)
			{
				if(!TwitterAndroid.isLoggedIn())
				{
					// As with Facebook, this call only shows the login dialog; twitterAndroidLogin
					// reposts once the login succeeds.
					TwitterAndroid.showLoginDialog(false);
				}
				else
				{
					#region switch for post type
					// Each status is a single CopyScript text, formatted with the mission
					// description or the best value. MAX posts nothing.
					switch(postType)// preloaded post strings
					{
						case PostType.Menu:
							TwitterAndroid.postStatusUpdate(CopyScript.Instance.GetTwitter.androidMenuStatus);
							break;
						case PostType.Mission:
							TwitterAndroid.postStatusUpdate(string.Format(CopyScript.Instance.GetTwitter.androidMissionStatus, MissionSystem.GetMissionDescription(postingMissionIndex)));
							break;
						case PostType.Hiscore:
							if(ChallengeManager.Instance.NewBestScore)
								TwitterAndroid.postStatusUpdate(string.Format(CopyScript.Instance.GetTwitter.androidHiScoreStatus, ChallengeManager.Instance.BestScore.ToString("N0")));
							else
								TwitterAndroid.postStatusUpdate(string.Format(CopyScript.Instance.GetTwitter.androidHiDamageStatus, ChallengeManager.Instance.BestDamage.ToString("N0")));
							break;
					}
					#endregion
				}
			}
		}
	}

	public bool LikeDallaVo()
	{
		// Same behaviour and result as FacebookLike.
		return FacebookLike();
	}
	
	public bool LikeFanPage(string numericIDForAppPage)
	{
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			AlertManager.ShowAlert(CopyScript.Instance.GetInternet.cannotConnect_Title, CopyScript.Instance.GetInternet.cannotConnect_Body, "OK"); 
			return false;
		}
		else 
		{
			Application.OpenURL(CopyScript.Instance.GetFacebook.URL);
		}
		
		// Returns false on both paths, even after opening the page.
		return false;
	}
	
	private void InternalLikeOnFacebook()
	{
		NPFunctions.OpenFacebookAppPage(storedNumericIDForAppPage);
	}
	
	private void OnApplicationPause(bool paused)
	{
		if(!paused)
		{
		}
	}
	
	private void RefreshUserLikedDallaVo()
	{
	}
	
	public void GetNumberOfLikes()
	{
	}
	
	private IEnumerator RequestNumberOfDallaVoFBLikes()
	{
		yield return null;
	}

	
	public void LoginToFacebook()
	{
	}
	
	public bool isLoggedInToFacebook()
	{
		return false;
	}

	
	/// <summary>
	/// Same lazy creation as the other singletons: adding the component runs Awake, which stores it
	/// before the getter assigns it again.
	/// </summary>
	public static SocialNetworkingManager Instance
	{
		get
		{
			if (_instance == null)
			{
				lock (_lock)
		 		{
					GameObject singleton = new GameObject();
					singleton.AddComponent<SocialNetworkingManager>();
					_instance = singleton.GetComponent<SocialNetworkingManager>();
				    singleton.name = _instance.GetType().ToString();
				}
		    }
		    return _instance;
		}
	}

	void Awake() 
	{
		// Marked to survive scene loads before the duplicate check, so a duplicate's object is
		// still destroyed right after.
		DontDestroyOnLoad(this);
		
		
		if (_instance != null && _instance != this)
				Destroy(this.gameObject);
		else if(_instance == null)
				_instance = GetComponent<SocialNetworkingManager>();
		
		// When no value has been saved, the like count falls back to a fixed starting number. The
		// like and follow flags are read from NPPrefs.
		if(!PlayerPrefs.HasKey("numberOfFBLikes"))
			_numberOfLikes = 14042;
		else
			_numberOfLikes = NPPrefs.GetInt("numberOfFBLikes");
		
		_userLikedDallaVo = NPPrefs.GetBool("userLikedDallaVo");
		
		_followingDallavo = NPPrefs.GetBool("followingDallavo");		
	}
}
