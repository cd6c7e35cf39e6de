// Stand-in for the Prime31 Google In-App Billing plugin (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo):
// a plain billing service that answers unpaid, no store and no network.
// - init: billing is supported (billingSupportedEvent).
// - queryInventory: a GoogleSkuInfo for each SKU asked, in USD, priced from the number the SKU ends with
//   (N -> ceil(N / 20) dollars less one cent, e.g. ".20" -> $0.99, ".55" -> $2.99; no number -> $0.99), plus the
//   purchases not consumed yet.
// - purchaseProduct: fails as cancelled by the user (purchaseFailedEvent, response -1005), unless a test has
//   called GoogleIAB.TestSetNextPurchaseSucceeds(orderId): then that one purchase succeeds
//   (purchaseCompleteAwaitingVerificationEvent, purchaseSucceededEvent) and stays owned until consumeProduct.
// Events are raised on the next frame, as the plugin's native answers arrive.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using UnityEngine;

public class GooglePurchase
{
	public string productId;
	public string orderId;
	public string purchaseToken;
	public long purchaseTime;
	public string originalJson;
	public string signature;

	public override string ToString()
	{
		return string.Format("<GooglePurchase> orderId: {0}, productId: {1}, purchaseToken: {2}, signature: {3}, json: {4}", orderId, productId, purchaseToken, signature, originalJson);
	}
}

public class GoogleSkuInfo
{
	public string productId;
	public string price;
	public long priceAmountMicros;
	public string priceCurrencyCode;

	public override string ToString()
	{
		return string.Format("<GoogleSkuInfo> productId: {0}, price: {1}, priceAmountMicros: {2}, priceCurrencyCode: {3}", productId, price, priceAmountMicros, priceCurrencyCode);
	}
}

public class GoogleIABManager : MonoBehaviour
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	static GoogleIABManager inst_;
	static readonly List<Action> queue_ = new List<Action>();

	internal static void Post(Action action)
	{
		queue_.Add(action);
		if (inst_ == null)
		{
			var go = new GameObject("GoogleIABManager");
			UnityEngine.Object.DontDestroyOnLoad(go);
			inst_ = go.AddComponent<GoogleIABManager>();
		}
	}

	void Update()
	{
		var run = queue_.ToArray();
		queue_.Clear();
		foreach (var action in run)
			action();
	}

	internal static void RaiseBillingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
	internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus); }
	internal static void RaisePurchaseCompleteAwaitingVerification(string purchaseData, string signature) { if (purchaseCompleteAwaitingVerificationEvent != null) purchaseCompleteAwaitingVerificationEvent(purchaseData, signature); }
	internal static void RaisePurchaseSucceeded(GooglePurchase purchase) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase); }
	internal static void RaisePurchaseFailed(string error, int response) { if (purchaseFailedEvent != null) purchaseFailedEvent(error, response); }
	internal static void RaiseConsumePurchaseSucceeded(GooglePurchase purchase) { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase); }
	internal static void RaiseConsumePurchaseFailed(string error) { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error); }
}

public static class GoogleIAB
{
	const int kUserCancelledResponse = -1005;

	static readonly List<GooglePurchase> owned_ = new List<GooglePurchase>();
	static string next_success_order_id_;
	static bool auto_verify_signatures_ = true;

	// TEST-ONLY hook: makes the next purchaseProduct succeed with this order id (one purchase only).
	// The game never calls it; without it every purchase is answered as cancelled.
	public static void TestSetNextPurchaseSucceeds(string orderId)
	{
		next_success_order_id_ = orderId;
	}

	public static void setAutoVerifySignatures(bool shouldVerify)
	{
		auto_verify_signatures_ = shouldVerify;
		Debug.Log("GoogleIAB.setAutoVerifySignatures " + shouldVerify);
	}

	public static void init(string publicKey)
	{
		Debug.Log("GoogleIAB.init");
		GoogleIABManager.Post(GoogleIABManager.RaiseBillingSupported);
	}

	public static void queryInventory(string[] skus)
	{
		Debug.Log("GoogleIAB.queryInventory " + (skus == null ? 0 : skus.Length) + " skus");
		var infos = new List<GoogleSkuInfo>();
		foreach (var sku in skus ?? new string[0])
		{
			long micros = PriceMicros(sku);
			infos.Add(new GoogleSkuInfo
			{
				productId = sku,
				priceAmountMicros = micros,
				priceCurrencyCode = "USD",
				price = "$" + (micros / 1000000m).ToString("0.00", CultureInfo.InvariantCulture),
			});
		}
		var purchases = new List<GooglePurchase>(owned_);
		GoogleIABManager.Post(() => GoogleIABManager.RaiseQueryInventorySucceeded(purchases, infos));
	}

	public static void purchaseProduct(string sku, string developerPayload = "")
	{
		Debug.Log("GoogleIAB.purchaseProduct " + sku);
		string order_id = next_success_order_id_;
		next_success_order_id_ = null;

		if (order_id == null)
		{
			GoogleIABManager.Post(() => GoogleIABManager.RaisePurchaseFailed("User cancelled. (response: -1005:User cancelled)", kUserCancelledResponse));
			return;
		}

		long time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		string token = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(order_id + "|" + sku + "|" + time)));
		var receipt = new Dictionary<string, object>();
		receipt["orderId"] = order_id;
		receipt["productId"] = sku;
		receipt["purchaseTime"] = time;
		receipt["purchaseState"] = 0;
		receipt["developerPayload"] = developerPayload ?? string.Empty;
		receipt["purchaseToken"] = token;
		string json = JsonSerializer.Serialize(receipt);

		var purchase = new GooglePurchase
		{
			productId = sku,
			orderId = order_id,
			purchaseToken = token,
			purchaseTime = time,
			originalJson = json,
			// Not an RSA signature (there is no store key): a SHA-256 digest of the receipt, base64.
			signature = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(json))),
		};
		owned_.Add(purchase);

		GoogleIABManager.Post(() =>
		{
			if (!auto_verify_signatures_)
				GoogleIABManager.RaisePurchaseCompleteAwaitingVerification(purchase.originalJson, purchase.signature);
			GoogleIABManager.RaisePurchaseSucceeded(purchase);
		});
	}

	public static void consumeProduct(string sku)
	{
		Debug.Log("GoogleIAB.consumeProduct " + sku);
		var purchase = owned_.FirstOrDefault(p => p.productId == sku);
		if (purchase == null)
		{
			GoogleIABManager.Post(() => GoogleIABManager.RaiseConsumePurchaseFailed("Item not owned: " + sku + " (response: 8:Item not owned)"));
			return;
		}
		owned_.Remove(purchase);
		GoogleIABManager.Post(() => GoogleIABManager.RaiseConsumePurchaseSucceeded(purchase));
	}

	static long PriceMicros(string sku)
	{
		int end = sku.Length;
		int start = end;
		while (start > 0 && char.IsDigit(sku[start - 1]))
			start--;
		long n;
		if (start == end || !long.TryParse(sku.Substring(start, end - start), out n) || n <= 0)
			n = 1;
		long dollars = (n + 19) / 20;
		return dollars * 1000000 - 10000;
	}
}
