using UnityEngine;

/// <summary>
/// Class representation of a ShopItem holding level data.
/// </summary>
public class UIScript_LevelShopItem : UIScript_ShopItem 
{
	/// <summary>
	/// Clears VehicleType first because base.Awake checks it before LevelType and would otherwise
	/// treat the item as a vehicle.
	/// </summary>
	protected override void Awake ()
	{
		VehicleType = VehicleType.MAX;
		base.Awake ();
	}
}
