/*
 * Fills one shop entry's labels, image, discount sticker and ribbon from the strings a caller
 * passes to SetAsPurchaseItem. It also keeps the purchase ID, which PurchasePressed hands to the
 * purchase helper. When the store is unreachable, the title and price show the localised
 * unavailable text instead. Exit swaps the image back to a placeholder texture.
 */
using System;
using UnityEngine;

public class MiniShopPanel : MonoBehaviour
{
    //--------------------------------------------------------
    //references to the related gui elements, for repositioning and the assignment of images
    public UITexture m_Sprite;
    public UILabel m_Title;
    public UILabel m_Number;
    public UILabel m_Price;
    public GameObject m_MainButton;
    public GameObject m_RoundSticker;
    public GameObject m_SpecialAgentRibbon;
    public UILabel m_StickerPercentage;
    private String m_GameIAPID;

    //--------------------------------------------------------
    //Public functions

    public void SetAsPurchaseItem( bool bStoreReachable, string strTitle, string strNumber, string strCost, string strTexture, string strGameIAPID, string strPercentage=null )
    {
        //get a string for 'unavailable'
        string strUnavailable = Text.Get("STR_SHOP_ITEMUNAVAILABLE");

        //set content
        if (m_Title != null && strTitle != null)
        {
            // A null title leaves the previous text in place; otherwise the store flag picks
            // either the given title or the unavailable string.
            m_Title.text = bStoreReachable ? strTitle : strUnavailable;
        }
        if (m_Number != null)
        {
            if (strNumber != null)
            {
                m_Number.text = strNumber;
            }
            else
            {
                // A null count hides the label, while the other branch only sets text and does not
                // reactivate it.
                m_Number.gameObject.SetActive(false);
            }
        }

        if (m_Price != null)
        {
            m_Price.text = bStoreReachable ? strCost : strUnavailable;
            m_Price.enabled = true;
        }

        if (strTexture != null && m_Sprite!=null )
        {
            // strTexture is a Resources path; the as-cast yields null when the asset is missing or
            // is not a Texture, which leaves the image empty.
            Texture tex = Resources.Load(strTexture) as Texture;
            m_Sprite.mainTexture = tex;
        }

        m_GameIAPID = strGameIAPID;
        
        //show the discount sticker if we need to
        if (m_RoundSticker != null)
        {
            // The sticker shows only when both the percentage label and the percentage text exist;
            // otherwise it is hidden.
            if (m_StickerPercentage != null && strPercentage != null)
            {
                m_RoundSticker.SetActive(true);
                m_StickerPercentage.text = strPercentage;
            }
            else
            {
                m_RoundSticker.SetActive(false);
            }
        }

        //disable the ribbon if we need to
        m_SpecialAgentRibbon.SetActive(!GameData.GetInstance().IsSpecialAgent());
    }

    public virtual void PurchasePressed()
    {
       PTPurchaseHelper.Purchase( m_GameIAPID );
    }

    public void Exit()
    {
        m_Sprite.mainTexture = Resources.Load("CurrencyShopPlaceholder") as Texture;
    }
}
