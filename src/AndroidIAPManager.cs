/*
 * Connects Google Play billing events to the game's ticket balance and its price labels. Init
 * attaches the handlers and starts the store. When billing setup succeeds, product details are
 * requested, and when they arrive GetPrices copies each SKU's price string into
 * CCommon.iapInfoPrice. A successful purchase adds that SKU's tickets and saves, and then the SKU
 * is consumed so it can be bought again; a failed purchase opens a native message.
 */
using UnityEngine;

public class AndroidIAPManager {

	public void Init() {
		// The handlers are attached before loadStore is called, so a setup result raised by that
		// call reaches OnBillingConnected.
		AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
		AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;

		AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;

		//init manager
		AndroidInAppPurchaseManager.instance.loadStore();
	}
	public static void GetPrices()
	{		
		// Slots follow pack size: tk10 goes to 0, tk60 to 1, and so on up to tk3000 at 5. A
		// product with no details leaves its slot as it was, which is null until first filled.
		GoogleProductTemplate product = AndroidInAppPurchaseManager.instance.inventory.GetProductDetails("tk10");
		if (product != null) CCommon.iapInfoPrice[0] = product.price;

		product = AndroidInAppPurchaseManager.instance.inventory.GetProductDetails("tk60");
		if (product != null) CCommon.iapInfoPrice[1] = product.price;

		product = AndroidInAppPurchaseManager.instance.inventory.GetProductDetails("tk150");
		if (product != null) CCommon.iapInfoPrice[2] = product.price;

		product = AndroidInAppPurchaseManager.instance.inventory.GetProductDetails("tk380");
		if (product != null) CCommon.iapInfoPrice[3] = product.price;

		product = AndroidInAppPurchaseManager.instance.inventory.GetProductDetails("tk1200");
		if (product != null) CCommon.iapInfoPrice[4] = product.price;

		product = AndroidInAppPurchaseManager.instance.inventory.GetProductDetails("tk3000");
		if (product != null) CCommon.iapInfoPrice[5] = product.price;


	}
	
	/// <summary>
	/// Each SKU is matched exactly, and the number in the SKU is the ticket count added; for
	/// example tk150 adds 150. An unmatched SKU adds nothing, but Save still runs.
	/// </summary>
	private static void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase)
	{
		//Seems bad, but SKUs map to these strings anyway; game has to know what to give on each SKU
		if (purchase.SKU.CompareTo("tk10") == 0) CCommon.curTicket += 10;
		if (purchase.SKU.CompareTo("tk60") == 0) CCommon.curTicket += 60;
		if (purchase.SKU.CompareTo("tk150") == 0) CCommon.curTicket += 150;
		if (purchase.SKU.CompareTo("tk380") == 0) CCommon.curTicket += 380;
		if (purchase.SKU.CompareTo("tk1200") == 0) CCommon.curTicket += 1200;
		if (purchase.SKU.CompareTo("tk3000") == 0) CCommon.curTicket += 3000;
		
		CCommon.Save ();
	}

	private static void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase)
	{
	}
	
	//--------------------------------------
	// EVENTS
	//--------------------------------------
	
	private static void OnProductPurchased(BillingResult result) {
		if(result.isSuccess) {
			OnProcessingPurchasedProduct(result.purchase);
			// Tickets are credited and saved before the consume request; the consume result
			// arrives later through OnProductConsumed.
			AndroidInAppPurchaseManager.instance.consume(result.purchase.SKU);
		} else {
			AndroidMessage.Create("Product Purchase Failed", result.response.ToString() + " " + result.message );
		}
	}
	
	private static void OnProductConsumed(BillingResult result) {
		if(result.isSuccess) {
			OnProcessingConsumeProduct(result.purchase);
		} else {

		}
	}


	private static void OnBillingConnected(BillingResult result) {
		if(result.isSuccess) {
			AndroidInAppPurchaseManager.instance.retrieveProducDetails();
			// OnRetrieveProductsFinished removes itself on its first call, so one product-details
			// result is handled per successful connection.
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinished;
		}
	}
	
	private static void OnRetrieveProductsFinished(BillingResult result) {
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinished;
		if(result.isSuccess) {
			GetPrices();
		} else {
		}
	}
}
