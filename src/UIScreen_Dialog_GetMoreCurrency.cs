using System;
using UnityEngine;

public class UIScreen_Dialog_GetMoreCurrency : UIScreen
{
    //------------------------------------------------
    //references to critical gui objects
    public UILabel m_Title;
    public GameObject m_StatusOverlay;
    public UILabel m_StatusText;
    public UILabel m_CancelButtonText;

    public MiniShopPanel[] m_aShopPanels;

    //------------------------------------------------
    //variables
    protected bool m_bStoreReachable = false;

    //------------------------------------------------
    //Singleton instance so we can control the currency popup from the program

    private static UIScreen_Dialog_GetMoreCurrency s_Instance = null;

    public override void Init()
    {
        s_Instance = this;
    }

    public static UIScreen_Dialog_GetMoreCurrency GetInstance()
    {
        return s_Instance;
    }

    //------------------------------------------------
    //activates the hidden pop up and sets the proper currency types

    public void Show( ECurrencyType eCurr, int iAmountNeeded )
    {
        //set title
        m_Title.text = eCurr == ECurrencyType.Cash ? Text.Get("STR_YOUNEEDMORE_COINS") : Text.Get("STR_YOUNEEDMORE_GOLD");
        
        //check to see whether we're connected to the app store and whether initialisation has finished
        //if we're not disable the iAP options and replace them with a message and an error option
        bool bAppStoreAccessible = PTInAppPurchasing.StoreIsReachable();
        bool bProductDataAvailable = PTInAppPurchasing.ProductDataAvailable();
        m_bStoreReachable = bAppStoreAccessible && bProductDataAvailable;

        if (m_bStoreReachable)
        {
            //hide error messages
            NGUITools.SetActive(m_StatusOverlay, false);

            //set cancel button text
            m_CancelButtonText.text = Text.Get("STR_NOTNOW").ToUpper();
        }
        else
        {
            //show error messages
            m_StatusOverlay.SetActive(true);

            //set cancel button text to 'Ok'
            m_CancelButtonText.text = Text.Get("STR_OK").ToUpper();

            if (!bAppStoreAccessible)
            {
                //set error message regarding lack of app store conection.
                m_StatusText.text = Text.Get("STR_NETWORKUNAVAILABLE_APPSTORE");
            }
            else
            {
                //set the 'couldn't connect' message
                m_StatusText.text = Text.Get("STR_COULDNT_CONNECT");
            }
        }

        int iOffset = 0;
        foreach (MiniShopPanel panel in m_aShopPanels )
        {
            IAPItem IAPRecord = null;

            // work out smallest iap to cover cost of item
            if (iOffset == 0)
            {
                IAPRecord = PTInAppPurchasing.GetSmallestIAPToCoverCost(eCurr, iAmountNeeded, 0);
            }
            else
            {
                IAPRecord = PTInAppPurchasing.GetSmallestIAPToCoverCost(eCurr, iAmountNeeded, 2);
            }

            //then get iap id
            string iapID = IAPRecord.GameID;

            //then get iap title
            string iapTitle = PTInAppPurchasing.GetProductTitle(iapID);
            if (iapTitle != null)
            {
                iapTitle = iapTitle.ToUpper();
            }

            //then get iap currency amount from iap record
            string iapCurrency = Text.Currency(IAPRecord.Value, IAPRecord.Type, true);

            //then get iap cost
            string iapCost = PTInAppPurchasing.GetProductFormattedPrice(iapID);

            //then get iap discount text
            string iapDiscountText = IAPRecord.DiscountPercentageID==null ? null : Text.Get( IAPRecord.DiscountPercentageID );

            //then set panel
            panel.SetAsPurchaseItem(m_bStoreReachable, iapTitle, iapCurrency, iapCost, iapID, iapID, iapDiscountText);

            ++iOffset;
        }

        // Show Get More popup.
        UIScreenManager.GetInstance().ActivateScreen("GetMoreCurrency", EUIScreenActivate.ActivateModalDialog);
    }

    public override void Enter()
    {
    }

    public override void Exit()
    {
        foreach( MiniShopPanel panel in m_aShopPanels )
        {
            panel.Exit();
        }
    }

    private void CancelButtonPressed()
    {
        UIScreenManager.GetInstance().ActivateScreen(string.Empty, EUIScreenActivate.CloseModalDialog);
    }

    public override void ButtonPressed(string strButtonName)
    {
        if (strButtonName == "HWBack")
        {
            UIScreenManager.GetInstance().ActivateScreen(string.Empty, EUIScreenActivate.CloseModalDialog);
        }
    }
}
