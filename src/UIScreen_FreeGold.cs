/*
 * Shows two fixed panels on the shared panel screen, one for Facebook and one for playing a video,
 * and handles the back and energy-refill buttons plus the Facebook invite flow.
 */
using UnityEngine;


public class UIScreen_FreeGold : UIScreen_PanelBase
{
    #region Product Data

    public string m_Currency = string.Empty;

    #endregion

    /// <summary>
    /// Called from the base class's PopulatePanelList after the list is filled; it reads indices 0
    /// and 1, which the default m_NumPanels of 2 provides.
    /// </summary>
    public override void InitPanels()
    {
        string sTextureFB = "Facebook";
        string sTextureAd = "Play_Movie";

        // Panel 1
        ShopPanel panel1 = m_PanelList[0].GetComponent<ShopPanel>();
        panel1.SetAsNewScreenButton(Text.Get("STR_SHOP_PANEL_FACEBOOK"), sTextureFB, string.Empty);
        panel1.SetFBStuffActive();
        NGUITools.SetActive(m_PanelList[0], true);

        // Panel 2
        ShopPanel panel2 = m_PanelList[1].GetComponent<ShopPanel>();
        panel2.SetAsNewScreenButton(Text.Get("STR_SHOP_PANEL_VUNGLEVIDEO"), sTextureAd, string.Empty);
        panel2.SetAdStuffActive();
        NGUITools.SetActive(m_PanelList[1], true);
    }


    public override void ButtonPressed( string strButton )
    {
        // Both the on-screen back button and the hardware back button return to the previous
        // screen; other button names are ignored.
        if (strButton == "Back" || strButton == "HWBack")
        {
            m_ScreenManager.Back();
        }
        else if (strButton == "EnergyRefill")
        {
            Energy.DisplayRefillScreen();
        }
    }


    public void InviteButtonPressed()
    {
        // If the player is not logged in, only the login starts, so they must press again
        // afterwards to reach the invite dialog.
        if (PTFacebook.IsLoggedIn())
        {
            string title = Text.Get("STR_INVITEFRIENDS");
            string message = Text.Get("STR_INVITE3FRIENDS");

            // Setup runs before activation so the modal box shows this text, and confirming calls
            // InviteFriendsInfoCallback to send the invites.
            UIScreen_Dialog_MessageBoxMedium.GetInstance().Setup(title, message, true, false, InviteFriendsInfoCallback, null);
            UIScreenManager.GetInstance().ActivateScreen("Dialog_MessageBoxMedium", EUIScreenActivate.ActivateModalDialog);
        }
        else
        {
            PTFacebook.Login(null);
        }
    }

    private void InviteFriendsInfoCallback()
    {
        PTFacebook.InviteFriends();
    }
}
