// Stand-in for the store-kit purchase plug-in that InAppVendorMacAppStore calls: outside code and a
// billing service that cannot be had here. It answers unpaid: a purchase is cancelled unless a test's
// own call sets paid. It sells what its catalogue holds, filled by a test or the example.
using System;
using System.Collections.Generic;

public class StoreKitProduct
{
	public string productIdentifier;
	public string price;
	public string currencySymbol;
}

public class StoreKitTransaction
{
	public string productIdentifier;
	public int quantity;
}

public class StoreKitManager
{
	public static Action<StoreKitTransaction> purchaseSuccessful;
	public static Action<string> purchaseCancelled;
	public static Action<string> purchaseFailed;
	public static Action<string> receiptValidationFailed;
	public static Action<string> receiptValidationRawResponseReceived;
	public static Action receiptValidationSuccessful;
	public static Action<List<StoreKitProduct>> productListReceived;
	public static Action<string> productListRequestFailed;
	public static Action<string> restoreTransactionsFailed;
	public static Action restoreTransactionsFinished;
}

public class StoreKitBinding
{
	public static List<StoreKitProduct> catalogue = new List<StoreKitProduct>();
	public static bool paid = false;

	private static List<StoreKitTransaction> paidTransactions = new List<StoreKitTransaction>();

	public static bool canMakePayments()
	{
		return true;
	}

	public static void purchaseProduct(string productIdentifier, int quantity)
	{
		if (!paid)
		{
			StoreKitManager.purchaseCancelled?.Invoke("unpaid");
			return;
		}
		StoreKitTransaction transaction = new StoreKitTransaction { productIdentifier = productIdentifier, quantity = quantity };
		paidTransactions.Add(transaction);
		StoreKitManager.purchaseSuccessful?.Invoke(transaction);
	}

	public static void requestProductData(string[] productIdentifiers)
	{
		List<StoreKitProduct> products = catalogue.FindAll(product => Array.IndexOf(productIdentifiers, product.productIdentifier) >= 0);
		StoreKitManager.productListReceived?.Invoke(products);
	}

	public static void restoreCompletedTransactions()
	{
		foreach (StoreKitTransaction transaction in paidTransactions.ToArray())
		{
			StoreKitManager.purchaseSuccessful?.Invoke(transaction);
		}
		StoreKitManager.restoreTransactionsFinished?.Invoke();
	}
}
