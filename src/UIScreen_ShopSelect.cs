/// <summary>
/// Sets up the panels of the shop selection screen. InitPanels picks one of two layouts, depending
/// on whether an in-app deal can currently be bought, and adds an offer-wall panel when that
/// service is active. Each used slot is set up as a screen link, an action or a purchase and then
/// shown, while unused slots are hidden. Entering the screen shows the shop bar, and Back hides it
/// after navigating back.
/// </summary>
public class UIScreen_ShopSelect : UIScreen_PanelBase
{
	public ShopBar						m_ShopBar;
	
	private string						m_ShopSuffix						= "_Shop";
	
	/// <summary>
	/// Counts the active panels among the first m_NumPanels slots, skipping null entries and
	/// indices past the end of the list.
	/// </summary>
	private int GetNumActivePanels()
	{
		int count = 0;
		for ( int i = 0; i < m_NumPanels; ++i ) {
			if ( m_PanelList != null && i < m_PanelList.Count && m_PanelList[i] != null && m_PanelList[i].activeSelf ) {
				count++;
			}
		}
		
		return count;
	}
		
	public override void InitPanels()
	{
		IAPDealItem deal = PTInAppPurchasing.GetAvailableDeal();
		if ( deal != null && deal.IsAvailableToPurchase() ) {
			InitPanelsWithDeal( deal );
		}
		else {
			InitPanelsNoDeal();
		}
	}
	
	public void InitPanelsNoDeal()
	{
		// Without a deal, slot 0 is gold and slot 1 is coins, and slot 2 is the offer wall when it
		// is active.
		int numPanels = 2;
		
		if ( PTSupersonicOfferWall.Instance.Active ) {
			numPanels = 3;
		}
		
		if ( numPanels == 2 ) {
			// With two panels, slot 3 is hidden here, because the hide after the loop only covers
			// slot 2.
			NGUITools.SetActive( m_PanelList[3], false );
		}
		
		for ( int i = 0; i < numPanels; ++i ) {
			ShopPanel script = m_PanelList[i].GetComponent<ShopPanel>();
			
			switch ( i ) {
				case 0:
					script.SetAsNewScreenButton( Text.Get( "STR_GOLDSHOP" ).ToUpper(), "Gold" + m_ShopSuffix, "GoldShop" );
					break;	
				
				case 2: // Offerwall
					if ( PTSupersonicOfferWall.Instance.Active ) {
						script.SetAsActionButton( Text.Get( "STR_FREEGOLD" ).ToUpper(), "FreeGold" + m_ShopSuffix, "TriggerOfferWall" );
					}
					break;
				default:
					script.SetAsNewScreenButton( Text.Get( "STR_COINSHOP" ).ToUpper(), "Coins" + m_ShopSuffix, "CoinShop" );
					break;
			}
			
			NGUITools.SetActive( m_PanelList[i], true );
		}
		
		// Hides the first unused slot, which is slot 2 with two panels or slot 3 with three, so
		// the list needs at least numPanels + 1 entries.
		NGUITools.SetActive( m_PanelList[numPanels], false );
	}
	
	public void InitPanelsWithDeal( IAPDealItem deal )
	{
		// With a deal, slot 0 is the deal, slot 1 is gold and slot 2 is coins, and slot 3 is the
		// offer wall when it is active.
		int numPanels = 3;
		
		if ( PTSupersonicOfferWall.Instance.Active ) {
			numPanels = 4;
		}
		
		for ( int i = 0; i < numPanels; ++i ) {
			ShopDealPanel script = m_PanelList[i].GetComponent<ShopDealPanel>();
			
			switch ( i ) {
				case 0:
					// Daily Deal
					string itemCost = PTInAppPurchasing.GetProductFormattedPrice( deal.GameID );
					string prodTitle = PTInAppPurchasing.GetProductTitle( deal.GameID );
					// The title lookup can return null, which is passed on unchanged.
					if ( prodTitle != null ) {
						prodTitle = prodTitle.ToUpper();
					}
					
					script.SetAsDeal( deal.GameID, deal );
					script.SetAsPurchaseItem( prodTitle, null, itemCost, null, deal.GameID, null, null );
					break;
				case 1:
					// Gold Shop
					script.SetAsNewScreenButton( Text.Get( "STR_GOLDSHOP" ).ToUpper(), "Gold" + m_ShopSuffix, "GoldShop" );
					break;
				case 3: // Offerwall
					if ( PTSupersonicOfferWall.Instance.Active ) {
						script.SetAsActionButton( Text.Get( "STR_FREEGOLD" ).ToUpper(), "FreeGold" + m_ShopSuffix, "TriggerOfferWall" );
					}
					break;
				default:
					script.SetAsNewScreenButton( Text.Get( "STR_COINSHOP" ).ToUpper(), "Coins" + m_ShopSuffix, "CoinShop" );
					break;
			}
			
			NGUITools.SetActive( m_PanelList[i], true );
		}
		
		if ( numPanels < 4 ) {
			NGUITools.SetActive( m_PanelList[3], false );
		}
	}
	
	public override void ButtonPressed( string strButton )
	{
		if ( strButton == "Back" || strButton == "HWBack" ) {
			m_ScreenManager.Back();			
			ShowShopBar( false );
		}
		else if ( strButton == "EnergyRefill" ) {
			Energy.DisplayRefillScreen();	
		}
	}
	
	public override void Enter()
	{
		base.Enter();
		ShowShopBar( true );
	}
	
	public override void Exit()
	{
		if ( !m_bStoreReachable && m_NetworkUnavailable != null ) {
			m_NetworkUnavailable.SetActive( false );
		}
	}
	
	public void ShowShopBar(bool bShow)
	{
		m_ShopBar.Show( bShow );
	}
}
