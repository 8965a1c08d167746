// Stand-in for Prime31's Google Play billing plug-in: billing is supported and the inventory is
// empty, but nothing is paid, so a purchase fails unless a test sets paysForTests.
using System.Collections.Generic;
using UnityEngine;

public static class GoogleIAB
{
	/// <summary>Set by a test only: purchases then succeed and bought products can be consumed.</summary>
	public static bool paysForTests;

	static readonly List<string> _owned = new List<string>();
	static int _orders;

	public static void init(string publicKey)
	{
		Runtime.Say("billing: init");
		GoogleIABManager.RaiseBillingSupported();
	}

	public static void queryInventory(string[] skus)
	{
		Runtime.Say("billing: query inventory of " + skus.Length + " products");
		GoogleIABManager.RaiseQueryInventorySucceeded(new List<GooglePurchase>(), new List<GoogleSkuInfo>());
	}

	public static void purchaseProduct(string sku)
	{
		if (!paysForTests)
		{
			Runtime.Say("billing: purchase " + sku + " (not paid)");
			GoogleIABManager.RaisePurchaseFailed("not paid: " + sku);
			return;
		}
		Runtime.Say("billing: purchase " + sku + " (paid by the test)");
		_owned.Add(sku);
		_orders++;
		GoogleIABManager.RaisePurchaseSucceeded(new GooglePurchase(sku, "test-order-" + _orders));
	}

	public static void consumeProduct(string sku)
	{
		if (!_owned.Remove(sku))
		{
			Runtime.Say("billing: consume " + sku + " (not owned)");
			GoogleIABManager.RaiseConsumePurchaseFailed("not owned: " + sku);
			return;
		}
		Runtime.Say("billing: consume " + sku);
		_orders++;
		GoogleIABManager.RaiseConsumePurchaseSucceeded(new GooglePurchase(sku, "test-order-" + _orders));
	}
}
