// Stand-in for Prime31's Google Play billing (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo): the store answers UNPAID;
// only a test's own call setting GoogleIAB.TestAnswersPaid makes a purchase go through.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Facebook.MiniJSON;

public class GoogleSkuInfo
{
	public string productId { get; internal set; }
	/// <summary>The store's price text; this stand-in store has no price list, so it is empty.</summary>
	public string price { get; internal set; }
	public override string ToString() { return "GoogleSkuInfo productId=" + productId + " price=" + price; }
}

public class GooglePurchase
{
	public string productId { get; internal set; }
	public string developerPayload { get; internal set; }
	public string originalJson { get; internal set; }
	public string signature { get; internal set; }
	public override string ToString() { return "GooglePurchase productId=" + productId + " originalJson=" + originalJson + " signature=" + signature; }
}

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	// A new run of the Player is a new process to the game: the last run's listeners are gone.
	static GoogleIABManager()
	{
		Engine.Resetting += () => { billingSupportedEvent = null; billingNotSupportedEvent = null; queryInventorySucceededEvent = null; queryInventoryFailedEvent = null;
			purchaseCompleteAwaitingVerificationEvent = null; purchaseSucceededEvent = null; purchaseFailedEvent = null; consumePurchaseSucceededEvent = null; consumePurchaseFailedEvent = null; };
	}
	internal static void BillingSupported() { PluginMessages.Post(() => { if (billingSupportedEvent != null) billingSupportedEvent(); }); }
	internal static void QueryInventorySucceeded(List<GooglePurchase> p, List<GoogleSkuInfo> s) { PluginMessages.Post(() => { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(p, s); }); }
	internal static void QueryInventoryFailed(string e) { PluginMessages.Post(() => { if (queryInventoryFailedEvent != null) queryInventoryFailedEvent(e); }); }
	internal static void PurchaseFailed(string e) { PluginMessages.Post(() => { if (purchaseFailedEvent != null) purchaseFailedEvent(e); }); }
	internal static void ConsumeFailed(string e) { PluginMessages.Post(() => { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(e); }); }
	internal static void ConsumeSucceeded(GooglePurchase p) { PluginMessages.Post(() => { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(p); }); }
	internal static void Purchased(GooglePurchase p)
	{
		PluginMessages.Post(() =>
		{
			if (purchaseCompleteAwaitingVerificationEvent != null) purchaseCompleteAwaitingVerificationEvent(p.originalJson, p.signature);
			if (purchaseSucceededEvent != null) purchaseSucceededEvent(p);
		});
	}
}

public static class GoogleIAB
{
	/// <summary>For tests only: when a test sets it, purchases succeed with a receipt and signature. Nothing else sets it.</summary>
	public static bool TestAnswersPaid = false;

	static bool bound;
	static int nextOrder = 1;
	static readonly List<GooglePurchase> owned = new List<GooglePurchase>();

	/// <summary>
	/// The flag is only logged; no purchase here is ever checked against a signature.
	/// </summary>
	public static void setAutoVerifySignatures(bool shouldVerify) { Debug.Log("GoogleIAB.setAutoVerifySignatures(" + shouldVerify + ")"); }

	/// <summary>
	/// The key is unused and billing is always reported as supported on the next frame;
	/// billingNotSupportedEvent is never raised in this stub, while the real plug-in reports it
	/// when the device cannot bind billing.
	/// </summary>
	public static void init(string publicKey)
	{
		Debug.Log("GoogleIAB.init");
		bound = true;
		GoogleIABManager.BillingSupported();
	}

	public static void unbindService()
	{
		Debug.Log("GoogleIAB.unbindService");
		bound = false;
	}

	public static void queryInventory(string[] skus)
	{
		Debug.Log("GoogleIAB.queryInventory(" + string.Join(",", skus) + ")");
		if (!bound) { GoogleIABManager.QueryInventoryFailed("billing service is not bound"); return; }
		GoogleIABManager.QueryInventorySucceeded(
			owned.Where(p => skus.Contains(p.productId)).ToList(),
			skus.Select(s => new GoogleSkuInfo { productId = s, price = string.Empty }).ToList());
	}

	public static void purchaseProduct(string sku) { purchaseProduct(sku, string.Empty); }

	public static void purchaseProduct(string sku, string developerPayload)
	{
		Debug.Log("GoogleIAB.purchaseProduct(" + sku + ")");
		if (!bound) { GoogleIABManager.PurchaseFailed("billing service is not bound"); return; }
		if (!TestAnswersPaid) { Debug.Log("GoogleIAB: not paid"); GoogleIABManager.PurchaseFailed("purchase of " + sku + " not paid: no payment was made"); return; }
		if (owned.Any(p => p.productId == sku)) { GoogleIABManager.PurchaseFailed("item already owned: " + sku); return; }
		// Order ids count up within a process: the first paid purchase of "gems" gets orderId
		// TEST.1 and purchaseToken TEST.1.gems.
		string order = "TEST." + nextOrder++;
		string json = Json.Serialize(new Dictionary<string, object> {
			{ "orderId", order }, { "productId", sku },
			{ "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() }, { "purchaseState", 0 },
			{ "developerPayload", developerPayload }, { "purchaseToken", order + "." + sku },
		});
		// The signature is a base64 SHA-256 hash of the JSON, not a store signature made with
		// Google Play's private key, so checking it with the public key given to init fails.
		var purchase = new GooglePurchase { productId = sku, developerPayload = developerPayload, originalJson = json,
			signature = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(json))) };
		owned.Add(purchase);
		GoogleIABManager.Purchased(purchase);
	}

	public static void consumeProduct(string sku)
	{
		Debug.Log("GoogleIAB.consumeProduct(" + sku + ")");
		GooglePurchase p = owned.FirstOrDefault(o => o.productId == sku);
		if (p == null) { GoogleIABManager.ConsumeFailed("item not owned: " + sku); return; }
		owned.Remove(p);
		GoogleIABManager.ConsumeSucceeded(p);
	}

	public static void consumeProducts(string[] skus)
	{
		foreach (string sku in skus) consumeProduct(sku);
	}
}
