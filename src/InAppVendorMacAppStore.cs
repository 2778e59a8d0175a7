/*
 * Connects the StoreKit plugin to a Store: calls go out through StoreKitBinding, and
 * StoreKitManager events come back as Vendor* calls on the store. A purchase starts only when none
 * is pending. PurchaseStarted leaves fullscreen and hides the custom cursor. Success, cancel and
 * failure events run PurchaseOver, which restores both and allows the next purchase. The purchase
 * state is static, so all instances share it. No callback arrives until OnEnable has subscribed
 * the handlers.
 */
using UnityEngine;
using System.Collections.Generic;

public class InAppVendorMacAppStore : InAppVendor
{
	/// <summary>
	/// Receives every Vendor* notification; no method checks it for null, so the constructor must
	/// be given a real Store.
	/// </summary>
	private Store store = null;
	
	public InAppVendorMacAppStore(Store newStore)
    {
		store = newStore;
	}
	
	/// <summary>
	/// Per-instance guard that keeps handlers from being added twice and removes them only when
	/// they were added.
	/// </summary>
	private bool registeredCallbacks = false;
	
	public void StartCheckInAppPurchasesAvailable()
    {
		// Availability is reported at once from the plugin's canMakePayments result, not from an
		// event.
		store.VendorInAppPurchasesAvailable(StoreKitBinding.canMakePayments());
	}
	
	public void StopInAppPurchaseService()
    {
	}
	
	public void RestoreTransactions()
    {
		StoreKitBinding.restoreCompletedTransactions();
	}
	
	/// <summary>
	/// Window mode saved at purchase start so PurchaseOver can put it back.
	/// </summary>
	private static bool fullScreen = false;
	/// <summary>
	/// While true, further PurchaseProduct calls are ignored without any store callback; only
	/// PurchaseOver clears it.
	/// </summary>
	private static bool purchaseStarted = false;
	/// <summary>
	/// Whether the custom cursor was hidden for this purchase, so it is turned back on afterwards
	/// only in that case.
	/// </summary>
	private static bool useCustomCursor = true;
	
	private void PurchaseStarted()
    {
		store.VendorPurchaseStarted();
		fullScreen = Screen.fullScreen;
		Screen.fullScreen = false;
		purchaseStarted = true;
		useCustomCursor = true;
		// A missing CURSOR key counts as the custom cursor being on; only a stored 0 turns it off.
		if(PlayerPrefs.HasKey("CURSOR"))
		{
			int selected = PlayerPrefs.GetInt("CURSOR");
			if(selected == 0)
            {
                useCustomCursor = false;
            }
		}
		if(useCustomCursor)
		{
			PCCustomCursor.TurnOffCursorStatic(false);
		}
	}
	
	public void PurchaseProduct(string productID)
    {
        // The check must come before PurchaseStarted; otherwise a second call would overwrite the
        // saved fullscreen value with the already-windowed state.
        if (purchaseStarted == false && StoreKitBinding.canMakePayments())
        {
		    PurchaseStarted();
		    StoreKitBinding.purchaseProduct(productID, 1);
	    }
	}
	
	public void PurchaseProduct(string productID, int quantity)
    {
		if(purchaseStarted == false && StoreKitBinding.canMakePayments())
        {
			PurchaseStarted();
			StoreKitBinding.purchaseProduct(productID, quantity);
		}
	}
	
	public void RequestProductData(string productIDs)
    {
		// Only one product ID is sent per request, wrapped in a one-element array.
		StoreKitBinding.requestProductData(new string[]{productIDs});
	}
	
	public void OnEnable()
    {
		if(registeredCallbacks == false)
		{
			StoreKitManager.purchaseSuccessful += PurchaseSuccessful;
			StoreKitManager.purchaseCancelled += PurchaseCancelled;
			StoreKitManager.purchaseFailed += PurchaseFailed;
			StoreKitManager.receiptValidationFailed += ReceiptValidationFailed;
			StoreKitManager.receiptValidationRawResponseReceived += ReceiptValidationRawResponseReceived;
			StoreKitManager.receiptValidationSuccessful += ReceiptValidationSuccessful;
			StoreKitManager.productListReceived += ProductListReceived;
			StoreKitManager.productListRequestFailed += ProductListRequestFailed;
			StoreKitManager.restoreTransactionsFailed += RestoreTransactionsFailed;
			StoreKitManager.restoreTransactionsFinished += RestoreTransactionsFinished;
		}
		registeredCallbacks = true;
	}
	
	public void OnDisable()
    {
		if(registeredCallbacks)
		{
			StoreKitManager.purchaseSuccessful -= PurchaseSuccessful;
			StoreKitManager.purchaseCancelled -= PurchaseCancelled;
			StoreKitManager.purchaseFailed -= PurchaseFailed;
			StoreKitManager.receiptValidationFailed -= ReceiptValidationFailed;
			StoreKitManager.receiptValidationRawResponseReceived -= ReceiptValidationRawResponseReceived;
			StoreKitManager.receiptValidationSuccessful -= ReceiptValidationSuccessful;
			StoreKitManager.productListReceived -= ProductListReceived;
			StoreKitManager.productListRequestFailed -= ProductListRequestFailed;
			StoreKitManager.restoreTransactionsFailed -= RestoreTransactionsFailed;
			StoreKitManager.restoreTransactionsFinished -= RestoreTransactionsFinished;
		}
		registeredCallbacks = false;
	}
	
	private void ProductListReceived(List<StoreKitProduct> vendorProductList)
    {
		for(int i=0; i<vendorProductList.Count; i++)
        {
			StoreKitProduct vendorProduct = vendorProductList[i];
			// Vendor products without a matching in-game item are logged and skipped. The store is
			// notified once after the loop, even for an empty list.
			StoreItem gameProduct = Store.GetStoreItem(vendorProduct.productIdentifier);
			if(gameProduct == null)
            {
				Debug.LogError("InAppVendorIOS.ProductListReceived(): In Game Store does not contain vendor item " + vendorProduct.productIdentifier);
			}
            else
            {
				gameProduct.SaleItemValid = true;
				gameProduct.PriceString = vendorProduct.price;
				gameProduct.currencySymbol = vendorProduct.currencySymbol;
			}
		}
		store.VendorStoreItemDataReceived();
	}
	
	private void ProductListRequestFailed(string error)
    {
		Debug.Log("productListRequestFailed: " + error);
	}
	
	private void ReceiptValidationSuccessful()
    {
		Debug.Log("receipt validation successful");
	}
	
	private void ReceiptValidationFailed(string error)
    {
		Debug.Log("receipt validation failed with error: " + error);
	}
	
	private void ReceiptValidationRawResponseReceived(string response)
    {
		Debug.Log("receipt validation raw response: " + response);
	}
	
	private void SetCustomCursorBack()
    {
		// Acts only if the cursor was hidden at purchase start. It reads CURSOR again, so a 0
		// saved during the purchase keeps the cursor off.
		if(useCustomCursor)
		{
			useCustomCursor = true;
			if(PlayerPrefs.HasKey("CURSOR"))
			{
				int selected = PlayerPrefs.GetInt("CURSOR");
				if(selected == 0) 
                {
                    useCustomCursor = false;
                }
			}
			if(useCustomCursor)
			{
				PCCustomCursor.TurnOnCursorStatic(false);
			}
		}
	}
	
	/// <summary>
	/// Window mode and cursor are restored before the store is told, and purchaseStarted is cleared
	/// last so no new purchase can begin mid-cleanup.
	/// </summary>
	private void PurchaseOver()
    {
		Screen.fullScreen = fullScreen;
		SetCustomCursorBack();
		store.VendorPurchaseOver();
		purchaseStarted = false;
	}
	
	private void PurchaseFailed(string error)
    {
		// Only a purchase this class started is wound down. The store still gets the failure
		// either way.
		if(purchaseStarted)
        {
			PurchaseOver();
		}
		Debug.Log("PurchaseFailed(): " + error);
		store.VendorPurchaseFailed(error);
	}
	
	private void PurchaseCancelled(string error)
    {
		if(purchaseStarted)
        {
			PurchaseOver();
		}
		store.VendorPurchaseCanceled();
	}
	
	private void PurchaseSuccessful(StoreKitTransaction transaction)
    {
		// When purchaseStarted is false, as for transactions this class did not start, the store
		// is still credited with the product and quantity.
		if(purchaseStarted)
        {
			PurchaseOver();
		}
		store.VendorPurchaseComplete(transaction.productIdentifier, transaction.quantity);
	}
	
	private void RestoreTransactionsFailed(string error)
    {
		store.VendorTransactionsRestoreFailed(error);
	}
	
	private void RestoreTransactionsFinished()
    {
		store.VendorTransactionsRestored();
	}
}
