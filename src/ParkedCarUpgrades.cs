/*
 * Replaces placeholder parked cars with vehicles bought in the shop. If the sports vehicle is
 * selected, every object in the first list is swapped, and the second list is swapped in the same
 * way for the luxury one.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParkedCarUpgrades : MonoBehaviour 
{
	public List<GameObject> UpgradeListOne;
	public List<GameObject> UpgradeListTwo;
	
	void Start () 
	{
		if ( ShopItemHandler.Instance.IsVehicleSelected( VehicleType.Sports ) )
		{
			foreach ( GameObject UpgradeObject in UpgradeListOne )
			{
				UpgradeObject.SetActiveRecursively( false );
				// Each replacement is loaded by resource path, placed at the placeholder's
				// position and turned 270 degrees about Y. The placeholder is then destroyed.
				GameObject go = (GameObject)Instantiate( Resources.Load( "Vehicles/Sports" ), UpgradeObject.transform.position, Quaternion.identity );
				go.transform.Rotate( 0.0f, 270.0f, 0.0f );
				Destroy( UpgradeObject );
			}
		}
		
		if ( ShopItemHandler.Instance.IsVehicleSelected( VehicleType.Luxury ) )
		{
			foreach ( GameObject UpgradeObject in UpgradeListTwo )
			{
				UpgradeObject.SetActiveRecursively( false );
				GameObject go = (GameObject)Instantiate( Resources.Load( "Vehicles/Luxury" ), UpgradeObject.transform.position, Quaternion.identity );
				go.transform.Rotate( 0.0f, 270.0f, 0.0f );
				Destroy( UpgradeObject );
			}
		}
	}
}
