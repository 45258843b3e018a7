/*
 * Base for screens that show a row of cloned panels in a scroll view. Start hides the template and
 * clones it until m_NumPanels panels exist. Enter checks store reachability, toggles the scroll
 * view or a network-unavailable object, then tops up the list, lets a subclass fill the panels
 * through InitPanels, hides the extras and lays out the grid. Process polls each frame and toggles
 * visibility only when reachability changes. Exit passes Exit to each panel's ShopPanel.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Panel basee class to save variable on every panel screen that has a scroll view
/// </summary>
public class UIScreen_PanelBase : UIScreen
{
 	#region Objects
    public GameObject m_PanelParent = null;
    public GameObject m_PanelTemplate = null;
	public UIScrollView m_ScrollView = null;
	public UIGrid m_UIGrid = null;

    public GameObject   m_NetworkUnavailable = null;
    /// <summary>
    /// Holds the last reachability state applied; Process compares against it so EnablePanels runs
    /// only on a change.
    /// </summary>
    protected bool      m_bStoreReachable = false;

    #endregion

    #region Members/Properties
    public int m_NumPanels = 2;
    /// <summary>
    /// Panels are cloned once and reused across visits, and the shown code only ever adds to this
    /// list.
    /// </summary>
    protected List<GameObject> m_PanelList = new List<GameObject>();
    #endregion

    #region UIScreen Interface

    public void Start()
    {
        // The clones start inactive too, so each screen's InitPanels must activate the panels it
        // uses.
        m_PanelTemplate.SetActive(false);
        while (m_PanelList.Count < m_NumPanels)
        {
            m_PanelList.Add(AllocPanel());
        }
    }

    public override void Enter()
    {
        // Enter checks only reachability, while Process also requires product data, so a reachable
        // store without product data shows the panels on entry and hides them on the first Process
        // call.
        m_bStoreReachable = PTInAppPurchasing.StoreIsReachable();
        EnablePanels( m_bStoreReachable );

        PopulatePanelList();
    }

    public override void Process(float fTimeStep)
    {
        // Determine whether the network is reachable/product data is available
        bool bNetworkReachable = PTInAppPurchasing.StoreIsReachable();
        bool bProductDataAvailable = PTInAppPurchasing.ProductDataAvailable();
        bool bStoreAccessible = bNetworkReachable && bProductDataAvailable;
        
        // Disable/enable panels as is required
        if( bStoreAccessible != m_bStoreReachable )
        {
            m_bStoreReachable = bStoreAccessible;
            EnablePanels( m_bStoreReachable );
        }
    }

    public override void Exit()
    {
        foreach (GameObject go in m_PanelList)
        {
            ShopPanel panel = go.GetComponent<ShopPanel>();
            if (panel != null)
            {
                panel.Exit();
            }
        }
    }
    #endregion

    # region helpers
    public void EnablePanels( bool bStoreReachable )
    {
        if( m_NetworkUnavailable != null )
            m_NetworkUnavailable.SetActive( !bStoreReachable );

        if( m_ScrollView != null ) 
            m_ScrollView.gameObject.SetActive( bStoreReachable );
    }

    private void PopulatePanelList()
    {
        // m_NumPanels may have grown since Start, so any missing panels are cloned here before
        // InitPanels fills them.
        while (m_PanelList.Count < m_NumPanels)
        {
            m_PanelList.Add(AllocPanel());
        }

        InitPanels();

        // Panels left over from an earlier, larger m_NumPanels are hidden instead of destroyed.
        for (int i = m_NumPanels; i < m_PanelList.Count; i++)
        {
            NGUITools.SetActive(m_PanelList[i], false);
        }

        
        if (m_uiRoot != null)
        {
            UIRoot root = m_uiRoot.GetComponent<UIRoot>();
            if (root != null)
            {
                int heightRoot = m_uiRoot.GetComponent<UIRoot>().manualHeight;
            
                // Cell width depends on the root's manual height: above 640 it is 330 for three
                // panels and 360 otherwise, and at 640 or less it is 330. For example, a height of
                // 768 with two panels gives 360.
                if (heightRoot > 640)
                {
            
                    if ( m_NumPanels == 3 )
                    {
                        m_UIGrid.cellWidth = 330;
                    }
                    else
                    {
                        m_UIGrid.cellWidth = 360;
                    }
                }
                else
                {
                    m_UIGrid.cellWidth = 330;
                }
            }
        }
        

        // The position is reset before and after the anchor recalculation, so the view is laid out
        // on the new grid and then opens on the first item.
        m_ScrollView.ResetPosition();
        m_UIGrid.Reposition(true);
        
        FrontEndScrollViewAnchor anchor = m_ScrollView.GetComponent<FrontEndScrollViewAnchor>();
        if (anchor != null)
        {
            anchor.ForceRecalc();
        }
        
        //Determines where the camera is focused when the page opens
        m_ScrollView.ResetPosition();
        m_ScrollView.FocusOnItemX(0);
    }
    
    /// <summary>
    /// Clones go under m_PanelParent with an identity local transform, so the grid alone decides
    /// where they sit.
    /// </summary>
    GameObject AllocPanel()
    {
        GameObject newGO = Instantiate(m_PanelTemplate) as GameObject;
        newGO.transform.parent = m_PanelParent.transform;
        newGO.transform.localPosition = Vector3.zero;
        newGO.transform.localScale = Vector3.one;
        newGO.transform.localRotation = Quaternion.identity;
        return newGO;
    }

    /// <summary>
    /// Subclasses override this to fill and activate panels; it runs once the list holds at least
    /// m_NumPanels entries.
    /// </summary>
    public virtual void InitPanels() {}
    
    #endregion
}
