/*
 * Defines a store interface whose concrete implementation is created lazily as one shared instance
 * through GetInstance. Subclasses supply product data queries and purchase requests. The shared
 * callback methods below turn store outcomes into calls on delegates kept in protected fields,
 * which this class reads but never assigns, so a subclass must set them for results to reach any
 * caller.
 */
using System;

public abstract class PTStoreManager
{
	public enum EProductDataState
	{
		Null,
		Requested,
		Available,
		Updating,
		Unavailable
	}

	public delegate void PurchaseEndedDelegate(EPurchaseResult result, string message);

	public delegate void SimplePurchaseDelegate();

	public static PTStoreManager.PurchaseEndedDelegate s_PurchaseEndedDelegate;

	public static PTStoreManager.SimplePurchaseDelegate s_PurchaseInProgDelegate;

	protected bool m_Initialised;

	protected PTStoreManager.EProductDataState m_ProductDataState;

	/// <summary>
	/// Set at construction and never updated by this class, so GetProductDataTime returns that
	/// moment unless a subclass changes it.
	/// </summary>
	protected DateTime m_ProductDataTime = DateTime.Now;

	protected PTStoreManager.PurchaseEndedDelegate m_PurchaseResult;

	protected PTStoreManager.SimplePurchaseDelegate m_PurchaseAwaitingConfirmation;

	protected PTStoreManager.SimplePurchaseDelegate m_RestoreSuccess;

	protected PTStoreManager.SimplePurchaseDelegate m_RestoreFailure;

	public static PTStoreManager instance = null;

	public abstract void Initialise(PTStoreManager.PurchaseEndedDelegate purchaseEnded, PTStoreManager.SimplePurchaseDelegate purchaseInProg = null);

	public abstract void RequestStoreProductData(string[] productIds);

	public abstract void productListReceivedEvent(object productList);

	public abstract bool CanPurchase();

	public abstract void purchaseProduct(string PurchaseID, int quantity);

	public abstract string ExtractStrStoreConnectID(string strMessage);

	public abstract void RestoreCompletedTransactions(PTStoreManager.SimplePurchaseDelegate restoreSuccess, PTStoreManager.SimplePurchaseDelegate restoreFailed);

	public abstract string GetProductTitle(string strID);

	public abstract string GetProductDescription(string strID);

	public abstract string GetProductPrice(string strID);

	public abstract string GetProductFormattedPrice(string strID);

	public abstract string GetProductCurrencyCode(string strID);

	public abstract string GetProductCurrencySymbol(string strID);

	/// <summary>
	/// Empty body: every message logged through here is discarded.
	/// </summary>
	public static void Log(string strString = "")
	{
	}

	public static void CreateInstance()
	{
		// Always builds the Google Play implementation; the assert checks that the result is
		// non-null.
		PTStoreManager.instance = new PTGooglePlayStore();
		DebugUtil.Assert(PTStoreManager.instance != null, "No Store implementation on this platform yet!");
	}

	public static PTStoreManager GetInstance()
	{
		// The first call creates the instance; later calls reuse it unless instance is reset to
		// null.
		if (PTStoreManager.instance == null)
		{
			PTStoreManager.CreateInstance();
		}
		return PTStoreManager.instance;
	}

	public void purchaseFailed(string error)
	{
		PTStoreManager.Log(error);
		// The null check lets a result arrive before any result callback is set without throwing.
		if (this.m_PurchaseResult != null)
		{
			this.m_PurchaseResult(EPurchaseResult.Failed, error);
		}
	}

	public void purchaseCancelled(string error)
	{
		PTStoreManager.Log(error);
		if (this.m_PurchaseResult != null)
		{
			this.m_PurchaseResult(EPurchaseResult.Cancelled, error);
		}
	}

	public void purchaseSuccessful(string result)
	{
		PTStoreManager.Log(result);
		if (this.m_PurchaseResult != null)
		{
			this.m_PurchaseResult(EPurchaseResult.Succeeded, result);
		}
	}

	public DateTime GetProductDataTime()
	{
		return this.m_ProductDataTime;
	}

	/// <summary>
	/// The error text is logged but not passed on, because the failure callback takes no arguments.
	/// </summary>
	public void restoreTransactionsFailed(string error)
	{
		PTStoreManager.Log(error);
		if (this.m_RestoreFailure != null)
		{
			this.m_RestoreFailure();
		}
	}

	public void restoreTransactionsFinished()
	{
		PTStoreManager.Log(string.Empty);
		if (this.m_RestoreSuccess != null)
		{
			this.m_RestoreSuccess();
		}
	}

	public PTStoreManager.EProductDataState GetProductDataState()
	{
		return this.m_ProductDataState;
	}

	/// <summary>
	/// The base answer is false for every ID; subclasses may override it.
	/// </summary>
	public virtual bool IsOwned(string purchaseID)
	{
		return false;
	}
}
