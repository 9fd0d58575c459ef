/*
 * Singleton that runs in-app purchases against either the Google Play store or the Amazon store,
 * picked by AppController's market. Start subscribes to the chosen store's callbacks, and
 * RetrieveProducts requests product data and then syncs the player's owned non-consumables.
 * Purchase only sends a request; the store's success callback later routes the product id through
 * PurchaseSuccessful, which grants coins, bomb uses or unlocks, reports analytics and persists a
 * purchase-made flag. Awake keeps one instance alive across scenes and reloads that flag.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Prime31;
using com.amazon.device.iap.cpt;

public class PurchaseManager : MonoBehaviour {
	
	/// <summary>
	/// Set by the Awake of the first component to wake, either one placed in a scene or one created
	/// by the Instance getter.
	/// </summary>
	private static volatile PurchaseManager _instance;
	private static object _lock = new object();
	
	private bool IABavailable = false;
	
	/// <summary>
	/// Persisted as 1 under the PlayerPrefs key PurchaseMade; Awake restores it and
	/// PurchaseSuccessful sets it on the first grant.
	/// </summary>
	private bool purchaseMade;
	private bool purchaseSuccess = false;
	
	/// <summary>
	/// Purchase refuses to start while this is true; only the public InPurchase setter changes it.
	/// </summary>
	private bool inPurchase = false;
	
		// Products

	public string PICredits1 = "com.dallavo.trafficpanic4.credits1";
	public string PICredits2 = "com.dallavo.trafficpanic4.credits2";
	public string PICredits3 = "com.dallavo.trafficpanic4.credits3";
	public string PICredits4 = "com.dallavo.trafficpanic4.credits4";
	public string PICredits5 = "com.dallavo.trafficpanic4.credits5";
	
	public string PITapsplosions1 = "com.dallavo.trafficpanic4.tapsplosions";
	public string PITapsplosions2 = "com.dallavo.trafficpanic4.tapsplosions1";
	public string PITapsplosions3 = "com.dallavo.trafficpanic4.tapsplosions2";
	public string PITapsplosionsOffer1 = "com.dallavo.trafficpanic4.tapsplosionsoffer1";
	public string PITapsplosionsOffer2 = "com.dallavo.trafficpanic4.tapsplosionsoffer2";
	
	public string PILevelAll = "com.dallavo.trafficpanic4.levelall";
	public string PIUnlockAll1 = "com.dallavo.trafficpanic4.unlockall";
	public string PIUnlockAll2 = "com.dallavo.trafficpanic4.unlockall1";
	
	/// <summary>
	/// Maps product ids to the names shown in the success alert; RetrieveProducts fills it.
	/// </summary>
	Dictionary<string, string> presentableNames = new Dictionary<string, string>();
	
	/// <summary>
	/// Private, so other code cannot construct it with new; instances come from AddComponent in
	/// Instance or from a scene object.
	/// </summary>
	PurchaseManager () {}

	private IAmazonIapV2 amazonIapService {
		get {
			return AmazonIapV2Impl.Instance;
		}
	}
	
	public bool PurchaseMade { 
		get {
			return purchaseMade;
		}
	}
	
	public bool PurchaseSuccess {
		get {
			return purchaseSuccess;
		}
		set {
			purchaseSuccess = value;
		}
	}
	
	public bool InPurchase {
		get {
			return inPurchase;
		}
		set {
			inPurchase = value;
		}
	}
	
	private void RetrieveProducts(){
		// All thirteen product ids sent to the store; the Google request receives this same array
		// as both of its id arguments.
		string[] productIds = {PICredits1, PICredits2, PICredits3, PICredits4, PICredits5, PITapsplosions1, PITapsplosions2, PITapsplosions3, PITapsplosionsOffer1, PITapsplosionsOffer2, PILevelAll, PIUnlockAll1, PIUnlockAll2};
		
		presentableNames.Add(PICredits1, "65,000 Coins");
		presentableNames.Add(PICredits2, "225,000 Coins");
		presentableNames.Add(PICredits3, "400,000 Coins");
		presentableNames.Add(PICredits4, "850,000 Coins");
		presentableNames.Add(PICredits5, "2,500,000 Coins");
		
		presentableNames.Add(PITapsplosions1, "500 Tap Bombs");
		presentableNames.Add(PITapsplosions2, "2,500 Tap Bombs");
		presentableNames.Add(PITapsplosions3, "Unlimited Tap Bombs");
		presentableNames.Add(PITapsplosionsOffer1, "750 Tap Bombs");
		presentableNames.Add(PITapsplosionsOffer2, "3,750 Tap Bombs");
		
		presentableNames.Add(PILevelAll, "Unlock All Scenes");
		presentableNames.Add(PIUnlockAll1, "Unlock All Scenes and Vehicles");
		presentableNames.Add(PIUnlockAll2, "Unlock All Scenes, Vehicles + Unlimited Tap Bombs");
		
		// Amazon and Google use a similar interface - Platforms differ only in two areas : 
		// 1. The setup process
		// 2. The code required once a product is received

		if (AppController.Instance.GetMarket == AppController.Market.Amazon) {
			// Amazon - This fetches the product information (desc, cost) from the Amazon Store. It then checks transactional receipts to check if 
			// non-consumables have been fulfilled.
			SkusInput input = new SkusInput();
			input.Skus = productIds.ToList();
			// First fetch the products
			GetProductDataResponseDelegate pdrd  = new GetProductDataResponseDelegate(delegate(GetProductDataResponse productDataResponse) {
				// Then get transactional data
                GetPurchaseUpdatesResponseDelegate delegatePUR = new GetPurchaseUpdatesResponseDelegate(delegate (GetPurchaseUpdatesResponse purchaseUpdatesResponse) {
					FulfilAmazonPurchases(purchaseUpdatesResponse.Receipts);
				});
				// The updates listener is added before GetPurchaseUpdates is called, so the
				// response has a handler when it arrives; Reset set to true asks for the full
				// receipt history, not only the changes since the last request.
				amazonIapService.AddGetPurchaseUpdatesResponseListener(delegatePUR);
				ResetInput input2 = new ResetInput();
				input2.Reset = true;
				amazonIapService.GetPurchaseUpdates(input2);
			});
			amazonIapService.AddGetProductDataResponseListener(pdrd);
			amazonIapService.GetProductData(input);
		} else {
			// Google - This fetches the product information (desc, cost) from the Google Store. It then checks transactional receipts to check if 
			// non-consumables have been fulfilled.
			Action<List<IAPProduct>> productListReceivedEvent = delegate(List<IAPProduct> receivedProductList) {
				// Get purchases
				// Sync
				CheckSyncGoogleNonConsumables();
			};
			
			Debug.Log("Requesting Google product data");
			
			// When the product list arrives, the callback syncs owned non-consumables from the
			// plugin's stored purchase list.
			IAP.requestProductData(productIds, productIds, productListReceivedEvent);
			
		}
	}
	
	/// <summary>
	/// The four products that are owned rather than used up: both unlock-all bundles, the level
	/// unlock and unlimited bombs. SyncNonConsumablePurchases acts on the same four.
	/// </summary>
	private string[] NonConsumableProductIds {
		get {
			return new string[] {PIUnlockAll1, PIUnlockAll2, PILevelAll, PITapsplosions3};
		}
	}
	
	void CheckSyncGoogleNonConsumables() {
		// Google - Sync non-consumables.
		List<GooglePurchase> purchases = IAP.androidPurchasedItems;
		Debug.Log("Found " + purchases.Count + " Google purchases");
		
		List<string> purchaseIds = purchases.Select(p => p.productId).ToList();

		SyncNonConsumablePurchases(purchaseIds);		
	}
	
	private void FulfilAmazonPurchases(List<PurchaseReceipt> purchaseReceipts) {
		
		Debug.Log("Amazon Purchases. " + purchaseReceipts.Count + " outstanding receipts");

		// Consumable receipts still listed here were never granted, so they are granted now with
		// silentPurchase true. Every receipt, consumable or not, is then reported as fulfilled.
		foreach (PurchaseReceipt purchaseReceipt in purchaseReceipts) {
			if (purchaseReceipt.ProductType == "CONSUMABLE") {
				PurchaseSuccessful(purchaseReceipt.Sku, true);
				Debug.Log("Consumable - " + purchaseReceipt.Sku + " was never fulfilled. Fulfilling now");
			}
				
			Debug.Log ("Fulfilling " + purchaseReceipt.Sku);
			NotifyAmazonPurchaseIsFulfilled(purchaseReceipt.ReceiptId);
		}

		// Get List of Product IDs
		List<string> purchaseIds = purchaseReceipts.Select(p => p.Sku).ToList();
		// All SKUs, consumables included, go to the sync, which ignores any id outside the four
		// non-consumables.
		SyncNonConsumablePurchases(purchaseIds);
	}
	
	/// <summary>
	/// Re-applies ownership for each stored id. The unlock-all bundles also dismiss the unlock
	/// prompt, while the level unlock and unlimited bombs only set their flags. A duplicate id
	/// repeats the same call.
	/// </summary>
	private void SyncNonConsumablePurchases(List<string> allStoredPurchaseIds) {
		foreach (string s in allStoredPurchaseIds) {
			
			Debug.Log ("Google purchase: " + s);
			
			if (s == PIUnlockAll1) {
				ShopItemHandler.Instance.SetUnlockAll();
				MenuNav.Instance.DismissUnlock();
			} else if (s == PIUnlockAll2) {
				ShopItemHandler.Instance.SetUnlockAllWithTaps();
				MenuNav.Instance.DismissUnlock();
			} else if (s == PILevelAll) {
				ShopItemHandler.Instance.UnlockLevels();
			} else if (s == PITapsplosions3)
			{
				ShopItemHandler.Instance.SetUnlockTaps();
			}
		}
	}

	
	
	public void StartSpinnerCoroutine(){
		StartCoroutine(ShowSpinner());
	}
	
	IEnumerator ShowSpinner(){

		yield return new WaitForSeconds(.2f);			
	
	}
	
	/// <summary>
	/// Google's purchase-success handler grants through the same path as Amazon, with
	/// silentPurchase left false.
	/// </summary>
	void purchaseSuccessfulGoogle(GooglePurchase googlePurchase) {
			PurchaseSuccessful(googlePurchase.productId);
	}
	
	private void NotifyAmazonPurchaseIsFulfilled(string receiptId) {
		// Once a purchase has made sure it has been granted to the user, Amazon must be informed.
			
		// Calling this on consumables is as good as calling Consume()
				
			NotifyFulfillmentInput input = new NotifyFulfillmentInput();
			input.ReceiptId = receiptId;
			input.FulfillmentResult = "FULFILLED";
			amazonIapService.NotifyFulfillment(input);	
	}
	
	/// <summary>
	/// Cached so that one delegate instance is built, lazily, on the first access of the property
	/// below and reused after that.
	/// </summary>
	private PurchaseResponseDelegate amazonPurchaseResponseDelegate;
	private PurchaseResponseDelegate AmazonPurchaseResponseDelegate {
		get {
			if (amazonPurchaseResponseDelegate == null) {
				PurchaseResponseDelegate localPurchaseResponseDelegate = new PurchaseResponseDelegate(delegate(PurchaseResponse purchaseResponse) {
					if (purchaseResponse == null) {
						Debug.Log("Purchase response is null. Exiting notify");
						return;
					}
					
					// A status other than SUCCESSFUL, or a success without a receipt, grants
					// nothing, so failed or cancelled purchases end here with only a log line.
					if (purchaseResponse.Status != "SUCCESSFUL" || purchaseResponse.PurchaseReceipt == null) {
						Debug.Log("Purchase response status is " + purchaseResponse.Status + ". Exiting notify");
						return;
					}
					
                    // Amazon is told the item is fulfilled before the grant runs. Direct purchases
                    // pass no silentPurchase value, so it stays false.
                    NotifyAmazonPurchaseIsFulfilled(purchaseResponse.PurchaseReceipt.ReceiptId);
					PurchaseSuccessful(purchaseResponse.PurchaseReceipt.Sku);
				});
				
				amazonPurchaseResponseDelegate = localPurchaseResponseDelegate;
			}
			return amazonPurchaseResponseDelegate;
		} 
	}
	
	/// <summary>
	/// Grants the product named by productIdentifier: each coin pack adds a fixed amount, bomb
	/// packs add uses, and the unlock products set flags in ShopItemHandler. An id that matches no
	/// branch grants nothing but still sets the purchase flags below. For example, PICredits3 adds
	/// 400,000 coins and is filed under CoinShop FoL Actions when a popup is open, otherwise under
	/// CoinShop Actions.
	/// </summary>
	private void PurchaseSuccessful(string productIdentifier, bool silentPurchase = false) {
		
		if(productIdentifier == PICredits1){
			
			if (PopupManager.Instance.CurrentPopup) {
				NPFlurryController.ReportPieChartEvent("CoinShop FoL Actions", "Purchase Success", Instance.PICredits1);
			} else {
				NPFlurryController.ReportPieChartEvent("CoinShop Actions", "Purchase Success", PICredits1);
			}
			NPFlurryController.ReportPieChartEvent("PurchaseSuccess", "Credits", PICredits1);
			
			DallaVo.CurrencyManager.AddCurrency(65000);
			
		}else if(productIdentifier == PICredits2){
			
			if (PopupManager.Instance.CurrentPopup) {
				NPFlurryController.ReportPieChartEvent("CoinShop FoL Actions", "Purchase Success", Instance.PICredits2);
			} else {
				NPFlurryController.ReportPieChartEvent("CoinShop Actions", "Purchase Success", PICredits2);
			}
			NPFlurryController.ReportPieChartEvent("PurchaseSuccess", "Credits", PICredits2);
			
			DallaVo.CurrencyManager.AddCurrency(225000);
			
		}else if(productIdentifier == PICredits3){
			
			if (PopupManager.Instance.CurrentPopup) {
				NPFlurryController.ReportPieChartEvent("CoinShop FoL Actions", "Purchase Success", Instance.PICredits3);
			} else {
				NPFlurryController.ReportPieChartEvent("CoinShop Actions", "Purchase Success", PICredits3);
			}
			NPFlurryController.ReportPieChartEvent("PurchaseSuccess", "Credits", PICredits3);
			
			DallaVo.CurrencyManager.AddCurrency(400000);
			
		}else if(productIdentifier == PICredits4){

			if (PopupManager.Instance.CurrentPopup) {
				NPFlurryController.ReportPieChartEvent("CoinShop FoL Actions", "Purchase Success", Instance.PICredits4);
			} else {
				NPFlurryController.ReportPieChartEvent("CoinShop Actions", "Purchase Success", PICredits4);
			}
			NPFlurryController.ReportPieChartEvent("PurchaseSuccess", "Credits", PICredits4);
			
			DallaVo.CurrencyManager.AddCurrency(850000);
			
		}else if(productIdentifier == PICredits5){
			
			if (PopupManager.Instance.CurrentPopup) {
				NPFlurryController.ReportPieChartEvent("CoinShop FoL Actions", "Purchase Success", Instance.PICredits5);
			} else {
				NPFlurryController.ReportPieChartEvent("CoinShop Actions", "Purchase Success", PICredits5);
			}
			NPFlurryController.ReportPieChartEvent("PurchaseSuccess", "Credits", PICredits5);
			
			DallaVo.CurrencyManager.AddCurrency(2500000);
			
		}else if(productIdentifier == PITapsplosions1){
			
			// Regular bomb packs are filed under BombShop Actions, and the offer ids further down
			// under BombShop FoL Actions.
			PowerupManager.Instance.AddUses(500);
			NPFlurryController.ReportPieChartEvent("BombShop Actions", "Purchase Success", PITapsplosions1);
			NPFlurryController.ReportPieChartEvent("PurchaseSuccess", "Taplosives", PITapsplosions1);
			
		}else if(productIdentifier == PITapsplosions2){
			
			
			PowerupManager.Instance.AddUses(2500);
			NPFlurryController.ReportPieChartEvent("BombShop Actions", "Purchase Success", PITapsplosions2);
			NPFlurryController.ReportPieChartEvent("PurchaseSuccess", "Taplosives", PITapsplosions2);

		}else if(productIdentifier == PITapsplosions3){
			
			// Unlimited bombs set an unlock flag instead of adding a count, which is why the sync
			// treats this product as owned.
			ShopItemHandler.Instance.SetUnlockTaps();
			NPFlurryController.ReportPieChartEvent("BombShop Actions", "Purchase Success", PITapsplosions3);
			NPFlurryController.ReportPieChartEvent("PurchaseSuccess", "Taplosives", PITapsplosions3);
			
		}else if(productIdentifier == PITapsplosionsOffer1){
			
			PowerupManager.Instance.AddUses(750);
			NPFlurryController.ReportPieChartEvent("BombShop FoL Actions", "Purchase Success", PITapsplosionsOffer1);
			NPFlurryController.ReportPieChartEvent("PurchaseSuccess", "Taplosives", PITapsplosionsOffer1);
			
		}else if(productIdentifier == PITapsplosionsOffer2){
			
			PowerupManager.Instance.AddUses(3750);
			NPFlurryController.ReportPieChartEvent("BombShop FoL Actions", "Purchase Success", PITapsplosionsOffer2);
			NPFlurryController.ReportPieChartEvent("PurchaseSuccess", "Taplosives", PITapsplosionsOffer2);
		
		}else if(productIdentifier == PILevelAll){
			
			NPFlurryController.ReportPieChartEvent("PurchaseSuccess", "Scene", "All");
			
			ShopItemHandler.Instance.UnlockLevels();
			
		}else if(productIdentifier == PIUnlockAll1){
			
			NPFlurryController.ReportPieChartEvent("PurchaseSuccess", "UnlockAll", "Amount");
			
			ShopItemHandler.Instance.SetUnlockAll();
			MenuNav.Instance.DismissUnlock();
			
		}else if(productIdentifier == PIUnlockAll2){
			
			NPFlurryController.ReportPieChartEvent("PurchaseSuccess", "UnlockAllWithTap", "Amount");
			
			ShopItemHandler.Instance.SetUnlockAllWithTaps();
			MenuNav.Instance.DismissUnlock();
			
		}
		
		// Written only once: the first grant stores 1 under PurchaseMade, and later grants skip
		// the write.
		if(!purchaseMade){
			
			PlayerPrefs.SetInt("PurchaseMade", 1);
			purchaseMade = true;
			
		}
		
		PlayerPrefs.Save();
		
		// Stays true until it is cleared through the PurchaseSuccess setter; nothing in this class
		// resets it.
		purchaseSuccess = true;
		
		// Only calls with silentPurchase true, which in this class come from the Amazon receipt
		// backlog, show the alert, may open the shop offer popup and report the purchase.
		if (silentPurchase) {
		
		string presentableName = string.Empty;
			
			if (presentableNames.ContainsKey(productIdentifier))
			{
				presentableNames.TryGetValue(productIdentifier, out presentableName);
				
			}
			
			AlertManager.ShowAlert("Purchase Success", "Your purchase of " + presentableName + " was successful. Now go have some fun!", "OK");
			
			if (PopupEvaluation.Instance.Eligible) {
                PopupManager.Instance.CreatePopup(PopupManager.PopupType.Shop_Offer, true, true);
			}

			NPFlurryManager.Instance.ReportFlurryOnPurchase(productIdentifier);
		}

	}
	
	private void purchaseFailed(string error, int code) {
	 	// This two-argument overload matches the Google failure event subscribed in Start; the
	 	// code is dropped.
	 	purchaseFailed(error);
	}
	
	private void purchaseFailed(string error) {
		
		string failMessage = "Unsuccessful purchase";
		
		failMessage = "Unsuccessful purchase : " + error;
				
		AlertManager.ShowAlert("Purchase Failed", failMessage, "OK");

	}
	
	private void purchaseCancelled(string error) {
	}
	
	/// <summary>
	/// On Google, the plugin is initialised and events are subscribed, and product retrieval waits
	/// for billingIsAvailableCallback. On Amazon, the purchase listener is registered first and
	/// then products are requested at once. Any other market sets up nothing here, though Purchase
	/// and RestoreTransactions still take their Amazon branch for it.
	/// </summary>
	void Start () {
		
		if (AppController.Instance.GetMarket == AppController.Market.Google) {
            GoogleIAB.init ("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
						
			GoogleIABManager.purchaseSucceededEvent += purchaseSuccessfulGoogle;
			GoogleIABManager.purchaseFailedEvent += purchaseFailed;
			
			GoogleIABManager.billingSupportedEvent += billingIsAvailableCallback;
			GoogleIABManager.billingNotSupportedEvent += billingNotAvailableCallback;
			
		} else if(AppController.Instance.GetMarket == AppController.Market.Amazon){
			
			amazonIapService.AddPurchaseResponseListener(AmazonPurchaseResponseDelegate);
			
			RetrieveProducts();
		}
		
	}
	
	void Update () {



	}
	
	
	public string Price(string productIdentifier) {
		
		return string.Empty;
			
	}
	
	public string PriceWithCurrencySymbol(string productIdentifier) {
		
		return string.Empty;
		
	}

	
	/// <summary>
	/// Sends a purchase request and returns; the result arrives later through the Google events or
	/// the Amazon purchase listener set up in Start.
	/// </summary>
	public void Purchase(string productIdentifier) {
		
		Debug.Log ("Purchase entered");
		if (inPurchase) {
			return;
		}
		
		if (AppController.Instance.GetMarket == AppController.Market.Google) {
		
			// Google requests are sent only after billingIsAvailableCallback has run.
			if(IABavailable){
				
				GoogleIAB.purchaseProduct(productIdentifier);
				
			}
		} else {
			
			SkuInput skuInput = new SkuInput();
			skuInput.Sku = productIdentifier;
			amazonIapService.Purchase(skuInput);
		}
		
		PlayerPrefs.Save();

	}
	
	/// <summary>
	/// Google restores from the plugin's stored purchase list and reports success at once. Amazon
	/// requests the receipt history, and that response reaches FulfilAmazonPurchases only through
	/// the listener RetrieveProducts registers after product data has arrived.
	/// </summary>
	public void RestoreTransactions() {
		if (AppController.Instance.GetMarket == AppController.Market.Google) {
			if (IABavailable) {
				CheckSyncGoogleNonConsumables();
				restoreTransactionsFinished();
			} else {
				restoreTransactionsFailed("billing is not available");
			}
		} else {
			ResetInput input = new ResetInput();
			input.Reset = true;
			amazonIapService.GetPurchaseUpdates(input);
		}
	}
	
	private void billingAvailable(bool availability) {
		IABavailable = availability;
	
	}

	/// <summary>
	/// Google reports billing support here, and only then are products requested, which also runs
	/// the first ownership sync.
	/// </summary>
	void billingIsAvailableCallback() {
		Debug.Log ("************* Billing is available");
		IABavailable = true;

        RetrieveProducts ();
	}
	
	void billingNotAvailableCallback(string error) {
		Debug.Log ("************* Billing is not available: " + error);
		IABavailable = false;
	}
	
	private void restoreTransactionsFailed(string error) {
		AlertManager.ShowAlert("Failed", "Failed to restore transactions: " + error, "OK");
	}
	
	private void restoreTransactionsFinished() {
		AlertManager.ShowAlert("Success", "Purchased items have been successfully restored.", "OK");
	}
	
	/// <summary>
	/// Returns the live instance, creating a host GameObject on first use if none exists.
	/// AddComponent runs Awake immediately, which stores the new component in _instance, so
	/// GetComponent returns that same component; the object is then named after the type.
	/// </summary>
	public static PurchaseManager Instance
     {
         get 
		{
             if (_instance == null) {
                 lock (_lock) {
                     GameObject obj = new GameObject();
           
                     obj.AddComponent<PurchaseManager>();
                     _instance = obj.GetComponent<PurchaseManager>();
                     obj.name = _instance.GetType().ToString();
		
                 }
             }
             return _instance;
         }
     }

	void Awake()
	{
		// A second copy, for example from reloading a scene that holds one, destroys its whole
		// GameObject and skips the rest of Awake.
		if ( _instance != null && _instance != this )
		{
			Destroy( this.gameObject );
			return;
		}
		else if ( _instance == null )
			_instance = this.GetComponent<PurchaseManager>();
		
		DontDestroyOnLoad( this );
		
		// Any stored value other than 1, including GetInt's default of 0 for a missing key, reads
		// as no purchase made.
		purchaseMade = (PlayerPrefs.GetInt("PurchaseMade") == 1) ? true : false;
		
	}
	
}
