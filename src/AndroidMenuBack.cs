/*
 * Turns the Escape key, which Unity raises for the Android back button, into back navigation that
 * depends on the current panel's name; on the main menu it asks before quitting.
 */
using UnityEngine;

using System.Diagnostics;

public class AndroidMenuBack : MonoBehaviour {

	private UIPanelManager pm;
	// Use this for initialization
	void Start ()
	{
		pm = GetComponent<UIPanelManager>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			string panelname = pm.CurrentPanel.name;
			switch(panelname)
			{
			case "Menu":
				// The handler is registered before the alert opens so the pressed button reaches
				// Alert_AndroidBack.
				AlertManager.SetDelegate(new System.EventHandler(Alert_AndroidBack));
				AlertManager.ShowAlert("Quit Traffic Panic London", "Are you sure you want to quit?", "No", "Yes");
				break;
			case "Shop":

				if (MenuNav.Instance.UnlockPanelShow)
				{
					MenuNav.Instance.DismissUnlock();
				}
				else
				{
					MenuNav.Instance.BringInMenu(false, false, true);
				}
				break;
			case "Money":
				MenuNav.Instance.BringInShop(false);
				break;
			case "Missions":
				MenuNav.Instance.BringInMenu(true, false, true);
				break;
			case "Options":
				MenuNav.Instance.BringInMenu(true, false, false);
				break;
			default:
				break;
			}
		}
	}

	private void Alert_AndroidBack(object sender, System.EventArgs e)
	{
        AlertEventArgs myArgs = (AlertEventArgs)e;
        // Index 1 means the second button passed to ShowAlert, so only that choice saves
        // preferences and ends the process.
        if (myArgs.buttonIndex == 1)
        {
			PlayerPrefs.Save ();
			Process.GetCurrentProcess().Kill();
        }
	}
}
