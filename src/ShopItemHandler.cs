/*
 * Holds the shop catalogue as a singleton list of Item values, built once in the private
 * constructor. The list has one vehicle item per VehicleType below MAX, then one level item per
 * Levels below MAX, each seeded from PlayerPrefs. Unlock and selection persist under keys
 * UnlockedItem and SelectedItem plus the item name, where 1 means set, and state changes write
 * both the key and the listed item. Level items carry VehicleType.MAX and vehicle items carry
 * Levels.MAX, which is how lookups tell them apart. Several vehicles may be selected, while
 * SelectLevel leaves only one level selected.
 */
using UnityEngine;
using System.Collections.Generic;
using DallaVo;

public sealed class ShopItemHandler : SingletonBase<ShopItemHandler>
{
	public enum BombOfferState
	{
		None = 0,
		Waiting = 1,
		Show = 2
	}

	/// <summary>
	/// MAX serves as the level count for the constructor loop and as the marker stored on vehicle
	/// items.
	/// </summary>
	public enum Levels
	{
		RandomLevel = 0,
		Traditional,
		Classic,
		Historic,
		Tourist,
		NewYork,

		MAX
	}

	public BombOfferState bombState = BombOfferState.None;

	/// <summary>
	/// Item is a struct, so the list hands out copies. Every change is made on a local copy and
	/// written back by index.
	/// </summary>
	public struct Item
	{
		public enum Category
		{
			Level,
			Vehicle,
		}

		public enum State
		{
			Selected,
			Unlocked,
			Locked
		}

		public enum Version
		{
			Original,
			NewYork
		}

		public Category	category;
		public Version	version;
		public VehicleType vehicleType;
		public Levels	levelType;
		public State	state;
		public string	name;
		public string	presentableName;
		public int		price;
		public int		discountedPrice;
	}

	// Vehicles that have been unlocked with popup windows, unlockable only once
	private VehicleType		vUnlockedThruPopup					= VehicleType.MAX;
	/// <summary>
	/// Both popup fields start at MAX, a value outside the listed vehicles and levels.
	/// </summary>
	private Levels			lUnlockedThruPopup					= Levels.MAX;

	// Currently selected Level
	private string			selectedLevel						= string.Empty;

	// Shop item containers
	private List<Item>		shopItems							= new List<Item>();

	// Cheat checkers
	private bool			unlockAll;
	private bool			unlockTaps;
	private bool			unlockAllWithTaps;
	private bool			unlockAllLevels;

	#region Constructors and accessors for the private variables

	public VehicleType VUnlockedThruPopup
	{
		get { return vUnlockedThruPopup; }
		set { vUnlockedThruPopup = value; }
	}

	public Levels LUnlockedThruPopup
	{
		get { return lUnlockedThruPopup; }
		set { lUnlockedThruPopup = value; }
	}

	public string SelectedLevel
	{
		get { return selectedLevel; }
	}

	/// <summary>
	/// Each cheat flag setter also stores 1 or 0 under its own PlayerPrefs key. The constructor
	/// reads back UnlockAll, UnlockTaps and UnlockAllWithTaps.
	/// </summary>
	public bool UnlockAllLevels
	{
		get { return unlockAllLevels; }
		set
		{
			unlockAllLevels = value;
			PlayerPrefs.SetInt("UnlockAllLevels", value ? 1 : 0);
		}
	}
	
	public bool UnlockAll
	{
		get { return unlockAll; }
		set
		{
			unlockAll = value;
			PlayerPrefs.SetInt("UnlockAll", value ? 1 : 0);
		}
	}

	public bool UnlockTaps
	{
		get { return unlockTaps; }
		set
		{
			unlockTaps = value;
			PlayerPrefs.SetInt("UnlockTaps", value ? 1 : 0);
		}
	}

	public bool UnlockAllWithTaps
	{
		get { return unlockAllWithTaps; }
		set
		{
			unlockAllWithTaps = value;
			PlayerPrefs.SetInt("UnlockAllWithTaps", value ? 1 : 0);
		}
	}

	public List<Item> ShopItems	// exposed
	{
		get { return shopItems; }
		set { shopItems = value; }
	}
	#endregion
	
	#region Private Constructor
	/// <summary>
	/// Vehicles must be listed before the default unlocks below, because those vehicle checks read
	/// the list.
	/// </summary>
	private ShopItemHandler()
	{
		// Vehicles
		for(int i = 0; i < (int)VehicleType.MAX; ++i)
		{
			Item newItem				= new Item();
			newItem.category			= Item.Category.Vehicle;
			newItem.version				= Item.Version.Original;
			newItem.levelType			= Levels.MAX;
			newItem.vehicleType			= (VehicleType)i;
			newItem.name				= newItem.vehicleType.ToString();
			newItem.price				= ShopPrices.GetVehiclePrice(newItem.vehicleType, false);
			newItem.discountedPrice		= ShopPrices.GetVehiclePrice(newItem.vehicleType, true);

			// Check if the item has already been unlocked in player data
			bool itemIsUnlocked = (PlayerPrefs.GetInt("UnlockedItem" + newItem.vehicleType.ToString()) == 1) ? true : false;
			// A vehicle is Selected only when both its UnlockedItem and SelectedItem keys are 1. A
			// SelectedItem key without the unlock is ignored.
			if(itemIsUnlocked)
			{
				// Check if the vehicle's marked as equipped in player data
				if(PlayerPrefs.GetInt("SelectedItem" + newItem.vehicleType.ToString()) == 1)
				{
					newItem.state        		= Item.State.Selected;
				}
				else
				{
					newItem.state        		= Item.State.Unlocked;
				}
			}
			else
			{
				newItem.state					= Item.State.Locked;
			}

			// Switch case for check if there is any difference between the indexing name and the presentable name
			switch(newItem.vehicleType)
			{
				// Vehicles from AdTruck onward are marked with the NewYork version. Types not
				// listed here keep their enum name as the presentable name.
				case VehicleType.ThreeWheeler:
					newItem.presentableName		= "3Wheeler";
					break;
				case VehicleType.HippieVan:
					newItem.presentableName		= "Hippie Van";
					break;
				case VehicleType.WhiteVan:
					newItem.presentableName		= "White Van";
					break;
				case VehicleType.SuperLuxury:
					newItem.presentableName		= "Super Luxury Car";
					break;
				case VehicleType.Transporter:
					newItem.presentableName		= "Car Transporter";
					break;
				case VehicleType.FireEngine:
					newItem.presentableName		= "Fire Engine";
					break;
				case VehicleType.Police:
					newItem.presentableName		= "Police Car";
					break;
				case VehicleType.FuelTanker:
					newItem.presentableName		= "Fuel Tanker";
					break;
				case VehicleType.FireworksTruck:
					newItem.presentableName		= "Fireworks Truck";
					break;
				case VehicleType.JetCar:
					newItem.presentableName		= "Jet Car";
					break;
				case VehicleType.Sports:
					newItem.presentableName		= "Sports Car";
					break;
				case VehicleType.Luxury:
					newItem.presentableName		= "Luxury Car";
					break;
				case VehicleType.Micro:
					newItem.presentableName		= "Micro Car";
					break;
				case VehicleType.IceCreamVan:
					newItem.presentableName		= "Ice Cream Van";
					break;
				case VehicleType.CementMixer:
					newItem.presentableName		= "Cement Mixer";
					break;
				case VehicleType.AdTruck:
					newItem.presentableName		= "Ad Truck";
					newItem.version				= Item.Version.NewYork;
					break;
				case VehicleType.Beetle:
					newItem.presentableName		= "Bug";
					newItem.version				= Item.Version.NewYork;
					break;
				case VehicleType.BigRig:
					newItem.presentableName		= "Big Rig";
					newItem.version				= Item.Version.NewYork;
					break;
				case VehicleType.DogVan:
					newItem.presentableName		= "Mutz Cutz";
					newItem.version				= Item.Version.NewYork;
					break;
				case VehicleType.GeneralLee:
					newItem.presentableName		= "Muscle";
					newItem.version				= Item.Version.NewYork;
					break;
				case VehicleType.HotDogVan:
					newItem.presentableName		= "Hot Dog";
					newItem.version				= Item.Version.NewYork;
					break;
				case VehicleType.Hummer:
					newItem.presentableName		= "SUV";
					newItem.version				= Item.Version.NewYork;
					break;
				case VehicleType.LimoDark:
					newItem.presentableName		= "Presidential Limo";
					newItem.version				= Item.Version.NewYork;
					break;
				case VehicleType.YellowCab:
					newItem.presentableName		= "Yellow Cab";
					newItem.version				= Item.Version.NewYork;
					break;
				case VehicleType.AmericanPolice:
					newItem.presentableName		= "US Police";
					newItem.version				= Item.Version.NewYork;
					break;
				case VehicleType.MonsterTruck:
					newItem.presentableName		= "Monster Truck";
					newItem.version				= Item.Version.NewYork;
					break;

				default:
					newItem.presentableName		= newItem.name;
					break;
			}
			//Add the new item in the container...
			shopItems.Add(newItem);
		}

		#region Levels
		// Starts as Traditional and is replaced by any level whose SelectedItem key is 1. If there
		// are several, the last one in enum order wins.
		Levels initialLevel = Levels.Traditional;
		// No level items are in the list yet, so this check is false on every run. RandomLevel and
		// Traditional get their UnlockedItem key written, and the SelectLevel inside UnlockLevel
		// finds no level item to change.
		if(!IsLevelUnlocked(Levels.Traditional) )
		{
			UnlockLevel(Levels.RandomLevel);
			UnlockLevel(Levels.Traditional);

		}
		
		// The vehicles are already listed, so these checks read real state. UnlockVehicle also
		// marks the vehicle Selected.
		if(!IsVehicleUnlocked(VehicleType.ThreeWheeler))
		{
			UnlockVehicle(VehicleType.ThreeWheeler);
		}
		if(!IsVehicleUnlocked(VehicleType.Bus))
		{
			UnlockVehicle(VehicleType.Bus);
		}
		// For the same reason, NewYork gets its unlock key written on every run, and this
		// SelectLevel changes no item.
		if(!IsLevelUnlocked(Levels.NewYork))
		{
			UnlockLevel(Levels.NewYork);
			SelectLevel(Levels.Traditional);
		}

		for(int i = 0; i < (int)Levels.MAX; ++i)
		{
			Item newItem				= new Item();
			newItem.category			= Item.Category.Level;
			newItem.vehicleType			= VehicleType.MAX;
			newItem.levelType			= (Levels)i;
			// Both names start as the enum name. The switch below renames three levels.
			newItem.name				= newItem.presentableName				= newItem.levelType.ToString();
			newItem.price				= ShopPrices.GetLevelPrice(newItem.levelType, false);
			newItem.discountedPrice		= ShopPrices.GetLevelPrice(newItem.levelType, true);

			bool itemIsUnlocked = (PlayerPrefs.GetInt("UnlockedItem" + newItem.levelType.ToString()) == 1) ? true : false;
			if(itemIsUnlocked)
			{
				if(PlayerPrefs.GetInt("SelectedItem" + newItem.levelType.ToString()) == 1)
				{
					// A selected level's state is left at the struct default, which is Selected
					// because it is the first State member.
					initialLevel			= newItem.levelType;
				}
				else
				{
					newItem.state        	= Item.State.Unlocked;
				}
			}
			else
			{
				newItem.state				= Item.State.Locked;
			}

			switch(newItem.levelType)
			{
				case Levels.Classic:
					newItem.presentableName		= "Classic Scene";
					break;
				case Levels.Historic:
					newItem.presentableName		= "Historic Scene";
					break;
				case Levels.Tourist:
					newItem.presentableName		= "Tourist Scene";
					break;
			}
			//Add the new item in the container...
			shopItems.Add(newItem);
		}
		
		// Applies the selection to the now complete list, resetting every other unlocked level to
		// Unlocked.
		SelectLevel(initialLevel);
		#endregion Levels
		
		int z = PlayerPrefs.GetInt("UnlockAll");
		unlockAll = (z == 0) ? false : true;
		
		int y = PlayerPrefs.GetInt("UnlockTaps");
		unlockTaps = (y == 0) ? false : true;
		
		int x = PlayerPrefs.GetInt("UnlockAllWithTaps");
		unlockAllWithTaps = (x == 0) ? false : true;

		// Called here for its side effect of sorting the list by price. The returned count is
		// discarded.
		AffordableItems();
	}
	#endregion
	
	/// <summary>
	/// Bubble-sorts shopItems by ascending price, then returns how many locked items with a
	/// positive price cost less than the current currency.
	/// </summary>
	public int AffordableItems()
	{
		bool complete = false;

		//This is the actual sorting algorithm for the shop
		//Objective is to sort the items based on price. Use the shopItems container.
		do
		{
			// Counts adjacent pairs already in order, and a pass where all Count-1 pairs are in
			// order ends the loop. Swapping only on strictly greater keeps equal prices in their
			// order. An empty or single-item list finishes after one pass.
			int isSortedCount = 0;
			for(int i = 1; i < ShopItems.Count; ++i)
			{
				if(ShopItems[i-1].price > ShopItems[i].price)
				{
					Item temp = ShopItems[i-1];
					ShopItems[i-1] = ShopItems[i];
					ShopItems[i] = temp;
				}
				else
				{
					++isSortedCount;
				}
			}
			
			if(isSortedCount >= ShopItems.Count - 1)
			{
				complete = true;
			}
		}while(!complete);

		int affordable = DallaVo.CurrencyManager.GetCurrency();

		//reset the number of affordable items back to zero
		int affordableCount = 0;
		for(int i = 0; i < shopItems.Count; ++i)
		{
			// Currency must exceed the price. With 500 currency, an item priced 500 is not counted
			// but one priced 499 is.
			if( (DallaVo.CurrencyManager.GetCurrency() - shopItems[i].price) > 0)
			{
				if(shopItems[i].price > 0) //free test
				{
					if(shopItems[i].state == Item.State.Locked)
					{
						affordableCount += 1;
					}
				}
			}
		}
		
		return affordableCount;
	}

	
	#region Container functions
	
	// Helper function to make unlocking a vehicle basic
	// Just call this function to set the vehicle as "Selected"
	public void UnlockVehicle(VehicleType type)
	{
		PlayerPrefs.SetInt("UnlockedItem" + type.ToString(), 1);
		SelectVehicle(type, true);
	}

	// Helper function to make unlocking a level basic
	// Just call this function to set the level as "Selected"
	public void UnlockLevel(Levels type)
	{
		PlayerPrefs.SetInt("UnlockedItem" + type.ToString(), 1);
		SelectLevel(type);
	}

	// Return the current data of the vehicle
	public Item GetVehicle(VehicleType type)
	{
		// Falls back to the first list item when nothing matches, and an empty list throws. The
		// loop keeps the last match, and VehicleType.MAX matches the level items.
		Item returnValue = ShopItems[0];
		for(int i = 0; i < shopItems.Count; ++i)
		{
			if(shopItems[i].vehicleType == type)
			{
				returnValue = shopItems[i];
			}
		}
		return returnValue;
	}
	
	// Return the current data of the level
	public Item GetLevel(Levels type)
	{
		// Same fallback as GetVehicle. Levels.MAX matches the vehicle items.
		Item returnValue = ShopItems[0];
		for(int i = 0; i < shopItems.Count; ++i)
		{
			if(shopItems[i].levelType == type)
			{
				returnValue = shopItems[i];
			}
		}
		return returnValue;
	}

	// Sets the vehicle as "Selected"
	public void SelectVehicle(VehicleType type, bool selected)
	{
		// Changes only the named vehicle. It neither checks the unlock nor clears other selected
		// vehicles.
		for(int i = 0; i < shopItems.Count; ++i)
		{
			if(shopItems[i].vehicleType == type)
			{
				Item temp = shopItems[i];
				if(selected)
				{
					PlayerPrefs.SetInt("SelectedItem" + type.ToString(), 1);
	    			temp.state        = Item.State.Selected;
				}
				else
				{
					PlayerPrefs.SetInt("SelectedItem" + type.ToString(), 0);
	    			temp.state        = Item.State.Unlocked;
				}
				shopItems[i] = temp;
			}
		}
	}
	
	// Sets the "Selected" level
	public void SelectLevel(Levels type)
	{
		for(int i = 0; i < shopItems.Count; ++i)
		{
			// Skips vehicle items, which carry Levels.MAX.
			if(shopItems[i].levelType != Levels.MAX)
			{
				Item temp = shopItems[i];
				
				if(temp.levelType == type)
				{							
					PlayerPrefs.SetInt("SelectedItem" + type.ToString(), 1);
	    			temp.state        = Item.State.Selected;
					selectedLevel = type.ToString();
					NPFlurryController.ReportPieChartEvent("Store Scenes", "Selected", type.ToString());
				}
				else
				{
					if(temp.state == Item.State.Selected)
					{
						NPFlurryController.ReportPieChartEvent("Store Scenes", "Deselected", temp.levelType.ToString());
					}
					
					// Locked levels stay Locked and keep their key. A previously selected level
					// counts as unlocked and is reset.
					if(IsLevelUnlocked(temp.levelType))
					{
						PlayerPrefs.SetInt("SelectedItem" + temp.levelType.ToString(), 0);
	    				temp.state        = Item.State.Unlocked;
					}
				}
				shopItems[i] = temp;
			}
		}
	}

	// Toggles the vehicle between "Selected" and "Unlocked"
	public void ToggleSelectedVehicle(VehicleType type)
	{
		for(int i = 0; i < shopItems.Count; ++i)
		{
			if(shopItems[i].vehicleType == type)
			{
				Item temp = shopItems[i];
				// Any state other than Selected, Locked included, becomes Selected.
				if(shopItems[i].state == Item.State.Selected)
				{
					PlayerPrefs.SetInt("SelectedItem" + type.ToString(), 0);
					temp.state		= Item.State.Unlocked;
					NPFlurryController.ReportPieChartEvent("Store Vehicles", "Deselected", temp.vehicleType.ToString());
				}
				else
				{
					PlayerPrefs.SetInt("SelectedItem" + type.ToString(), 1);
					NPFlurryController.ReportPieChartEvent("Store Vehicles", "Selected", temp.vehicleType.ToString());
					temp.state		= Item.State.Selected;
				}
				shopItems[i] = temp;
			}
		}
	}

	// Returns the vehicle unlock state
	public bool IsVehicleUnlocked(VehicleType type)
	{
		for(int i = 0; i < shopItems.Count; ++i)
		{
			if(shopItems[i].vehicleType == type)
			{
				// The first matching item decides, and Selected counts as unlocked. A type with no
				// item gives false.
				if(shopItems[i].state == Item.State.Unlocked || shopItems[i].state == Item.State.Selected)
				{
					return true;
				}
				return false;
			}
		}
		return false;
	}
	
	// Returns the vehicle selection state
	// 'true' means the 'Vehicle' has been selected
	public bool IsVehicleSelected(VehicleType type)
	{
		for(int i = 0; i < shopItems.Count; ++i)
		{
			if(shopItems[i].vehicleType == type)
			{
				if(shopItems[i].state == Item.State.Selected)
				{
					return true;
				}
				return false;
			}
		}
		return false;
	}
	
	// Returns the level unlock state
	public bool IsLevelUnlocked(Levels type)
	{
		for(int i = 0; i < shopItems.Count; ++i)
		{
			if(shopItems[i].levelType == type)
			{
				if(shopItems[i].state == Item.State.Unlocked || shopItems[i].state == Item.State.Selected)
				{
					return true;
				}
				return false;
			}
		}
		return false;
	}
	
	// Returns the level selection state
	// 'true' means the 'Level' has been selected
	public bool IsLevelSelected(Levels type)
	{
		for(int i = 0; i < shopItems.Count; ++i)
		{
			if(shopItems[i].levelType == type)
			{
				if(shopItems[i].state == Item.State.Selected)
				{
					return true;
				}
				return false;
			}
		}
		return false;
	}
	
	#endregion container functions
	
	#region Cheats
	
	public void SetUnlockAll()
	{
		UnlockAll = true;
		// SetActiveRecursively(false) deactivates the unlock-all button together with its
		// children.
		UIController_Menu.Instance.UnlockAllButton.SetActiveRecursively(false);
		
		// Keys use the item name, which equals the enum name the constructor reads. Vehicles all
		// become Selected. Level items, which carry VehicleType.MAX, become Unlocked unless
		// already Selected.
		for(int i = 0; i < shopItems.Count; ++i)
		{
			Item temp = shopItems[i];
			PlayerPrefs.SetInt("UnlockedItem" + temp.name, 1);
			if(temp.vehicleType != VehicleType.MAX)
			{
				PlayerPrefs.SetInt("SelectedItem" + temp.name, 1);
				temp.state = Item.State.Selected;
			}
			else if(temp.state != Item.State.Selected)
			{
				temp.state = Item.State.Unlocked;
			}
			
			shopItems[i] = temp;
		}
	}
	
	public void SetUnlockTaps()
	{
		// The chained assignment first persists UnlockTaps through its setter, then turns on
		// unlimited taps.
		PowerupManager.Instance.UnlimitedTaps = UnlockTaps = true;
	}
	
	public void SetUnlockAllWithTaps()
	{
		SetUnlockAll();
		SetUnlockTaps();
	}

	public void UnlockLevels()
	{
		UnlockAllLevels = true;
		
		for(int i = 0; i < shopItems.Count; ++i)
		{
			Item temp = shopItems[i];
			// Only level items are touched, and the selected level keeps its state.
			if(temp.levelType != Levels.MAX)
			{
				PlayerPrefs.SetInt("UnlockedItem" + temp.name, 1);
				if(temp.state != Item.State.Selected)
				{
					temp.state = Item.State.Unlocked;
				}
				
				shopItems[i] = temp;
			}
		}
	}
	
	#endregion Cheats
}
