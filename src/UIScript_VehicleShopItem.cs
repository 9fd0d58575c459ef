using UnityEngine;

/// <summary>
/// Class representation of a ShopItem holding vehicle data.
/// </summary>
public class UIScript_VehicleShopItem : UIScript_ShopItem 
{	
	/// <summary>
	/// Forces the level sentinel so a vehicle item never takes the level branch, even if LevelType
	/// was set in the inspector.
	/// </summary>
	protected override void Awake ()
	{
		// Must run before base.Awake, which reads both type fields to pick the item type.
		LevelType = ShopItemHandler.Levels.MAX;
		base.Awake ();
	}
	
}
