using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shopwindows will load up prefabs from resources folder, this overide lets the designer change certain aspect. More overides can be added using same pattern.
/// </summary>
public class ShopPanelAssetOveride : MonoBehaviour 
{
    public bool m_CanDestroy = false;//When using Asset from resource loading in ShopPanels, don't destroy the asset from the resources
    
    public bool m_OverideSticker = false;//Can display it's own sticker or be overdden by shop panel sticker?
    public bool m_OverideRibbon = false;//Can display it's own ribbon or be overdden by shop panel ribbon?

    public GameObject m_RoundSticker;
    public UILabel m_StickerPercentage;

    public GameObject m_Ribbon;
    public UILabel m_RibbonLabel;

    public UILabel m_CoinReward;
    public UILabel m_GoldReward;

    bool m_ParentTransformComplete = false;
    [SerializeField]
    List<Transform> m_ObjectListToChangeRootTransform;

    void Awake()
    {
        ShowRibbon(false);
        ShowSticker(false);
    }

    public void SetStickerPercentageText(string Value)
    {
        if (m_OverideSticker && (m_StickerPercentage != null))
        {
            m_StickerPercentage.text = Value;
            ShowSticker(true);
        }
    }

    public void SetRibbonLabelText(string Value)
    {
        if (m_OverideRibbon && (m_RibbonLabel != null))
        {
            m_RibbonLabel.text = Value;
            ShowRibbon(true);
        }
    }

    public void SetCoinReward(string Value)
    {
        if( (m_CoinReward != null) && (string.IsNullOrEmpty(Value) == false) )
        {
            m_CoinReward.text = Value;
        }
    }

    public void SetGoldReward(string Value)
    {
        if ((m_GoldReward != null) && (string.IsNullOrEmpty(Value) == false))
        {
            m_GoldReward.text = Value;
        }
    }
    
    public void SetButtonAnimationIgnoreListParent(Transform NewParent)
    {
        //Only one time please, it will break if done more
        if (m_ParentTransformComplete == false)
        {
            m_ParentTransformComplete = true;

            if (m_ObjectListToChangeRootTransform != null)
            {
                for (int i = 0; i < m_ObjectListToChangeRootTransform.Count; i++)
                {
                    m_ObjectListToChangeRootTransform[i].parent = NewParent;
                }
            }
        }
    }
    
    public void ShowRibbon(bool Value)
    {
        if (m_Ribbon != null)
        {
            SceneUtil.RecursiveSetActive(m_Ribbon, Value);
        }
    }
    
    public void ShowSticker(bool Value)
    {
        if (m_RoundSticker != null)
        {
            SceneUtil.RecursiveSetActive(m_RoundSticker, Value);
        }
    }
    
    public void DestroyAllCreated()
    {
        if (m_CanDestroy)
        {
            if (m_ObjectListToChangeRootTransform != null)
            {
        
                for (int i = 0; i < m_ObjectListToChangeRootTransform.Count; i++)
                {
                    UnityEngine.Object.Destroy(m_ObjectListToChangeRootTransform[i].gameObject);
                }
        
            }
        
            UnityEngine.Object.Destroy(gameObject);
        }
    }
    
    
}
