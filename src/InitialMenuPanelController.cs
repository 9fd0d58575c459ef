/*
 * Chooses which menu panel to show when this object is enabled, using static flags that other code
 * sets before returning to the menu. OnEnable checks the flags in the order landing, main, shop,
 * credits. It brings the chosen panel in at once, then clears every flag so the next enable falls
 * back to the landing panel.
 */
using UnityEngine;
using System.Collections;

public class InitialMenuPanelController : MonoBehaviour {

	[SerializeField] private UIPanel landingPanel;
	[SerializeField] private UIPanel mainPanel;
    [SerializeField] private UIPanel shopPanel;
	[SerializeField] private UIPanel creditsPanel;

	
	public static bool landingActive = true;
	public static bool mainActive;
	public static bool shopVehicleActive;
	public static bool shopBombActive;
	public static bool creditsActive;
	
	/// <summary>
	/// Static, so it survives scene reloads; the delayed shop hide in Start therefore runs only on
	/// the first menu visit.
	/// </summary>
	static bool hasVisitedMenu = false;
	
	IEnumerator Start()
	{
		if(hasVisitedMenu == false)
		{
			hasVisitedMenu = true;
			yield return new WaitForSeconds(1.50f);
	        shopPanel.gameObject.SetActive(false);
		}

	}
	
	void OnEnable(){

		UIPanelBase p = landingPanel;
		
		if(landingActive)
		{
			p = landingPanel;
		}
		else if(mainActive)
		{
			p = mainPanel;
            ShopListController.shopIsActive = false;
		}
		else if (shopVehicleActive || shopBombActive)
		{
			StartCoroutine(SetShopActive());
			p = shopPanel;
		}
		else if (creditsActive)
		{
			Animation a = GameObject.FindWithTag("MenuCameraAnim").GetComponent<Animation>();
			a[a.clip.name].speed = 0.0f;
            ShopListController.shopIsActive = false;

			p = creditsPanel;
		}
		
		if(p != landingPanel){
			MenuNav.fromGame = true;
		}
		
		GetComponent<UIPanelManager>().BringInImmediate( p );
		
		mainActive = creditsActive = shopBombActive = shopVehicleActive = landingActive = false;
	}

	IEnumerator SetShopActive()
	{
		if(shopBombActive)
		{
			ShopListController.bombActive = true;
		}
        ShopListController.shopIsActive = true;
		
		yield return null;
	}
}
