// Stand-in for the Prime31 Google billing plugin (GoogleIAB, GoogleIABManager, IAP): billing is available,
// product data echoes the skus asked for, every purchase answers unpaid and nothing is owned,
// unless a test marks a product paid with GoogleIAB.MarkPaid.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public class GooglePurchase
	{
		public string productId;
	}

	public class IAPProduct
	{
		public string productId;
	}

	public static class GoogleIAB
	{
		internal static readonly HashSet<string> paid = new HashSet<string>();
		internal static bool billingReady;

		// Test side only: a marked product's purchase succeeds and it is owned.
		public static void MarkPaid(string sku) { paid.Add(sku); }
		public static void ClearPaid() { paid.Clear(); }

		public static void init(string publicKey)
		{
			billingReady = true;
			GoogleIABManager.RaiseBillingSupported();
		}

		public static void purchaseProduct(string sku)
		{
			Console.WriteLine("Google billing: purchase " + sku + (paid.Contains(sku) ? " (paid)" : " (not paid)"));
			if (paid.Contains(sku))
				GoogleIABManager.RaisePurchaseSucceeded(new GooglePurchase { productId = sku });
			else
				GoogleIABManager.RaisePurchaseFailed("Purchase of " + sku + " was not paid", 1);
		}
	}

	public static class GoogleIABManager
	{
		static Action billingSupported;

		// The store answers after init returns, so a handler added once billing is up is told at once.
		public static event Action billingSupportedEvent
		{
			add { billingSupported += value; if (GoogleIAB.billingReady) value(); }
			remove { billingSupported -= value; }
		}
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;

		internal static void RaiseBillingSupported() { if (billingSupported != null) billingSupported(); }
		internal static void RaisePurchaseSucceeded(GooglePurchase p) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(p); }
		internal static void RaisePurchaseFailed(string error, int code) { if (purchaseFailedEvent != null) purchaseFailedEvent(error, code); }
	}

	public static class IAP
	{
		public static void requestProductData(string[] iosProductIds, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
		{
			List<IAPProduct> products = new List<IAPProduct>();
			foreach (string sku in androidSkus)
				products.Add(new IAPProduct { productId = sku });
			completionHandler(products);
		}

		public static List<GooglePurchase> androidPurchasedItems
		{
			get
			{
				List<GooglePurchase> owned = new List<GooglePurchase>();
				foreach (string sku in GoogleIAB.paid)
					owned.Add(new GooglePurchase { productId = sku });
				return owned;
			}
		}
	}
}
