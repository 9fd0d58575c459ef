/*
 * Button handlers for the store screens: each reports a tap event to analytics, then asks the
 * PurchaseManager singleton to buy one product id. The handlers only start the purchase; coins,
 * bombs and unlocks are granted later by PurchaseManager when the store reports success. Bomb
 * buttons switch to the offer product ids while the bomb offer is showing, and coin buttons choose
 * the analytics category by whether a popup is open.
 */
using UnityEngine;

public class UIScript_IAP : MonoBehaviour {
	
	public void UnlockAll(){

		NPFlurryController.ReportPieChartEvent("Unlock All Push", "Unlock All", "Standard");
		
		// Purchase returns early while InPurchase is set, and on Google it sends nothing until
		// billing is reported available, so a tap can end here with no request made.
		PurchaseManager.Instance.Purchase(PurchaseManager.Instance.PIUnlockAll1);
		
	}
	
	public void UnlockAllWithTap(){
		
		NPFlurryController.ReportPieChartEvent("Unlock All Push", "Unlock All", "WithBombs");
		
		PurchaseManager.Instance.Purchase(PurchaseManager.Instance.PIUnlockAll2);
	}
	
	public void UnlockLevels(){
		
		NPFlurryController.ReportSingleEvent("Store UnlockAllLevels");
		
		PurchaseManager.Instance.Purchase(PurchaseManager.Instance.PILevelAll);
	}
	
	public void TapsplosionOne(){
		// 500

		if (ShopItemHandler.Instance.bombState == ShopItemHandler.BombOfferState.Show) {
			// While the bomb offer state is Show, this button buys the offer product, which
			// PurchaseManager grants as 750 uses instead of 500.
			NPFlurryController.ReportPieChartEvent("BombShop FoL Actions", "Offer Tapped", PurchaseManager.Instance.PITapsplosionsOffer1);
			
			PurchaseManager.Instance.Purchase(PurchaseManager.Instance.PITapsplosionsOffer1);
		} else {
			NPFlurryController.ReportPieChartEvent("BombShop Actions", "Offer Tapped", PurchaseManager.Instance.PITapsplosions1);
			
			PurchaseManager.Instance.Purchase(PurchaseManager.Instance.PITapsplosions1);
		}
		
	}
	
	public void TapsplosionTwo(){
		// 2500
		
		if (ShopItemHandler.Instance.bombState == ShopItemHandler.BombOfferState.Show) {
			// Same offer switch as TapsplosionOne: the offer product grants 3,750 uses instead of
			// 2,500.
			NPFlurryController.ReportPieChartEvent("BombShop FoL Actions", "Offer Tapped", PurchaseManager.Instance.PITapsplosionsOffer2);
			
			PurchaseManager.Instance.Purchase(PurchaseManager.Instance.PITapsplosionsOffer2);
		} else {
			NPFlurryController.ReportPieChartEvent("BombShop Actions", "Offer Tapped", PurchaseManager.Instance.PITapsplosions2);
			
			PurchaseManager.Instance.Purchase(PurchaseManager.Instance.PITapsplosions2);
		}
	}
	
	public void TapsplosionThree(){
		// Unlimited
		
		NPFlurryController.ReportPieChartEvent("BombShop Actions", "Offer Tapped", PurchaseManager.Instance.PITapsplosions3);
		
		// The unlimited product has no offer variant; on success it sets an unlock flag instead of
		// adding a count.
		PurchaseManager.Instance.Purchase(PurchaseManager.Instance.PITapsplosions3);
	}
	
	public void CreditsOne(){
		// 65,000
		
		if (PopupManager.Instance.CurrentPopup) {
			// An open popup files the tap under the FoL category, and PurchaseManager applies the
			// same test when it reports the success.
			NPFlurryController.ReportPieChartEvent("CoinShop FoL Actions", "OfferTapped", PurchaseManager.Instance.PICredits1);
		} else {
			NPFlurryController.ReportPieChartEvent("CoinShop Actions", "OfferTapped", PurchaseManager.Instance.PICredits1);
		}
		
		Debug.Log ("Credits one tapped");
		PurchaseManager.Instance.Purchase(PurchaseManager.Instance.PICredits1);
	}
	
	public void CreditsTwo(){
		// 225,000
		
		if (PopupManager.Instance.CurrentPopup) {
			NPFlurryController.ReportPieChartEvent("CoinShop FoL Actions", "OfferTapped", PurchaseManager.Instance.PICredits2);
		} else {
			NPFlurryController.ReportPieChartEvent("CoinShop Actions", "OfferTapped", PurchaseManager.Instance.PICredits2);
		}
		
		PurchaseManager.Instance.Purchase(PurchaseManager.Instance.PICredits2);
	}
	
	public void CreditsThree(){
		// 400,000
		
		if (PopupManager.Instance.CurrentPopup) {
			NPFlurryController.ReportPieChartEvent("CoinShop FoL Actions", "OfferTapped", PurchaseManager.Instance.PICredits3);
		} else {
			NPFlurryController.ReportPieChartEvent("CoinShop Actions", "OfferTapped", PurchaseManager.Instance.PICredits3);
		}
		
		PurchaseManager.Instance.Purchase(PurchaseManager.Instance.PICredits3);
		
	}
	
	public void CreditsFour(){
		// 850,000
		
		if (PopupManager.Instance.CurrentPopup) {
			NPFlurryController.ReportPieChartEvent("CoinShop FoL Actions", "OfferTapped", PurchaseManager.Instance.PICredits4);
		} else {
			NPFlurryController.ReportPieChartEvent("CoinShop Actions", "OfferTapped", PurchaseManager.Instance.PICredits4);
		}
		
		PurchaseManager.Instance.Purchase(PurchaseManager.Instance.PICredits4);
	}
	
	public void CreditsFive(){
		// 2,500,000
		
		if (PopupManager.Instance.CurrentPopup) {
			NPFlurryController.ReportPieChartEvent("CoinShop FoL Actions", "OfferTapped", PurchaseManager.Instance.PICredits5);
		} else {
			NPFlurryController.ReportPieChartEvent("CoinShop Actions", "OfferTapped", PurchaseManager.Instance.PICredits5);
		}
		
		PurchaseManager.Instance.Purchase(PurchaseManager.Instance.PICredits5);
	}
	
}
