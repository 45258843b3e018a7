/*
 * Fills the currency shop's panels from in-app purchase data and handles its buttons. For each of
 * m_NumPanels panels it builds a product id from m_Currency and the index. It then looks up that
 * product's title, amount, price and optional ribbon and discount text, and passes them to
 * ShopPanel.SetAsPurchaseItem. App pause and resume are forwarded to the purchasing layer.
 */
using UnityEngine;

public class UIScreen_CurrencyShop : UIScreen_PanelBase
{
    #region Product Data

    public string m_Currency = string.Empty;

    #endregion

    public void OnApplicationPause( bool bPauseState )
    {
        if( !bPauseState )
            PTInAppPurchasing.OnAppResume();
        else
            PTInAppPurchasing.OnAppSuspend();
    }
    #region PanelBase

    public override void InitPanels()
	{
		for (int i = 0; i < m_NumPanels; i++)
		{
			ShopPanel panel = m_PanelList[i].GetComponent<ShopPanel>();

            // For example, m_Currency "Gold" and i = 2 give "Gold_2"; the same id is used as both
            // the texture name and the purchase id.
            string sProductId = m_Currency + "_" + i;

			string strSpecialOfferTitle	= PTInAppPurchasing.GetProductTitle( sProductId );
            if( strSpecialOfferTitle != null )
                strSpecialOfferTitle = strSpecialOfferTitle.ToUpper();
           
			
			IAPItem iapItem = PTInAppPurchasing.GetIAPItem( sProductId );

			string strNumber = Text.Currency(iapItem.Value, iapItem.Type, true);
            string sPrice = PTInAppPurchasing.GetProductFormattedPrice( sProductId );
            string strRibbonText = null;
            if (iapItem.RibbonTextID != null)
            {
                strRibbonText = Text.Get(iapItem.RibbonTextID);
            }

            string strPercentageText = null;
            if (iapItem.DiscountPercentageID != null)
            {
                strPercentageText = Text.Get(iapItem.DiscountPercentageID);
            }

            // Title, ribbon and percentage may be null here, which hides or skips those elements
            // in the panel.
            panel.SetAsPurchaseItem(strSpecialOfferTitle, strNumber, sPrice, sProductId, sProductId, strPercentageText, strRibbonText);
			NGUITools.SetActive(m_PanelList[i], true);
		}
	}

    public override void ButtonPressed( string strButton )
    {
        if (strButton == "Back" || strButton == "HWBack")
        {
            m_ScreenManager.Back();
        }
        else if (strButton == "EnergyRefill")
        {
            Energy.DisplayRefillScreen();
        }
    }

    #endregion
}
