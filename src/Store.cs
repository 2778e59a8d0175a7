using UnityEngine;

// The game's store: its items, and the vendor that sells them on this platform.
public class Store : MonoBehaviour
{
	public StoreItem[] storeItems;

	/// <summary>
	/// Each Awake overwrites this, so the static lookups see only the newest Store's items, and
	/// throw if no Store has woken.
	/// </summary>
	private static Store instance = null;
	private InAppVendor vendor = null;

	public bool PurchasesAvailable { get; private set; }
	public bool PurchaseUnderWay { get; private set; }
	public bool TransactionsRestored { get; private set; }
	public bool ItemDataReceived { get; private set; }

	private void Awake()
	{
		instance = this;
		// Chosen in Awake because OnEnable, which Unity runs right after Awake, already calls into
		// the vendor.
		if (Application.platform == RuntimePlatform.OSXPlayer)
		{
			vendor = new InAppVendorMacAppStore(this);
		}
		else
		{
			vendor = new InAppVendorStub(this);
		}
	}

	private void OnEnable()
	{
		vendor.OnEnable();
	}

	private void OnDisable()
	{
		vendor.OnDisable();
		vendor.StopInAppPurchaseService();
	}

	private void Start()
	{
		vendor.StartCheckInAppPurchasesAvailable();
		// storeItems must be set before Start; one product data request goes out per item.
		for (int i = 0; i < storeItems.Length; i++)
		{
			vendor.RequestProductData(storeItems[i].productID);
		}
	}

	public void PurchaseProduct(string productID, int quantity)
	{
		vendor.PurchaseProduct(productID, quantity);
	}

	public void RestoreTransactions()
	{
		vendor.RestoreTransactions();
	}

	public static StoreItem GetStoreItem(string productID)
	{
		// The first match wins when IDs repeat; an unknown ID returns null.
		for (int i = 0; i < instance.storeItems.Length; i++)
		{
			if (instance.storeItems[i].productID == productID)
			{
				return instance.storeItems[i];
			}
		}
		return null;
	}

	public static StoreItem[] GetStoreItems()
	{
		return instance.storeItems;
	}

	public void VendorInAppPurchasesAvailable(bool available)
	{
		PurchasesAvailable = available;
	}

	public void VendorPurchaseStarted()
	{
		PurchaseUnderWay = true;
	}

	public void VendorPurchaseOver()
	{
		PurchaseUnderWay = false;
	}

	public void VendorPurchaseComplete(string productID, int quantity)
	{
		StoreItem item = GetStoreItem(productID);
		if (item == null)
		{
			Debug.LogError("Store.VendorPurchaseComplete(): no store item " + productID);
			return;
		}
		item.quantityBought += quantity;
	}

	public void VendorPurchaseFailed(string error)
	{
		Debug.LogError("Store.VendorPurchaseFailed(): " + error);
	}

	public void VendorPurchaseCanceled()
	{
		Debug.Log("Store.VendorPurchaseCanceled()");
	}

	public void VendorTransactionsRestoreFailed(string error)
	{
		Debug.LogError("Store.VendorTransactionsRestoreFailed(): " + error);
	}

	public void VendorTransactionsRestored()
	{
		TransactionsRestored = true;
	}

	public void VendorStoreItemDataReceived()
	{
		ItemDataReceived = true;
	}
}
