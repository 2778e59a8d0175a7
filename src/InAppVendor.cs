// What sells the game's in-app items on a platform, reporting to the Store.
public interface InAppVendor
{
	void StartCheckInAppPurchasesAvailable();
	void StopInAppPurchaseService();
	void RestoreTransactions();
	void PurchaseProduct(string productID);
	void PurchaseProduct(string productID, int quantity);
	void RequestProductData(string productID);
	void OnEnable();
	void OnDisable();
}
