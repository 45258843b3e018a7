/*
 * Wraps the platform store manager with a static purchase state machine and a fixed catalogue of
 * in-app items, each known by a game ID and a store ID. PurchaseProduct or
 * RestoreCompletedTransactions moves the shared state out of Idle and stores the caller's
 * callbacks on PTStoreManager. The store then answers through PurchaseInProg and PurchaseResult,
 * which Start registers, or through RestoreSuccess and RestoreFail; these log analytics, forward
 * to those callbacks and return to Idle. Update requests product data until it is available,
 * retries a purchase interrupted by app suspension and refreshes a cached reachability flag every
 * few seconds. Price, title and currency lookups turn a game ID into a store ID before asking the
 * store.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PTInAppPurchasing : MonoBehaviour
{
	/// <summary>
	/// Seconds between reachability refreshes in Update; CheckConnecTime starts at this value so
	/// the first Update call refreshes the flag at once.
	/// </summary>
	private const float CheckConnectivityTime = 3.0f;

	/////////////////////////////////////////////////////////////////////////////////
	// Static

	public enum EPurchasingState
	{
		Idle,   
		Purchasing,	// state between pressing the "Buy" button and when get get the response - keyboard popup should be open during this state
		/// <summary>
		/// Set by PurchaseInProg once the store reports that a normal purchase is under way.
		/// </summary>
		AwaitingConfirmation,
		/// <summary>
		/// Set by RestoreCompletedTransactions; RestoreSuccess and RestoreFail return the state to
		/// Idle.
		/// </summary>
		RestoringPreviousTransactions,
		Suspended,	// Purchase screen is suspended - the underlying OS purchase is waiting for its results - will refresh when we regain control
	}

	/// <summary>
	/// Chooses how PurchaseResult treats a result: Restoring sends it through TransactionCompleted
	/// with no analytics and no change of state.
	/// </summary>
	public enum EPurchaseMode
	{
		Normal,
		Restoring,
	}

	public static void Log( string strString = "" )
	{
	}

	static bool StoreIsReachable_flag = false;
	/// <summary>
	/// Returns the value cached by Update rather than testing the connection now, so it stays false
	/// until Update has run at least once.
	/// </summary>
	static public bool StoreIsReachable()
	{
		return StoreIsReachable_flag;
	}	
	
	static float CheckConnecTime = CheckConnectivityTime;
	private static bool StoreIsReachable_()
	{
		return PTInternet.IsConnected();
	}

	/// <summary>
	/// Shared purchase state; PurchaseProduct, RestoreCompletedTransactions and CanPurchase succeed
	/// only while it is Idle.
	/// </summary>
	private static EPurchasingState s_State = EPurchasingState.Idle;
	private static EPurchaseMode s_Mode = EPurchaseMode.Normal;
	/// <summary>
	/// Details of the purchase in flight, captured when it starts so PurchaseResult can report them
	/// after the store has answered.
	/// </summary>
	private static string s_Purchase = null;
	public static string s_PurchaseID = null;
	private static string s_PurchasePrice = null;
	private static string s_PurchaseCurrency = null;
	
	//Panamera.dll does not support the CurrencySymbols equivalent to '¥', '₹', '₱', '₩', '₭', '₡', '₣', '₦', '₮', '₴', '฿', '₺' and so those causes crashes when submitting.
	//This code section is a work around to handle those kinds of symboles.
	private static char[] m_unsupportedCurrencySymbols = {'¥', '₹', '₱', '₩', '₭', '₡', '₣', '₦', '₮', '₴', '฿', '₺'};

	/// <summary>
	/// Arms a delayed retry only when a purchase was suspended mid-flight; UpdateDelayForcePurchase
	/// re-issues it about a second later.
	/// </summary>
	public static void OnAppResume()
	{
		if( s_State == EPurchasingState.Suspended && s_CurrentItemPurchasing != null )
		{
			s_SuspendedPurchasePending = true;
			s_SuspendedPurchaseTimer = 0f;
		}
	}

	static float s_SuspendedPurchaseTimer = 0f;
	static bool s_SuspendedPurchasePending = false;

	/// <summary>
	/// Drops any pending retry and marks an active purchase as Suspended; AwaitingConfirmation and
	/// restore states are left as they are.
	/// </summary>
	public static void OnAppSuspend()
	{
		s_SuspendedPurchasePending = false;
		s_SuspendedPurchaseTimer = 0f;

		if( s_State == EPurchasingState.Purchasing )
		{
			s_State = EPurchasingState.Suspended;
		}
	}

	/// <summary>
	/// Runs from Update. Adds frame time while a retry is pending and, once past one second, asks
	/// the store again for the same store ID. If the current item was cleared meanwhile, no call is
	/// made and the pending flag stays set.
	/// </summary>
	static void UpdateDelayForcePurchase()
	{
		if( s_SuspendedPurchasePending )
		{
			s_SuspendedPurchaseTimer += UnityEngine.Time.deltaTime;

			if( s_SuspendedPurchaseTimer > 1.0f )
			{
				// bit of hack - but give us some time to let re-establish connection
				if( s_CurrentItemPurchasing != null )
				{
					PTStoreManager.GetInstance().purchaseProduct( s_CurrentItemPurchasing, 1 );

					s_SuspendedPurchasePending = false;
					s_SuspendedPurchaseTimer = 0f;
				}
			}
		}
	}

	/////////////////////////////
	//Available Items
	private static IAPItem[] s_Items =
	new IAPItem[]{
				new IAPItem( "Coins_0",		"gunfinger_coins_smallest",	ECurrencyType.Cash,	15000,	null,		null,				true ),
				new IAPItem( "Coins_1",		"gunfinger_coins_small",	ECurrencyType.Cash,	45000,	"STR_10PC",	null,				true ),
				new IAPItem( "Coins_2",		"gunfinger_coins_medium",	ECurrencyType.Cash,	100000,	"STR_20PC",	"STR_MOSTPOPULAR",	true ),
				new IAPItem( "Coins_3",		"gunfinger_coins_medium2",	ECurrencyType.Cash,	200000,	"STR_30PC",	null,				true ),
				new IAPItem( "Coins_4",		"gunfinger_coins_large",	ECurrencyType.Cash,	340000,	"STR_40PC",	null,				true ),
				new IAPItem( "Coins_5",		"gunfinger_coins_largest",	ECurrencyType.Cash,	530000,	"STR_50PC",	"STR_BESTVALUE",	true ),
				new IAPItem( "Gold_0",		"gunfinger_gold_smallest",	ECurrencyType.Gold,	30,		null,		null,				true ),
				new IAPItem( "Gold_1",		"gunfinger_gold_small",		ECurrencyType.Gold,	90,		"STR_10PC",	null,				true ),
				new IAPItem( "Gold_2",		"gunfinger_gold_medium",	ECurrencyType.Gold,	195,	"STR_20PC",	"STR_MOSTPOPULAR",	true ),
				new IAPItem( "Gold_3",		"gunfinger_gold_medium2",	ECurrencyType.Gold,	400,	"STR_30PC",	null,				true ),
				new IAPItem( "Gold_4",		"gunfinger_gold_large",		ECurrencyType.Gold,	680,	"STR_40PC",	null,				true ),
				new IAPItem( "Gold_5",		"gunfinger_gold_largest",	ECurrencyType.Gold,	1060,	"STR_50PC",	"STR_BESTVALUE",	true ),
			 
				new IAPDealItem("Deal_1",	"gunfinger_pack_1",		"PistolTier1Premium_1", "ShotgunTier1Premium_1",	"MachineGunTier1Premium_1",		"Coins_0",	"Gold_0", 24, false),
				new IAPDealItem("Deal_2",	"gunfinger_pack_2",		"PistolTier2Premium_1", "ShotgunTier2Premium_1",	"MachineGunTier2Premium_1",		"SniperRifleTier2Premium_1", "Gold_0", 24, false),
				new IAPDealItem("Deal_3",	"gunfinger_pack_3",		"PistolTier3Premium_1", "ShotgunTier3Premium_1",	"MachineGunTier3Premium_1",		"SniperRifleTier3Premium_1", "Gold_0", 24, false),
				
				new IAPCurrencyPackItem("CrazyDeal_1",	"gunfinger_crazy_deal",	195, 100000, null, null, false),
				new IAPCurrencyPackItem("CrazyDeal_2",	"gunfinger_insane_deal",230, 100000, null, null, false),
		  };

	/// <summary>
	/// Store ID of the purchase in flight; set by PurchaseProduct, cleared by PurchaseResult and
	/// read by the resume retry.
	/// </summary>
	static string s_CurrentItemPurchasing = null;

	/// <summary>
	/// Linear search of the catalogue by game ID; returns the first match, or null when the ID is
	/// unknown.
	/// </summary>
	public static IAPItem GetIAPItem( string GameID )
	{
		for( int i=0 ; i < s_Items.Length ; i++ )
		{
			if( s_Items[ i ].GameID == GameID )
			{
				return s_Items[ i ];
			}
		}

		return null;
	}

	/// <summary>
	/// Finds the lowest-Value item of the given type whose Value covers iCurrency, keeping the
	/// earlier entry on a tie. It then steps forward by up to iPackOffset array positions, taking
	/// each later entry of the same type. For example, Cash with 50000 picks Coins_2 (100000), and
	/// an offset of 2 moves to Coins_4 (340000). Returns null when no item of that type is large
	/// enough, and the offset is then not applied.
	/// </summary>
	public static IAPItem GetSmallestIAPToCoverCost( ECurrencyType Type, int iCurrency, int iPackOffset = 0 )
	{
		DebugUtil.Assert( iPackOffset >= 0, "Invalid iPackOffset" );

		IAPItem FoundIAPPack = null;
		int iFoundPackIndex = 0;
		
		for( int i=0 ; i < s_Items.Length ; i++ )
		{
			if( s_Items[ i ].Type == Type )
			{
				if( s_Items[ i ].Value >= iCurrency )
				{
					if( ( FoundIAPPack == null ) || ( s_Items[ i ].Value < FoundIAPPack.Value ) )
					{
						FoundIAPPack = s_Items[ i ];
						iFoundPackIndex = i;
					}
				}
			}
		}


		// Steps go by array position, so an entry of another type uses up a step without being
		// taken, and the walk stops at the end of the array.
		if( iPackOffset > 0 && FoundIAPPack != null )
		{
			for( int i=1 ; i <= iPackOffset ; i++ )
			{
				if( ( iFoundPackIndex + i ) < s_Items.Length )
				{
					if( s_Items[ iFoundPackIndex + i ].Type == Type )
					{
						FoundIAPPack = s_Items[ iFoundPackIndex + i ];
					}
				}
				else
				{
					break;
				}
			}
		}
		
		return FoundIAPPack;
	}

	/// <summary>
	/// Maps a game ID to its store ID; on a miss the out value is null and false is returned.
	/// </summary>
	public static bool GetStoreConnectID( string GameID, out string StoreConnectID )
	{
		for( int i=0 ; i < s_Items.Length ; i++ )
		{
			if( s_Items[ i ].GameID == GameID )
			{
				StoreConnectID = s_Items[ i ].StoreConnectID;
				return true;
			}
		}

		StoreConnectID = null;
		return false;
	}

	/// <summary>
	/// Reverse of GetStoreConnectID; TransactionCompleted uses it to turn restored store IDs back
	/// into game IDs.
	/// </summary>
	public static bool GetGameID( string StoreConnectID, out string GameID )
	{
		for( int i=0 ; i < s_Items.Length ; i++ )
		{
			if( s_Items[ i ].StoreConnectID == StoreConnectID )
			{
				GameID = s_Items[ i ].GameID;
				return true;
			}
		}

		GameID = null;
		return false;
	}

	/// <summary>
	/// Returns the first deal item in catalogue order that reports itself available, or null if
	/// none does.
	/// </summary>
	public static IAPDealItem GetAvailableDeal()
	{
		for( int i=0 ; i < s_Items.Length ; i++ )
		{
			IAPDealItem PotentialDeal = s_Items[ i ] as IAPDealItem;

			if( PotentialDeal != null )
			{
				if( PotentialDeal.IsAvailableToPurchase() )
				{
					return PotentialDeal;
				}
			}
		}

		return null;
	}
	
	/////////////////////////////////////////////////////////////////////////////////
	// MonoBehaviour
	
	void Start()
	{
		// Registers the static result and progress handlers; store callbacks reach the caller's
		// delegates only through these.
		PTStoreManager.GetInstance().Initialise(
			new PTStoreManager.PurchaseEndedDelegate( PurchaseResult ),
			new PTStoreManager.SimplePurchaseDelegate( PurchaseInProg )
		);
	}
		
	/////////////////////////////////////////////////////////////////////////////////
	// Publlic Methods

	public static EPurchasingState GetState()
	{
		return s_State;
	}
		
	public static bool ProductDataAvailable()
	{
		PTStoreManager.EProductDataState State = PTStoreManager.GetInstance().GetProductDataState();
		
		if( State == PTStoreManager.EProductDataState.Available )
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// True only when idle, when a live internet check passes (not the cached flag), and when the
	/// store itself allows purchases.
	/// </summary>
	public static bool CanPurchase()
	{
		if( s_State == EPurchasingState.Idle )
		{
			if( !PTInternet.IsConnected() )
			{
				return false;
			}

			return PTStoreManager.GetInstance().CanPurchase();
		}
		
		return false;
	}

	/// <summary>
	/// Starts a purchase by game ID. It logs and returns false without changing state when the ID
	/// is unknown, a transaction is already running or the store refuses. On success the caller's
	/// delegates replace any earlier ones on PTStoreManager. Price and currency are captured before
	/// the store call because PurchaseResult reports them later.
	/// </summary>
	public static bool PurchaseProduct( String ProductName, PTStoreManager.PurchaseEndedDelegate purchaseEnded = null, PTStoreManager.SimplePurchaseDelegate purchaseInProg = null )
	{
		string StoreConnectID = string.Empty;

		if( GetStoreConnectID( ProductName, out StoreConnectID ) )
		{
			if( s_State == EPurchasingState.Idle )
			{
				PTStoreManager store = PTStoreManager.GetInstance();
	
				if( store.CanPurchase() )
				{
					Log( "Preparing to purchase product: " + ProductName + "/" + StoreConnectID );
					
					PTStoreManager.s_PurchaseEndedDelegate = purchaseEnded;
					PTStoreManager.s_PurchaseInProgDelegate = purchaseInProg;
					
					s_State = EPurchasingState.Purchasing;
					s_Mode = EPurchaseMode.Normal;
					s_Purchase = ProductName;
					s_PurchaseID = StoreConnectID;
					s_PurchasePrice = GetProductPrice( ProductName );
					// Currency is the code followed by the symbol; a null from either lookup adds
					// nothing to the concatenated string.
					s_PurchaseCurrency = GetCurrencyCode( ProductName ) + GetCurrencySymbol( ProductName );

					s_CurrentItemPurchasing = s_PurchaseID;
										
					PTStoreManager.GetInstance().purchaseProduct( StoreConnectID, 1 );
					
					return true;
				}
				else
				{
					Log( "ERROR StoreKit could not start purchase process." );
				}
			}
			else
			{
				Log( "ERROR transaction already in process, could not start another purchase." );
			}
		}
		else
		{
			Log( "ERROR Product not found" );
		}

		return false;
	}

	/// <summary>
	/// Requests product data for the whole catalogue whenever the cached reachability flag is set,
	/// whatever the current product data state.
	/// </summary>
	public static void ForceUpdatePurchases()
	{
		if( StoreIsReachable() )
		{
			Debug.Log( "*** Updating Purchases" );
			string[] ProductIDs = new string[ s_Items.Length ];

			for( int i=0 ; i < s_Items.Length ; i++ )
			{
				ProductIDs[ i ] = s_Items[ i ].StoreConnectID;
			}

			PTStoreManager.GetInstance().RequestStoreProductData( ProductIDs );
		}
	}
		
	public static void Update( float fTimeStep )
	{
		// request product infos
		if(	( PTStoreManager.GetInstance().GetProductDataState() == PTStoreManager.EProductDataState.Null ) ||
			( PTStoreManager.GetInstance().GetProductDataState() == PTStoreManager.EProductDataState.Unavailable ) )
		{
			// The request is sent again on every call while data is Null or Unavailable and the
			// store is reachable.
			if( StoreIsReachable() )
			{
				string[] ProductIDs = new string[ s_Items.Length ];

				for( int i=0 ; i < s_Items.Length ; i++ )
				{
					ProductIDs[ i ] = s_Items[ i ].StoreConnectID;
				}

				PTStoreManager.GetInstance().RequestStoreProductData( ProductIDs );
			}
		}

		UpdateDelayForcePurchase();
		
		// The timer resets to zero, dropping any overshoot. With a 0.5 s step, the first call
		// refreshes at once (3.0 + 0.5 ≥ 3), and after that every sixth call does.
		CheckConnecTime += fTimeStep;
		if (CheckConnecTime >= CheckConnectivityTime) {
			CheckConnecTime = 0;
			StoreIsReachable_flag = StoreIsReachable_();
		}

	}
	
	/////////////////////////////////////////////////////////////////////////////////
	// Protected Methods	
		
	private static void PurchaseResult( EPurchaseResult result, string strMessage )
	{		
		// Store callback for the end of a purchase or of each restored transaction. In restore
		// mode the store ID is taken from the message and passed to TransactionCompleted. The
		// state is left alone there, so RestoreSuccess or RestoreFail end the restore.
		Log( result + ", " + strMessage );
		s_CurrentItemPurchasing = null;

		if( s_Mode == EPurchaseMode.Restoring )
		{
			TransactionCompleted( result, PTStoreManager.GetInstance().ExtractStrStoreConnectID( strMessage ) );
		}
		else
		{
			// On success the caller receives the game ID in place of the store message, and on
			// cancel both strings become "Cancelled". On failure the store message is passed on
			// unchanged, and any other result keeps "Unknown".
			string strResult = "Unknown";

			switch( result )
			{
				case EPurchaseResult.Succeeded:
				{
					Log( "Success! " + strMessage );
					strMessage = s_Purchase;
					strResult = "Success";
				}
				break;
				
				case EPurchaseResult.Cancelled:
				{
					Log( "Cancelled! " + strMessage );
					strResult = strMessage = "Cancelled";
				}
				break;
				
				case EPurchaseResult.Failed:
				{
					strResult = "Failed";
					Log( "Failed! " + strMessage );
				}
				break;
			}
			
			// this is a tracing variable - to see if we can link the M_Purchase and S_Cheat to the same player if they choose to mess around (*see S_Cheat for more information)
			string strSubID = MathUtil.Md5Sum( SystemInfo.deviceUniqueIdentifier + System.DateTime.Now.ToString() );
			
			Dictionary<string, string> dictParameters = new Dictionary<string, string>();
			dictParameters.Add( "SubID", strSubID );
			dictParameters.Add( "PackageID", s_PurchaseID );
			dictParameters.Add( "PlayerLevel", GameData.GetInstance().GetPlayerData().GetCurrentLevel().ToString() );
			dictParameters.Add( "CashAtPurchaseTime", GameData.GetInstance().GetPlayerData().GetCurrentCurrency( ECurrencyType.Cash ).ToString() );
			dictParameters.Add( "GoldAtPurchaseTime", GameData.GetInstance().GetPlayerData().GetCurrentCurrency( ECurrencyType.Gold ).ToString() );

			dictParameters.Add( "Result", strResult );
			dictParameters.Add( "Cheater", PTCheatDetection.HasEverBeenFlaggedACheat() ? "1" : "0" );
			// Price and currency are those captured when the purchase started, not read again from
			// the store.
			dictParameters.Add( "MoneyPaid", s_PurchasePrice );
			dictParameters.Add( "Currency", s_PurchaseCurrency );
			
			PTAnalytics.LogEventWithParameters( "M_Purchase", dictParameters );

			// Analytics event for logging if the game thinks we are cheating
			Dictionary<string, string> dictCheatParameters = new Dictionary<string, string>();
			dictCheatParameters.Add( "SubID", strSubID );
			dictCheatParameters.Add( "Tools", PTCheatDetection.GetCrackInfo() );
			dictCheatParameters.Add( "AppIntegrity", PTCheatDetection.IsDeviceCracked() ? "0" : "1" );
			dictCheatParameters.Add( "EverCheated", PTCheatDetection.HasEverBeenFlaggedACheat() ? "1" : "0" );
			dictCheatParameters.Add( "TotalActiveTime", PTAnalytics.GetTotalActiveTime().TotalSeconds.ToString() );
			
			PTAnalytics.LogEventWithParameters( "S_Cheat", dictCheatParameters );
			
			// The caller's delegate runs before the state returns to Idle, so a purchase started
			// from inside it is refused.
			if( PTStoreManager.s_PurchaseEndedDelegate != null )
			{
				PTStoreManager.s_PurchaseEndedDelegate( result, strMessage );
			}

			s_State = EPurchasingState.Idle;
		}
	}
	
	/// <summary>
	/// Store callback for a purchase under way; during restores it does nothing. Otherwise it moves
	/// to AwaitingConfirmation and notifies the caller.
	/// </summary>
	private static void PurchaseInProg()
	{
		Log( string.Empty );

		if( s_Mode != EPurchaseMode.Restoring )
		{
			s_State = EPurchasingState.AwaitingConfirmation;

			if( PTStoreManager.s_PurchaseInProgDelegate != null )
			{
				PTStoreManager.s_PurchaseInProgDelegate();
			}
		}
	}
	
	/// <summary>
	/// This getter and the four below map the game ID to a store ID and ask the store. An unknown
	/// game ID gives null without a store query.
	/// </summary>
	public static string GetProductTitle( string strName )
	{
		string StoreConnectID = null;
		if( GetStoreConnectID( strName, out StoreConnectID ) )
		{
			return PTStoreManager.GetInstance().GetProductTitle( StoreConnectID );
		}

		return null;
	}
		
	public static string GetProductDescription( string strName )
	{
		string StoreConnectID = null;
		if( GetStoreConnectID( strName, out StoreConnectID ) )
		{
			return PTStoreManager.GetInstance().GetProductDescription( StoreConnectID );
		}

		return null;
	}

	public static string GetProductPrice( string strName )
	{
		string StoreConnectID = null;
		if( GetStoreConnectID( strName, out StoreConnectID ) )
		{
			return PTStoreManager.GetInstance().GetProductPrice( StoreConnectID );
		}

		return null;
	}
			
	public static string GetCurrencyCode( string strName )
	{
		string StoreConnectID = null;
		if( GetStoreConnectID( strName, out StoreConnectID ) )
		{
			return PTStoreManager.GetInstance().GetProductCurrencyCode( StoreConnectID );
		}

		return null;
	}
	
	public static string GetCurrencySymbol( string strName )
	{
		string StoreConnectID = null;
		if( GetStoreConnectID( strName, out StoreConnectID ) )
		{
			return PTStoreManager.GetInstance().GetProductCurrencySymbol( StoreConnectID );
		}
	
		return null;
	}
	
	/// <summary>
	/// Removes the first occurrence of the first listed symbol found, then returns at once, so at
	/// most one character is removed. For example "₩1,200" becomes "1,200". A string with none of
	/// the listed symbols comes back unchanged. GetProductFormattedPrice calls it only with a
	/// non-null string.
	/// </summary>
	public static string RemoveUnsupportedCurrencySymbols( string formattedString )
	{
		string newString = formattedString;
		
		foreach( char c in m_unsupportedCurrencySymbols )
		{
			if( formattedString.Contains(c.ToString()) )
			{
				string charStr = c.ToString();
				int symbolIndex = formattedString.IndexOf(charStr);
				newString = formattedString.Remove(symbolIndex, charStr.Length);
				return newString;
			}			
		}
		
		return newString;
	}

	public static string GetProductFormattedPrice( string strName )
	{
		string StoreConnectID = null;
		if( GetStoreConnectID( strName, out StoreConnectID ) )
		{
			string formattedString = PTStoreManager.GetInstance().GetProductFormattedPrice( StoreConnectID );		
			if( formattedString != null )
			{
				formattedString = RemoveUnsupportedCurrencySymbols( formattedString );
			}
			
			return formattedString;
		}

		return null;
	}

	/// <summary>
	/// Only deal items are saved and loaded; currency pack items appear only in ClearSave.
	/// </summary>
	public static void Save()
	{
		for( int i=0 ; i < s_Items.Length ; i++ )
		{
			IAPDealItem DealItem = s_Items[ i ] as IAPDealItem;

			if( DealItem != null )
			{
				DealItem.Save();
			}
		}
	}

	public static void Load()
	{
		for( int i=0 ; i < s_Items.Length ; i++ )
		{
			IAPDealItem DealItem = s_Items[ i ] as IAPDealItem;

			if( DealItem != null )
			{
				DealItem.Load();
			}
		}
	}

	/// <summary>
	/// Clears saved data for both deal items and currency pack items.
	/// </summary>
	public static void ClearSave()
	{
		for( int i=0 ; i < s_Items.Length ; i++ )
		{
			IAPDealItem DealItem = s_Items[ i ] as IAPDealItem;

			if( DealItem != null )
			{
				DealItem.ClearSave();
			}

			IAPCurrencyPackItem CurrencyPackItem = s_Items[ i ] as IAPCurrencyPackItem;

			if( CurrencyPackItem != null )
			{
				CurrencyPackItem.ClearSave();
			}
		}
	}
		
	/// <summary>
	/// Begins a restore only when idle. It clears the progress delegate and installs the caller's
	/// delegate as the completion delegate. TransactionCompleted then invokes that delegate once
	/// per restored item, with its game ID. When another operation is running, it returns false and
	/// changes nothing.
	/// </summary>
	public static bool RestoreCompletedTransactions( PTStoreManager.PurchaseEndedDelegate purchaseCompleted )
	{
		Debug.Log( "RestoreCompletedTransactions STATE: " + s_State.ToString() );

		if( s_State == EPurchasingState.Idle )
		{
			Debug.Log( "RestoreCompletedTransactions: Starting restore operation" );
			
			PTStoreManager.s_PurchaseInProgDelegate = null;
			PTStoreManager.s_PurchaseEndedDelegate = purchaseCompleted;
			
			s_State = EPurchasingState.RestoringPreviousTransactions;
			s_Mode = EPurchaseMode.Restoring;

			PTStoreManager.GetInstance().RestoreCompletedTransactions( 
				new PTStoreManager.SimplePurchaseDelegate( RestoreSuccess ),
				new PTStoreManager.SimplePurchaseDelegate( RestoreFail ) );
					
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Ends a restore. s_Mode stays Restoring until the next PurchaseProduct resets it, so
	/// PurchaseInProg and PurchaseResult treat callbacks as restores until then.
	/// </summary>
	static void RestoreSuccess()
	{
		DebugUtil.Assert( s_State == EPurchasingState.RestoringPreviousTransactions, "unexpected state" );
		
		Log( string.Empty );
		s_State = EPurchasingState.Idle;
	}

	/// <summary>
	/// Shows a modal message box with the localised title in upper case and the body text, then
	/// returns to Idle.
	/// </summary>
	static void RestoreFail()
	{
		DebugUtil.Assert( s_State == EPurchasingState.RestoringPreviousTransactions, "unexpected state" );

		Log( string.Empty );

		string strMessage = Text.Get( "STR_RESTOREFAILEDTITLE" ).ToUpper();
		string strBody = Text.Get( "STR_RESTOREFAILEDMESSAGE" );

		UIScreen_Dialog_MessageBoxMedium.GetInstance().Setup( strMessage, strBody, true, true, null, null );
		UIScreenManager.GetInstance().ActivateScreen( "Dialog_MessageBoxMedium", EUIScreenActivate.ActivateModalDialog );

		s_State = EPurchasingState.Idle;
	}
		
	/// <summary>
	/// A restored store ID that is not in the catalogue is dropped, and the caller is not notified.
	/// </summary>
	static private void TransactionCompleted( EPurchaseResult result, string strStoreConnectID )
	{
		Log( result.ToString() + ", " + strStoreConnectID );

		string strGameID = null;
		if( GetGameID( strStoreConnectID, out strGameID ) )
		{
			if( PTStoreManager.s_PurchaseEndedDelegate != null )
			{
				PTStoreManager.s_PurchaseEndedDelegate( result, strGameID );
			}
		}		
	}
}

/// <summary>
/// Catalogue entry linking a game ID to a store product, with the currency type and amount it
/// grants plus optional text keys for a discount label and a ribbon.
/// </summary>
public class IAPItem
{
	public string GameID;
	public string StoreConnectID;
	public ECurrencyType Type;
	/// <summary>
	/// Only the parameterless constructor sets SubType; the full constructor leaves it at the
	/// enum's zero value.
	/// </summary>
	public EIAPSubType SubType;
	public int Value;

	public string DiscountPercentageID;
	public string RibbonTextID;

	public bool IsConsumable;

	/// <summary>
	/// Leaves the text keys null and IsConsumable false.
	/// </summary>
	public IAPItem()
	{
		GameID = null;
		StoreConnectID = null;
		Type = ECurrencyType.Invalid;
		SubType = EIAPSubType.Normal;
		Value = 0;
	}

	public IAPItem( 
		string gameID, 
		string storeConnectID,
		ECurrencyType type,
		int value,
		string strDiscountPercentageID,
		string strRibbonTextID,
		bool isConsumable
	)
	{
		GameID = gameID;
		StoreConnectID = storeConnectID;
		Type = type;
		Value = value;
		DiscountPercentageID = strDiscountPercentageID;
		RibbonTextID = strRibbonTextID;
		IsConsumable = isConsumable;
	}
}
