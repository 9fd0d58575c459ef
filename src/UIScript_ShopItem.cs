using UnityEngine;
using DallaVo;


/// <summary>
/// Represents a single ShopItems in the shop.
/// </summary>
public class UIScript_ShopItem : MonoBehaviour 
{
	/// <summary>
	/// Different types of ShopItems
	/// </summary>
	private enum Type
	{
		Vehicle,
		Level,
	}

	/// <summary>
	/// Current type of the ShopItem.
	/// </summary>
	private Type type;

	/// <summary>
	/// MAX means "not a vehicle item"; Awake uses this sentinel to choose the item type, checking
	/// VehicleType first.
	/// </summary>
	public VehicleType VehicleType = VehicleType.MAX;									//	VehicleType associated with the ShopItem.
	public ShopItemHandler.Levels LevelType = ShopItemHandler.Levels.MAX;				//	Level associated with the ShopItem
	/// <summary>
	/// Traditional never overwrites this, so it keeps this text.
	/// </summary>
	private string itemName = "Un-assigned item name";									//	Item name that is displayed in the UI on popups etc. Initialised to an error message by default.
	public GameObject lockedParent;														//	Parent containing all locked sprites associated with the ShopItem.
	public GameObject unlockedParent;													//	Parent containing all unlocked sprites associated with the ShopItem.
	public SpriteText priceText;														//	Prefab for the Price sprite.
	public SpriteText iapText;															//	Prefab for the IAP sprite.
	public SpriteText selectionText;													//	Prefab for the Selection sprite.
	public SpriteText socialText;														//	Prefab for the Social sprite.
	public PackedSprite selectionSprite;												//	Packwed Sprite representing the selection sprite.
	/// <summary>
	/// Set when the player leaves the app to like on Facebook; OnApplicationPause unlocks the Bus
	/// on return when it is set.
	/// </summary>
	private bool exitToFB = false;														//	Indicates a facebook exit to user likes your app on fb. Async function.
	private bool exitToTwitter = false;													//	Indicates a twitter exit to user follwoing twitter. Async function.
	/// <summary>
	/// Starts at the undiscounted price; SetBought may replace it with the discounted price just
	/// before charging.
	/// </summary>
	private int price;																	//	Price of the ShopItem, varied by VehicleType and LevelType.
	private bool onDiscount;															//	Indicates that the shop item has been affected by a discount.
	private bool IAPpriceRetrieved = false;												//	True if the IAP price from the appstore has been returned. Initialised to false.
	private bool unlocked;																//	Indicates whether the item has been unlocked via in game currency or otherwise (for testing).

	/// <summary>
	/// Gets a value indicating whether this instance is unlocked.
	/// </summary>
	/// <value><c>true</c> if this instance is unlocked; otherwise, <c>false</c>.</value>
	public bool IsUnlocked
	{
		get{return unlocked;}
	}

	/// <summary>
	/// Gets the price of the ShopItem.
	/// </summary>
	/// <value>The price.</value>
	public int Price
	{
		get{return price;}
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected virtual void Awake () 
	{	
		//	Vehicle Price Setup.
		if(VehicleType != VehicleType.MAX)
		{
			//	ShopItem is vehicle type.
			type = Type.Vehicle;
			//	Set price.
			price = ShopPrices.GetVehiclePrice(VehicleType, false);
			//	Set item name.
			itemName = ShopItemHandler.Instance.GetVehicle(VehicleType).presentableName;
			//	Get unlocked status from ShopItem handler.
			unlocked =ShopItemHandler.Instance.IsVehicleUnlocked(VehicleType);
		}
		//	Level/Scene Price Setup.
		else if(LevelType != ShopItemHandler.Levels.MAX)	
		{
			//	ShopItem is Level type.
			type = Type.Level;

			//	Set price for item that are not Traditional.
			if(LevelType != ShopItemHandler.Levels.Traditional)
			{
				//	Set price.
				price = ShopPrices.GetLevelPrice(LevelType, false);
				//	Set item name.
				itemName = ShopItemHandler.Instance.GetLevel(LevelType).presentableName;
				//	Get unlocked status from ShopItem handler.
				unlocked = ShopItemHandler.Instance.IsLevelUnlocked(LevelType);
			}
			//	Set Traditional ShopItem to unlocked by default.
			else
				unlocked = true;
		}

		//	If item is not unlocked, then set price.
		if(!unlocked && priceText != null)
		{
			//	Don't set the price for Traditional.
			if(LevelType != ShopItemHandler.Levels.Traditional)
				priceText.Text = price.ToString("N0");
		}
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update () 
	{
		//	If ShopItem is not yet unlocked.
		if(!unlocked)
		{
			//	Check unlockall.
			if(ShopItemHandler.Instance.UnlockAll || ShopItemHandler.Instance.UnlockAllWithTaps || (ShopItemHandler.Instance.UnlockAllLevels && LevelType != ShopItemHandler.Levels.MAX))
			{
				//	Unlock.
				SetUnlocked();
			}
			//	If last unlocked item was from popup store menu nav.
			else if(ShopItemHandler.Instance.VUnlockedThruPopup == VehicleType && type == Type.Vehicle)
			{
   				//	Set so that the item can't be unlocked in future.
				ShopItemHandler.Instance.VUnlockedThruPopup = VehicleType.MAX;
				//	Set coin bought.
				SetBought();
			}
			//	If last unlocked item was from popup store menu nav.
			else if(ShopItemHandler.Instance.LUnlockedThruPopup == LevelType && type == Type.Level)
			{
				//	Set so that the item can't be unlocked again.
				ShopItemHandler.Instance.LUnlockedThruPopup = ShopItemHandler.Levels.MAX;
				//	Set coin bought.
				SetBought();
			}
		}
		else
		{		
			//	Call for selection sprite update.
			ChangeSelectedSprite();
		}
	}

	/// <summary>
	/// Raises the application pause event.
	/// </summary>
	/// <param name="pause">If set to <c>true</c> pause.</param>
	private void OnApplicationPause(bool pause)
	{
		//	Check for exitToTwitter flag.
		if (!pause && exitToTwitter && VehicleType == VehicleType.ThreeWheeler)
		{
			// Clear the flag first so a later resume does not unlock and report a second time.
			exitToTwitter = false;
			SetUnlocked();
			NPFlurryController.ReportPieChartEvent("Store Vehicles", "Bought", "3Wheeler");
		}
		//	Check for exitToFB flag.
		if (!pause && exitToFB && VehicleType == VehicleType.Bus) {
			exitToFB = false;
			SetUnlocked();
			NPFlurryController.ReportPieChartEvent("Store Vehicles", "Bought", "Bus");
		}
	}

	/// <summary>
	/// Click of the ShopItem Main sprite.
	/// </summary>
	private void Click_Main()
	{	
		//	Requirements.
		if(!unlocked)
		{
			//	If either the Bus or 3Wheeler Social Networking component.
			if (VehicleType == VehicleType.Bus)
			{										
				// Shown while the external follow check runs; the unlock itself happens later on
				// resume or in the Facebook refresh callback.
				socialText.Text = "CHECKING...";
					
				if(SocialNetworkingManager.Instance.FacebookLike())
				{
					// Saved to PlayerPrefs as well as the field, so the exit is still recorded as
					// a preference outside this object.
					PlayerPrefs.SetInt("ExitToFacebook", 1);
					exitToFB =true;
				}
			}
			else if(VehicleType == VehicleType.ThreeWheeler)
			{
				socialText.Text = "CHECKING...";

				if(SocialNetworkingManager.Instance.TwitterFollow())
				{
					exitToTwitter = true;
					PlayerPrefs.SetInt("ExitToTwitter", 1);
				}
			}
			else if(CurrencyManager.CanSpendCurrency(price))
			{
				// Vehicles are charged at once; levels only open a confirmation popup here, and
				// the purchase happens when that flow finishes.
				if(LevelType == ShopItemHandler.Levels.MAX)
				{
					SetBought();
				}
				else
				{
					switch(LevelType)
					{
					case ShopItemHandler.Levels.Classic: PopupManager.Instance.CreatePopup(PopupManager.PopupType.Shop_Classic, false, false); break;
					case ShopItemHandler.Levels.Historic: PopupManager.Instance.CreatePopup(PopupManager.PopupType.Shop_Historic, false, false); break;
					case ShopItemHandler.Levels.Tourist: PopupManager.Instance.CreatePopup(PopupManager.PopupType.Shop_Tourist, false, false); break;
					case ShopItemHandler.Levels.NewYork: PopupManager.Instance.CreatePopup(PopupManager.PopupType.Shop_NewYork, false, false); break;
					}
				}
			}
			else
			{
				// N0 groups digits, e.g. 150000 shows as "150,000" under the current culture.
				string msg =string.Format("You need {0} Coins to unlock the {1}. Earn Coins by playing, or buy them in the shop!", price.ToString("N0"), itemName);
				// The delegate must be set before the alert is shown so the button press reaches
				// PopUp_BuyCoins.
				AlertManager.SetDelegate(PopUp_BuyCoins);
				AlertManager.ShowAlert("Not enough Coins", msg, "Cancel", "Buy Coins");							
			}
		}
		else	
		{
			if(type == Type.Vehicle)
			{
				ShopItemHandler.Instance.ToggleSelectedVehicle(VehicleType);
			}
			else if(type == Type.Level)
			{
				ShopItemHandler.Instance.SelectLevel(LevelType);
			}
		}
	}

	/// <summary>
	/// Click of the ShopItem's Coin Button.
	/// </summary>
	private void Click_Credits()
	{
		if(CurrencyManager.CanSpendCurrency(price))
		{
			if(LevelType == ShopItemHandler.Levels.MAX)
			{
				SetBought();
			}
			else
			{
				switch(LevelType)
				{
				case ShopItemHandler.Levels.Classic: PopupManager.Instance.CreatePopup(PopupManager.PopupType.Shop_Classic, false, false); break;
				case ShopItemHandler.Levels.Historic: PopupManager.Instance.CreatePopup(PopupManager.PopupType.Shop_Historic, false, false); break;
				case ShopItemHandler.Levels.Tourist: PopupManager.Instance.CreatePopup(PopupManager.PopupType.Shop_Tourist, false, false); break;
				case ShopItemHandler.Levels.NewYork: PopupManager.Instance.CreatePopup(PopupManager.PopupType.Shop_NewYork, false, false); break;
				}
			}
		}
		else
		{
			//	Report failed unlock.
			NPFlurryController.ReportPieChartEvent("Store Vehicles", "Buy Failed", type.ToString());
			
			string msg =string.Format("You need {0} Coins to unlock the {1}. Earn Coins by playing, or go buy some in the Store!", 
			                          price.ToString("N0"), itemName);
			AlertManager.SetDelegate(PopUp_BuyCoins);
			AlertManager.ShowAlert("Need more Coins", msg, "Back", "Get Coins");							
		}
	}

	/// <summary>
	/// Unused function, here for saftey and future use. Not implemented this version.
	/// </summary>
	private void Click_IAP()
	{	
	}
	
	/// <summary>
	/// Delegate (async function) called when user has been verified to have liked the page on facebook.
	/// </summary>
	private void userLikedDallaVoOnFacebookDidRefresh ()
	{		
		//	If they have liked the page...
		if(SocialNetworkingManager.Instance.UserLikedDallaVo)
		{
			//	Unlock the item.
			SetUnlocked();
			// Reports under the same labels as the resume path in OnApplicationPause.
			NPFlurryController.ReportPieChartEvent("Store Vehicles", "Bought", "Bus");
		}
		else
		{
			socialText.Text = "LIKE US TO UNLOCK";
		}

		//	We no longer need this delegate, unhook from event to prevent memory leaks.
		SocialNetworkingManager.Instance.userLikedDallaVoOnFacebookDidRefresh -= userLikedDallaVoOnFacebookDidRefresh;
	}


	/// <summary>
	/// Sets the ShopItem to being bought via currency.
	/// </summary>
	public void SetBought()
	{		
		//	Report Pie Chart Vehicle Bought via Coins/Stars
		string pie = (type == Type.Vehicle) ? "Vehicles" : "Scenes";
		// Vehicles and scenes use different action labels, so reports must filter by both pie and
		// action.
		string action = (type == Type.Vehicle) ? "Bought" : "Coin Unlocked";
		string vehicleType = (type == Type.Vehicle) ? VehicleType.ToString() : LevelType.ToString();
		
		NPFlurryController.ReportPieChartEvent("Store " + pie, action, vehicleType);

		//	Only remove currency and communicate with ShopItemHandler if it's a 'buyable' ShopItem, free ones have no priceText.
		if(priceText != null)
		{		
			//	If vehicle type, communicated buy to ShopItemHandler looking for discounting.
			if(type == Type.Vehicle)
			{
				// The offer is consumed only once the eligible item is actually bought; Eligible
				// is cleared so no other item gets the discount.
				if(PopupEvaluation.Instance.Eligible && !AppController.Instance.FirstTime)
				{		
					//	Check that the eligble ShopItem is a vehicle type.
					if(PopupEvaluation.Instance.OfferedItem.category == ShopItemHandler.Item.Category.Vehicle)
					{	
						//	If current ShopItem is the eligible ShopItem, discount.
						if(PopupEvaluation.Instance.OfferedItem.vehicleType == VehicleType)
						{									
							//	Set price lower.
							price = ShopPrices.GetVehiclePrice(VehicleType, true);
							//	Set eligiblity request handled.
							PopupEvaluation.Instance.Eligible = false;
							//	Indicate this ShopItem is on discount.
							onDiscount = true;
						}
					}	
				}
			}
			//	If level type, communicated buy to ShopItemHandler looking for discounting.
			else if(PopupEvaluation.Instance.Eligible && !AppController.Instance.FirstTime)
			{
				//	If discount valid.
				if(PopupEvaluation.Instance.OfferedItem.category == ShopItemHandler.Item.Category.Level)
				{	
					//	Discount level
					if(PopupEvaluation.Instance.OfferedItem.levelType == LevelType)
					{	
						// Level discount mirrors the vehicle branch: reprice, consume eligibility,
						// mark onDiscount.
						price = ShopPrices.GetLevelPrice(LevelType, true);
						PopupEvaluation.Instance.Eligible = false;
						onDiscount = true;
					}
				}	
			}

			//	Both vehicles and levels remove currency.
			CurrencyManager.RemoveCurrency(price);
		}

		//	Update coin text on currency.
		UIController_Menu.Instance.ShopCurrencyText.Text = CurrencyManager.GetCurrency().ToString("N0");

		//	Update audio.
		PlayAudio(true);

		//	Set ShopItem to unlocked status via IAP/currency.
		SetUnlocked();
	}
	
	/// <summary>
	/// Sets UI components to active
	/// Unlocks ShopItem in the ShopItemHandler
	/// </summary>
	private void SetUnlocked()
	{
		//	Don't bother setting Traditional.
		if(LevelType != ShopItemHandler.Levels.Traditional)
		{
			//	Set flag.
			unlocked = true;
			
			//	Enable/Disable Parents for unlocked/locked.
			unlockedParent.SetActiveRecursively(true);
			// Unlocked children are enabled before locked ones are disabled; for Traditional
			// neither changes, since it starts unlocked.
			lockedParent.SetActiveRecursively(false);
			
			//	Set unlocked in the ShopItemHandler is Vehicles.
			if(type == Type.Vehicle)
			{
				// The handler is told after the local flag is set, so Update stops polling unlock
				// sources from the next frame.
				ShopItemHandler.Instance.UnlockVehicle(VehicleType);
			}
			
			//	Set unlocked in the ShopItemHandler is Level.
			else if(type == Type.Level)
			{
				ShopItemHandler.Instance.UnlockLevel(LevelType);
			}
		}
	}


	/// <summary>
	/// Plays the purchase audio.
	/// </summary>
	/// <param name="bought">If set to <c>true</c> bought.</param>
	private void PlayAudio(bool bought)
	{
		//	Check if true.
		if(bought)
		{	
			//	Success.
			Controller_Menu.Instance.AS_PurchaseSuccess.Play();
		}
		else
		{	
			//	Fail.
			Controller_Menu.Instance.AS_PurchaseFail.Play();
		}
	}

	/// <summary>
	/// Changes the selected sprite on each ShopItem.
	/// </summary>
	private void ChangeSelectedSprite()
	{	
		//	Change sprites if Vehicle Type.
		if(type == Type.Vehicle)
		{	
			//	If selected vehicle.
			if(ShopItemHandler.Instance.IsVehicleSelected(VehicleType))
			{	
				// Animation frame 1 is the selected look and 0 the available look; both branches
				// must stay paired with the text and colour.
				selectionSprite.PlayAnim(1);
				selectionText.Text = "SELECTED";
				selectionText.SetColor(Color.green);
			}
			else
			{	
				selectionSprite.PlayAnim(0);
				selectionText.Text = "AVAILABLE";
				selectionText.SetColor(Color.red);
			}
		}
		//	Change sprites if Level/Scene Type.
		else if(type == Type.Level)
		{	
			//	If selected level.
			if(ShopItemHandler.Instance.IsLevelSelected(LevelType))
			{	
				selectionSprite.PlayAnim(1);
				selectionText.Text = "SELECTED";
				selectionText.SetColor(Color.green);
			}
			else
			{	
				selectionSprite.PlayAnim(0);
				selectionText.Text = "AVAILABLE";
				selectionText.SetColor(Color.red);
			}
			
		}
	}
	
	/// <summary>
	/// Alert popup event.
	/// Purchase Failed.
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="e">Event args.</param>
	public void PopUp_BuyCoins(object sender, System.EventArgs e)
	{	
		//	Cast args.
		AlertEventArgs args = (AlertEventArgs)e;
		
		//	Cancel button.
		if(args.buttonIndex == 0)
		{	
			//	Update audio.
			PlayAudio(false);
		}
		//	Buy Coins button.
		else if(args.buttonIndex == 1)
		{
			//	Show credits menu.
			MenuNav.Instance.BringInCredits();
			// Reports which screen opened the coin shop; this path is the failed-unlock one.
			NPFlurryController.ReportPieChartEvent("CoinShop From", "Location", "UnlockFailed");
		}
	}
}
