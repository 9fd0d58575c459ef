// Stand-in for the Amazon IAP v2 plugin: product data echoes the skus asked for, every purchase answers
// unpaid (status "FAILED") and no receipts are held, unless a test marks a product paid with
// AmazonIapV2Impl.MarkPaid.
using System;
using System.Collections.Generic;

namespace com.amazon.device.iap.cpt
{
	public class SkuInput { public string Sku; }
	public class SkusInput { public List<string> Skus; }
	public class ResetInput { public bool Reset; }
	public class NotifyFulfillmentInput { public string ReceiptId; public string FulfillmentResult; }

	public class PurchaseReceipt { public string ReceiptId; public string Sku; public string ProductType; }
	public class GetProductDataResponse { public string Status; public List<string> Skus; }
	public class GetPurchaseUpdatesResponse { public string Status; public List<PurchaseReceipt> Receipts; }
	public class PurchaseResponse { public string Status; public PurchaseReceipt PurchaseReceipt; }

	public delegate void GetProductDataResponseDelegate(GetProductDataResponse response);
	public delegate void GetPurchaseUpdatesResponseDelegate(GetPurchaseUpdatesResponse response);
	public delegate void PurchaseResponseDelegate(PurchaseResponse response);

	public interface IAmazonIapV2
	{
		void GetProductData(SkusInput input);
		void GetPurchaseUpdates(ResetInput input);
		void Purchase(SkuInput input);
		void NotifyFulfillment(NotifyFulfillmentInput input);
		void AddGetProductDataResponseListener(GetProductDataResponseDelegate listener);
		void AddGetPurchaseUpdatesResponseListener(GetPurchaseUpdatesResponseDelegate listener);
		void AddPurchaseResponseListener(PurchaseResponseDelegate listener);
	}

	public class AmazonIapV2Impl : IAmazonIapV2
	{
		static readonly AmazonIapV2Impl instance = new AmazonIapV2Impl();
		static readonly HashSet<string> paid = new HashSet<string>();

		GetProductDataResponseDelegate productDataListeners;
		GetPurchaseUpdatesResponseDelegate purchaseUpdatesListeners;
		PurchaseResponseDelegate purchaseListeners;

		public static IAmazonIapV2 Instance { get { return instance; } }

		// Test side only: a marked product's purchase succeeds and its receipt is held.
		public static void MarkPaid(string sku) { paid.Add(sku); }
		public static void ClearPaid() { paid.Clear(); }

		static PurchaseReceipt Receipt(string sku)
		{
			return new PurchaseReceipt { ReceiptId = "receipt-" + sku, Sku = sku, ProductType = "ENTITLED" };
		}

		public void GetProductData(SkusInput input)
		{
			// The answer comes inside the call, before GetProductData returns, whereas the real
			// plugin answers later through the listener.
			GetProductDataResponse response = new GetProductDataResponse { Status = "SUCCESSFUL", Skus = new List<string>(input.Skus) };
			if (productDataListeners != null)
				productDataListeners(response);
		}

		public void GetPurchaseUpdates(ResetInput input)
		{
			List<PurchaseReceipt> receipts = new List<PurchaseReceipt>();
			foreach (string sku in paid)
				receipts.Add(Receipt(sku));
			if (purchaseUpdatesListeners != null)
				purchaseUpdatesListeners(new GetPurchaseUpdatesResponse { Status = "SUCCESSFUL", Receipts = receipts });
		}

		public void Purchase(SkuInput input)
		{
			// No store screen is shown here, whereas the real plugin lets the user confirm the
			// purchase in Amazon's own purchase screen.
			bool isPaid = paid.Contains(input.Sku);
			Console.WriteLine("Amazon IAP: purchase " + input.Sku + (isPaid ? " (paid)" : " (not paid)"));
			PurchaseResponse response = isPaid
				? new PurchaseResponse { Status = "SUCCESSFUL", PurchaseReceipt = Receipt(input.Sku) }
				: new PurchaseResponse { Status = "FAILED" };
			if (purchaseListeners != null)
				purchaseListeners(response);
		}

		public void NotifyFulfillment(NotifyFulfillmentInput input)
		{
			// This only prints, whereas the real plugin reports the fulfillment to Amazon.
			Console.WriteLine("Amazon IAP: " + input.ReceiptId + " " + input.FulfillmentResult);
		}

		public void AddGetProductDataResponseListener(GetProductDataResponseDelegate listener) { productDataListeners += listener; }
		public void AddGetPurchaseUpdatesResponseListener(GetPurchaseUpdatesResponseDelegate listener) { purchaseUpdatesListeners += listener; }
		public void AddPurchaseResponseListener(PurchaseResponseDelegate listener) { purchaseListeners += listener; }
	}
}
