/*
 * Exercises the Store component with two vendors: a stub that delivers purchases only outside the
 * demo content, and a StoreKit one that the second test reaches by setting the platform to
 * OSXPlayer. Each test opens a fresh Store through OpenStore and then puts back the static state
 * it changed, because every test shares that state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StoreTests
{
	static Store OpenStore()
	{
		GameObject go = new GameObject("Store");
		Store store = go.AddComponent<Store>();
		store.storeItems = new[] { new StoreItem { productID = "gems" }, new StoreItem { productID = "coins" } };
		// Start is sent only after storeItems is set, so the store opens with both items.
		go.SendMessage("Start");
		return store;
	}

	[Fact]
	public void StubVendorGivesItemsOutsideTheDemoOnly()
	{
		Store demo = OpenStore();
		demo.PurchaseProduct("gems", 3);
		Assert.False(demo.PurchasesAvailable);
		Assert.Equal(0, Store.GetStoreItem("gems").quantityBought);

		// Set back to Demo at the end, because later tests share this static value.
		Contents.content = Content.Full;
		Store store = OpenStore();
		Assert.True(store.PurchasesAvailable);
		Assert.True(store.ItemDataReceived);
		Assert.All(Store.GetStoreItems(), item => Assert.True(item.SaleItemValid));
		store.PurchaseProduct("gems", 3);
		Assert.Equal(3, Store.GetStoreItem("gems").quantityBought);
		// A product ID that is not among storeItems gives null.
		Assert.Null(Store.GetStoreItem("nothing"));
		Contents.content = Content.Demo;
	}

	[Fact]
	public void MacAppStoreVendorSellsThroughStoreKit()
	{
		Application.platform = RuntimePlatform.OSXPlayer;
		Screen.fullScreen = true;
		// The catalogue has no "coins" entry, so that item stays invalid.
		StoreKitBinding.catalogue.Add(new StoreKitProduct { productIdentifier = "gems", price = "0.99", currencySymbol = "$" });
		StoreKitBinding.catalogue.Add(new StoreKitProduct { productIdentifier = "unsold", price = "5.00", currencySymbol = "$" });
		Store store = null;
		// Subscribed before the vendor, so it sees the purchase while it is under way.
		List<string> underWay = new List<string>();
		// The handler records PurchaseUnderWay, Screen.fullScreen and CursorOn at the moment of
		// cancelling. On the first cancel it starts a nested "coins" purchase.
		Action<string> cancelled = error =>
		{
			underWay.Add(store.PurchaseUnderWay + " " + Screen.fullScreen + " " + PCCustomCursor.CursorOn);
			if (underWay.Count == 1)
			{
				store.PurchaseProduct("coins", 1);
			}
		};
		StoreKitManager.purchaseCancelled += cancelled;
		store = OpenStore();

		StoreItem gems = Store.GetStoreItem("gems");
		Assert.True(store.PurchasesAvailable);
		Assert.True(store.ItemDataReceived);
		Assert.True(gems.SaleItemValid);
		Assert.Equal("0.99", gems.PriceString);
		Assert.Equal("$", gems.currencySymbol);
		Assert.False(Store.GetStoreItem("coins").SaleItemValid);
		Assert.Contains("unsold", Scene.Errors(() => StoreKitBinding.requestProductData(new[] { "unsold" })));

		store.PurchaseProduct("gems", 2);
		PlayerPrefs.SetInt("CURSOR", 0);
		store.PurchaseProduct("gems", 2);
		PlayerPrefs.DeleteKey("CURSOR");
		// Only two entries are expected, so the nested "coins" purchase raises no cancel of its
		// own. With CURSOR at 0, the third field reads True.
		Assert.Equal(new[] { "True False False", "True False True" }, underWay);
		Assert.False(store.PurchaseUnderWay);
		Assert.True(Screen.fullScreen);
		Assert.True(PCCustomCursor.CursorOn);
		Assert.Equal(0, gems.quantityBought);
		Assert.Equal(0, Store.GetStoreItem("coins").quantityBought);

		// With paid set, the purchase goes through, so gems reaches 2.
		StoreKitBinding.paid = true;
		store.PurchaseProduct("gems", 2);
		StoreKitBinding.paid = false;
		Assert.Equal(2, gems.quantityBought);
		Assert.False(store.PurchaseUnderWay);

		// A new install of the game restores what was paid.
		store.gameObject.SendMessage("OnDisable");
		store = OpenStore();
		store.RestoreTransactions();
		Assert.Equal(2, Store.GetStoreItem("gems").quantityBought);
		Assert.True(store.TransactionsRestored);

		// The store is disabled before the handler is removed and the catalogue is cleared.
		store.gameObject.SendMessage("OnDisable");
		StoreKitManager.purchaseCancelled -= cancelled;
		StoreKitBinding.catalogue.Clear();
		Application.platform = RuntimePlatform.LinuxPlayer;
	}
}
