/*
 * Reports store results without contacting any vendor. Outside Demo content, availability is
 * reported as true on construction and every purchase completes at once with the requested
 * quantity. In Demo content, neither is reported. A product data request marks every store item
 * valid and then notifies the store.
 */
using UnityEngine;

public class InAppVendorStub : InAppVendor
{
	private Store store = null;
	
	public InAppVendorStub(Store newStore)
    {
		store = newStore;
		// In Demo content this class never calls VendorInAppPurchasesAvailable, so the store gets
		// no availability report from it.
		if(Contents.content != Content.Demo)
		{
			store.VendorInAppPurchasesAvailable(true);
		}
	}
	
	public void StartCheckInAppPurchasesAvailable()
    {
		Debug.Log("InAppVendorStub.StartCheckInAppPurchasesAvailable()");
	}
	
	public void StopInAppPurchaseService()
    {
		Debug.Log("InAppVendorStub.StopInAppPurchaseService()");
	}
	
	public void RestoreTransactions()
    {
		Debug.Log("InAppVendorStub.RestoreTransactions()");
	}
	
	public void PurchaseProduct(string productID)
    {
		if(Contents.content != Content.Demo)
		{
			store.VendorPurchaseComplete(productID, 1);
		}
	}
	
	public void PurchaseProduct(string productID, int quantity)
    {
		if(Contents.content != Content.Demo)
		{
			store.VendorPurchaseComplete(productID, quantity);
		}
	}
	
	public void TestPurchaseProduct()
    {
		Debug.Log("InAppVendorStub.TestPurchaseProduct()");
	}
	
	public void TestRefundProduct()
    {
		Debug.Log("InAppVendorStub.TestRefundProduct()");
	}
	
	public void RequestProductData(string productID)
    {
		// The productID argument is ignored; every item returned by Store.GetStoreItems is marked
		// valid.
		StoreItem[] storeItems = Store.GetStoreItems();
		for(int i=0; i<storeItems.Length; i++)
		{
			storeItems[i].SaleItemValid = true;
		}
		store.VendorStoreItemDataReceived();
	}
	
	public void OnEnable()
    {
	}
	
	public void OnDisable()
    {		
	}
}
