/*
 * Debug screen for the advert manager. Awake creates and initialises a FyberManager. OnGUI draws,
 * for each AdType, a button that requests that type and, once an ad is loaded, a button below it
 * that shows the ad. The callbacks only log results.
 */
using System;
using FyberPlugin;
using DallaVo.Adverts;
using UnityEngine;

public class FyberTest : MonoBehaviour
{
	AdvertManagerInterface adManager;
    
#region Configuration

    static Action<string> certificationError;
    static Action showingAd;
    static Action<string> showingAdError;

#endregion
    void Awake()
    {	
        adManager = new FyberManager();
        
        string appId = string.Empty;
        string securityToken = string.Empty;
        
        appId = "YOUR_FYBER_APP_ID";
        securityToken = "YOUR_FYBER_SECURITY_TOKEN";
        
        adManager.Initialise(appId, securityToken);
    }

    private void OnGUI()
    {
    	Rect button = new Rect(0, 0, Screen.width * 0.2f, Screen.height * 0.15f);
    	Rect originalButtonRect = new Rect(button);
    	
    	int typeCount = 0;
    	foreach(AdType adType in Enum.GetValues(typeof(AdType)))
		{
			button = originalButtonRect;
			// Each type gets a column one fifth of the screen wide, so the third type's buttons
			// start at 40% of the width.
			button.x += button.width * typeCount;
			if(GUI.Button(button, "Request " + adType.ToString()))
			{
				Debug.Log("Requesting ad of type: " + adType.ToString());
				RequestAd(adType);
			}
				
			button.y += button.height;
			// The watch button appears only while the manager holds a loaded ad of this type.
			if(adManager.HasAdOfType(adType))
			{
				if(GUI.Button(button, "Watch " + adType.ToString()))
				{
					Debug.Log("Displaying ad of type: " + adType.ToString());
					DisplayAd(adType);
				}
			}
			
			typeCount++;
		}
		// The re-initialise button sits at the bottom left and is 15% of the screen tall.
		button = new Rect(0, Screen.height - (Screen.height * 0.15f), Screen.width * 0.2f, Screen.height * 0.15f);
		
		if(GUI.Button(button, "Init SDK"))
		{
			//Initialise the plugin with the corresponding parameters
			adManager.Initialise("YOUR_FYBER_APP_ID", "YOUR_FYBER_SECURITY_TOKEN");
		}
    }
    
    void RequestAd(AdType adType)
    {
    	Action complete = delegate
        {
        	Debug.Log("Got an ad of type: " + adType);
        };

        Action<string> failed = delegate(string reason)
        {
        	Debug.Log("FAILED TO GET AN AD. REASON: " + reason);
        };

        adManager.RequestAd(adType, complete, failed);
    }
    
    void DisplayAd(AdType adType)
    {
    	Action adCompleted = delegate
        {
        	Debug.Log("Ad was displayed");
        };

        Action<string> adError = delegate(string reason)
        {
        	Debug.Log("Ad failed to display: " + reason);
        };
        
        adManager.DisplayAd(adType, adCompleted, adError);
    }
}
