/*
 * Connects the Google Play billing plugin to PTStoreManager. Initialise subscribes four plugin
 * events and starts the plugin, and every later answer arrives through those handlers.
 * RequestStoreProductData and RestoreCompletedTransactions both send an inventory query. The
 * success handler rebuilds m_Products, which the product getters read, and m_bRestoring decides
 * whether that same answer is also reported as a restore. Purchases go straight to the plugin, and
 * the purchase handlers report success, cancel or failure, consuming consumable items first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

// The Android PTStoreManager, over the Google Play billing plugin (GoogleIAB / GoogleIABManager).
public class PTGooglePlayStore : PTStoreManager
{
	private const string c_strPublicKey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
	private const int c_iResponseUserCancelled = 1;

	private Dictionary<string, GoogleSkuInfo> m_Products = new Dictionary<string, GoogleSkuInfo>();
	/// <summary>
	/// The IDs from the last RequestStoreProductData call. A restore queries these, so it covers no
	/// products if no request has been made yet.
	/// </summary>
	private string[] m_aProductIDs = new string[0];
	private bool m_bRestoring = false;

	public override void Initialise(PurchaseEndedDelegate purchaseEnded, SimplePurchaseDelegate purchaseInProg = null)
	{
		m_PurchaseResult = purchaseEnded;
		m_PurchaseAwaitingConfirmation = purchaseInProg;
		// Removing each handler before adding it keeps one subscription per event when Initialise
		// runs again; removing a handler that is not subscribed does nothing.
		GoogleIABManager.queryInventorySucceededEvent -= OnQueryInventorySucceeded;
		GoogleIABManager.queryInventoryFailedEvent -= OnQueryInventoryFailed;
		GoogleIABManager.purchaseSucceededEvent -= OnPurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent -= OnPurchaseFailed;
		GoogleIABManager.queryInventorySucceededEvent += OnQueryInventorySucceeded;
		GoogleIABManager.queryInventoryFailedEvent += OnQueryInventoryFailed;
		GoogleIABManager.purchaseSucceededEvent += OnPurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent += OnPurchaseFailed;
		GoogleIAB.init(c_strPublicKey);
		m_Initialised = true;
	}

	public override void RequestStoreProductData(string[] productIds)
	{
		if (m_ProductDataState == EProductDataState.Requested || m_ProductDataState == EProductDataState.Updating)
		{
			return;
		}
		m_aProductIDs = productIds;
		// Available becomes Updating and any other state becomes Requested. CanPurchase is false
		// in both until productListReceivedEvent sets the state again.
		m_ProductDataState = (m_ProductDataState == EProductDataState.Available) ? EProductDataState.Updating : EProductDataState.Requested;
		GoogleIAB.queryInventory(productIds);
	}

	public override void productListReceivedEvent(object productList)
	{
		// The map is rebuilt from each answer, so products missing from it stop resolving; an
		// empty list leaves the data Unavailable.
		m_Products.Clear();
		foreach (GoogleSkuInfo sku in (List<GoogleSkuInfo>)productList)
		{
			m_Products[sku.productId] = sku;
		}
		m_ProductDataState = m_Products.Count > 0 ? EProductDataState.Available : EProductDataState.Unavailable;
		m_ProductDataTime = DateTime.Now;
	}

	public override bool CanPurchase()
	{
		return m_Initialised && m_ProductDataState == EProductDataState.Available;
	}

	// Google Play has no "purchasing" callback: the purchase stays Purchasing while its window is up, so that a
	// suspend meanwhile is retried on resume (PTInAppPurchasing.OnAppSuspend/OnAppResume).
	public override void purchaseProduct(string PurchaseID, int quantity)
	{
		GoogleIAB.purchaseProduct(PurchaseID);
	}

	public override string ExtractStrStoreConnectID(string strMessage)
	{
		return strMessage;
	}

	// Asks the store what the account owns; once the restore has finished, every owned product is reported as a
	// succeeded purchase (PTInAppPurchasing passes them on in its restoring mode).
	public override void RestoreCompletedTransactions(SimplePurchaseDelegate restoreSuccess, SimplePurchaseDelegate restoreFailed)
	{
		m_RestoreSuccess = restoreSuccess;
		m_RestoreFailure = restoreFailed;
		m_bRestoring = true;
		GoogleIAB.queryInventory(m_aProductIDs);
	}

	private void OnQueryInventorySucceeded(List<GooglePurchase> aPurchases, List<GoogleSkuInfo> aSkus)
	{
		productListReceivedEvent(aSkus);
		if (m_bRestoring)
		{
			m_bRestoring = false;
			restoreTransactionsFinished();
			foreach (GooglePurchase purchase in aPurchases)
			{
				if (purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased)
				{
					purchaseSuccessful(purchase.productId);
				}
			}
		}
	}

	private void OnQueryInventoryFailed(string strError)
	{
		// Any failed query, including a refresh of data that was Available, turns purchasing off.
		// m_Products keeps its old entries, so the getters still answer.
		m_ProductDataState = EProductDataState.Unavailable;
		if (m_bRestoring)
		{
			m_bRestoring = false;
			restoreTransactionsFailed(strError);
		}
	}

	private void OnPurchaseSucceeded(GooglePurchase purchase)
	{
		string strGameID;
		// Only a consumable with a known game ID is consumed, so it can be bought again; anything
		// else stays owned and shows up in later inventory queries.
		if (PTInAppPurchasing.GetGameID(purchase.productId, out strGameID) && PTInAppPurchasing.GetIAPItem(strGameID).IsConsumable)
		{
			GoogleIAB.consumeProduct(purchase.productId);
		}
		purchaseSuccessful(purchase.productId);
	}

	private void OnPurchaseFailed(string strError, int iResponse)
	{
		// Response 1 means the player backed out and is reported as a cancel; every other code is
		// a failure.
		if (iResponse == c_iResponseUserCancelled)
		{
			purchaseCancelled(strError);
		}
		else
		{
			purchaseFailed(strError);
		}
	}

	private GoogleSkuInfo GetProduct(string strID)
	{
		GoogleSkuInfo sku = null;
		m_Products.TryGetValue(strID, out sku);
		return sku;
	}

	// Google Play adds the app name in brackets to every title: "100 Gold (Gun Finger)".
	public override string GetProductTitle(string strID)
	{
		GoogleSkuInfo sku = GetProduct(strID);
		// Only a bracket group at the very end is removed, along with the spaces around it: "Coins
		// (Extra) (App)" -> "Coins (Extra)". A title without one is returned as is.
		return sku == null ? null : Regex.Replace(sku.title, @"\s*\([^)]*\)\s*$", string.Empty);
	}

	public override string GetProductDescription(string strID)
	{
		GoogleSkuInfo sku = GetProduct(strID);
		return sku == null ? null : sku.description;
	}

	public override string GetProductPrice(string strID)
	{
		GoogleSkuInfo sku = GetProduct(strID);
		// priceAmountMicros is in millionths of the currency unit: 790000 -> 0.79 -> "0.79",
		// always with a dot and two decimals.
		return sku == null ? null : (sku.priceAmountMicros / 1000000.0).ToString("0.00", CultureInfo.InvariantCulture);
	}

	public override string GetProductFormattedPrice(string strID)
	{
		GoogleSkuInfo sku = GetProduct(strID);
		return sku == null ? null : sku.price;
	}

	public override string GetProductCurrencyCode(string strID)
	{
		GoogleSkuInfo sku = GetProduct(strID);
		return sku == null ? null : sku.priceCurrencyCode;
	}

	// The formatted price without its digits, separators and spaces: "£0.79" -> "£".
	public override string GetProductCurrencySymbol(string strID)
	{
		GoogleSkuInfo sku = GetProduct(strID);
		// Letters are kept, so "US$1.99" gives "US$".
		return sku == null ? null : Regex.Replace(sku.price, @"[\d\s.,\u00a0]", string.Empty);
	}
}
