// Stand-in for Prime31's Google Play in-app billing plugin (GoogleIAB, GoogleIABManager, GoogleSkuInfo, GooglePurchase),
// written for this project: the billing plugin that PTGooglePlayStore sits on.
// Controls (set by a run or test):
//   GoogleIAB.s_aCatalogue          product details the store holds; null -> queryInventory fails (store unreachable).
//                                   A run sets it with GUNFINGER_BILLING_CATALOGUE, a JSON file: a list of GoogleSkuInfo.
//   GoogleIAB.s_bNextPurchasePays   a test sets it to make the NEXT purchase pay (consumed by that purchase);
//                                   otherwise a purchase answers unpaid with GoogleIAB.s_iUnpaidResponse
//                                   (1 = user cancelled (default), any other = failed).
//   GoogleIAB.s_bHoldPurchases      while set, a purchase waits (its window stays up) until GoogleIAB.AnswerHeldPurchase()
//                                   answers the oldest one by the rules above.
//   GoogleIAB.s_aOwned              purchases the account owns (paid here and not consumed, or given by a test); restore reads it.
//   GoogleIAB.s_aPurchaseRequests / s_aConsumed / s_iQueryCount record what the game asked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

public class GoogleSkuInfo
{
	public string productId;
	public string title;
	public string description;
	public string price;
	public string priceCurrencyCode;
	public long priceAmountMicros;
}

public class GooglePurchase
{
	public enum GooglePurchaseState
	{
		Purchased,
		Canceled,
		Refunded
	}

	public string productId;
	public GooglePurchaseState purchaseState;
}

public static class GoogleIABManager
{
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;

	internal static void RaiseQueryInventory(List<GooglePurchase> aOwned, List<GoogleSkuInfo> aSkus, string strError)
	{
		if (strError != null)
		{
			if (queryInventoryFailedEvent != null)
			{
				queryInventoryFailedEvent(strError);
			}
		}
		else if (queryInventorySucceededEvent != null)
		{
			queryInventorySucceededEvent(aOwned, aSkus);
		}
	}

	internal static void RaisePurchase(GooglePurchase purchase, string strError, int iResponse)
	{
		if (purchase != null)
		{
			if (purchaseSucceededEvent != null)
			{
				purchaseSucceededEvent(purchase);
			}
		}
		else if (purchaseFailedEvent != null)
		{
			purchaseFailedEvent(strError, iResponse);
		}
	}
}

public static class GoogleIAB
{
	public const int BILLING_RESPONSE_RESULT_USER_CANCELED = 1;

	public static List<GoogleSkuInfo> s_aCatalogue = Catalogue(Environment.GetEnvironmentVariable("GUNFINGER_BILLING_CATALOGUE"));
	public static bool s_bNextPurchasePays = false;
	public static int s_iUnpaidResponse = BILLING_RESPONSE_RESULT_USER_CANCELED;
	public static List<GooglePurchase> s_aOwned = new List<GooglePurchase>();
	public static List<string> s_aPurchaseRequests = new List<string>();
	public static List<string> s_aConsumed = new List<string>();
	public static int s_iQueryCount = 0;
	public static bool s_bHoldPurchases = false;
	public static List<string> s_aHeldPurchases = new List<string>();

	static List<GoogleSkuInfo> Catalogue(string strFile)
	{
		return string.IsNullOrEmpty(strFile) ? null : JsonSerializer.Deserialize<List<GoogleSkuInfo>>(File.ReadAllText(strFile), new JsonSerializerOptions { IncludeFields = true });
	}

	public static void init(string strPublicKey)
	{
	}

	public static void queryInventory(string[] aSkus)
	{
		s_iQueryCount++;
		if (s_aCatalogue == null)
		{
			GoogleIABManager.RaiseQueryInventory(null, null, "Store unreachable");
			return;
		}
		List<GoogleSkuInfo> aFound = s_aCatalogue.FindAll(s => Array.IndexOf(aSkus, s.productId) >= 0);
		GoogleIABManager.RaiseQueryInventory(new List<GooglePurchase>(s_aOwned), aFound, null);
	}

	public static void purchaseProduct(string strSku)
	{
		s_aPurchaseRequests.Add(strSku);
		if (s_bHoldPurchases)
		{
			s_aHeldPurchases.Add(strSku);
			return;
		}
		Answer(strSku);
	}

	public static void AnswerHeldPurchase()
	{
		string strSku = s_aHeldPurchases[0];
		s_aHeldPurchases.RemoveAt(0);
		Answer(strSku);
	}

	static void Answer(string strSku)
	{
		bool bPays = s_bNextPurchasePays && s_aCatalogue != null && s_aCatalogue.Exists(s => s.productId == strSku);
		s_bNextPurchasePays = false;
		if (bPays)
		{
			GooglePurchase purchase = new GooglePurchase();
			purchase.productId = strSku;
			purchase.purchaseState = GooglePurchase.GooglePurchaseState.Purchased;
			s_aOwned.Add(purchase);
			GoogleIABManager.RaisePurchase(purchase, null, 0);
		}
		else
		{
			string strError = s_iUnpaidResponse == BILLING_RESPONSE_RESULT_USER_CANCELED ? "User canceled" : "Purchase failed";
			GoogleIABManager.RaisePurchase(null, strError, s_iUnpaidResponse);
		}
	}

	public static void consumeProduct(string strSku)
	{
		GooglePurchase purchase = s_aOwned.Find(p => p.productId == strSku);
		if (purchase != null)
		{
			s_aOwned.Remove(purchase);
			s_aConsumed.Add(strSku);
		}
	}
}
