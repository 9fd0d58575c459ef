/*
 * Maps a vehicle or level to its coin price through fixed switch tables, optionally applying a
 * discount. Both methods are static and return 0 for any type not listed.
 */
using UnityEngine;

/// <summary>
/// Holds all Shop Prices at time of writing.
/// </summary>
public class ShopPrices : MonoBehaviour {
	
	/// <summary>
	/// Returns the ShopItem Vehicle Price.
	/// </summary>
	/// <returns>The vehicle price.</returns>
	/// <param name="type">Type.</param>
	public static int GetVehiclePrice(VehicleType type, bool discount) {
		// Stays 0 for vehicle types without a case.
		int price = 0;
		
		switch(type) {
				
			// Discounts divide by 100 before multiplying, giving that percentage of the price in
			// whole coins: 1500/100=15, then 15*75=1125. In this table, prices of 15000 or less
			// keep 75 percent, FireworksTruck, JetCar and MonsterTruck keep 25 percent, and the
			// rest keep 50 percent. Dividing first would truncate a price that is not a multiple
			// of 100, but every listed price is a multiple of 100.
			case VehicleType.Bike: price = 1500; if(discount) price = (price / 100) * 75; break;
			case VehicleType.Micro: price = 5000;if(discount) price = (price / 100) * 75; break;
			case VehicleType.Taxi: price = 7500; if(discount) price = (price / 100) * 75; break;
			case VehicleType.Police: price = 10000; if(discount) price = (price / 100) * 75; break;
			case VehicleType.WhiteVan: price = 15000; if(discount) price = (price / 100) * 75; break;
			// HippieVan uses the 50 percent tier: 20000/100=200, then 200*50=10000.
			case VehicleType.HippieVan: price = 20000; if(discount) price = (price / 100) * 50; break;
			case VehicleType.Ambulance: price = 25000; if(discount) price = (price / 100) * 50; break;
			case VehicleType.Luxury: price = 30000; if(discount) price = (price / 100) * 50; break;
			case VehicleType.Sports: price = 40000; if(discount) price = (price / 100) * 50; break;
			case VehicleType.SuperLuxury: price = 50000; if(discount) price = (price / 100) * 50; break;
			case VehicleType.Limo: price = 60000; if(discount) price = (price / 100) * 50; break;
			case VehicleType.Tractor: price = 70000; if(discount) price = (price / 100) * 50; break;
			case VehicleType.FireEngine: price = 80000; if(discount) price = (price / 100) * 50; break;
			case VehicleType.FuelTanker: price = 90000; if(discount) price = (price / 100) * 50; break;
			case VehicleType.Transporter: price = 100000; if(discount) price = (price / 100) * 50; break;
			case VehicleType.Tank: price = 130000; if(discount) price = (price / 100) * 50; break;
			case VehicleType.Digger: price = 160000; if(discount) price = (price / 100) * 50; break;
			// FireworksTruck discounted: 450000/100=4500, then 4500*25=112500.
			case VehicleType.FireworksTruck: price = 450000; if(discount) price = (price / 100) * 25; break;
			case VehicleType.JetCar: price = 750000;; if (discount) price = (price / 100) * 25; break;
			case VehicleType.IceCreamVan: price = 17000; if(discount) price = (price / 100) * 50; break;
			case VehicleType.CementMixer: price = 65000; if(discount) price = (price / 100) * 50; break;
			case VehicleType.YellowCab: price = 15000; if(discount) price = (price / 100) * 75; break;
			case VehicleType.Beetle: price = 10000; if(discount) price = (price / 100) * 75; break;
			case VehicleType.AdTruck: price = 20000; if(discount) price = (price / 100) * 50; break;
			case VehicleType.BigRig: price = 20000; if(discount) price = (price / 100) * 50; break;
			case VehicleType.GeneralLee: price = 60000; if(discount) price = (price / 100) * 50; break;
			case VehicleType.HotDogVan: price = 35000; if(discount) price = (price / 100) * 50; break;
			case VehicleType.Hummer: price = 60000; if(discount) price = (price / 100) * 50; break;
			case VehicleType.LimoDark: price = 60000; if(discount) price = (price / 100) * 50; break;
			case VehicleType.DogVan: price = 40000; if(discount) price = (price / 100) * 50; break;
			case VehicleType.AmericanPolice: price = 20000; if(discount) price = (price / 100) * 50; break;
			// MonsterTruck discounted: 1000000/100=10000, then 10000*25=250000.
			case VehicleType.MonsterTruck: price = 1000000; if(discount) price = (price / 100) * 25; break;
				
		} 
			
		return price;
		
	}
		
		/// <summary>
		/// Returns the ShopItem Scene Price.
		/// </summary>
		/// <returns>The level price.</returns>
		/// <param name="type">Type.</param>
	public static int GetLevelPrice(ShopItemHandler.Levels type, bool discount)
	{
			// Any level without a case stays at 0.
			int price = 0;
			
			switch(type)
			{
				
			// Traditional and NewYork are priced at 0 with or without a discount.
			case ShopItemHandler.Levels.Traditional: price = 0; break;
			case ShopItemHandler.Levels.Classic: price = 150000; break;
			case ShopItemHandler.Levels.Historic: price = 165000; break;
			case ShopItemHandler.Levels.Tourist: price = 180000; break;
			case ShopItemHandler.Levels.NewYork: price = 0; break;
				
			}

			// The level discount halves the price with integer division after the switch: Classic
			// 150000 becomes 75000, and Historic 165000 becomes 82500.
			if(discount)
				price = price / 2;
			
			return price;
		
	}
	
}
