/*
 * A modal dialog that puts one string into every font test label and closes on the hardware back
 * key. Init stores the instance in a static field for GetInstance, and Setup writes the title and
 * label text. ButtonPressed sends "HWBack" to QuitButtonPressed, which asks the screen manager to
 * close the modal dialog.
 */
using UnityEngine;

public class UIScreen_Dialog_AllFontTestMessageBox : UIScreen
{
    //-----------------------------------------------------
    // Instance data.
    public GameObject m_CloseButton;
    public UILabel m_Title;
    public UILabel[] m_aFontTestLabels;
    
    //-----------------------------------------------------
    // Callback.

    protected SoundManager.ESound m_eOKSound = SoundManager.ESound.UI_Navigate;

    //-----------------------------------------------------
    // Interface.

    private static UIScreen_Dialog_AllFontTestMessageBox s_Instance = null;

    public override void Init()
    {
        s_Instance = this;
    }

    public static UIScreen_Dialog_AllFontTestMessageBox GetInstance()
    {
        return s_Instance;
    }

    //-----------------------------------------------------
    // Interface.
    
    public void Setup(string strWindowTitle, string strTextToPutInTextBoxes)
    {
        m_Title.text = strWindowTitle;

        // Each label gets the same string; with an empty array only the title changes.
        foreach(UILabel label in m_aFontTestLabels)
        {
            label.text = strTextToPutInTextBoxes;
        }
    }

    //-----------------------------------------------------
    // Overrides.

    public override void ButtonPressed(string strButtonName)
    {
        // The back key closes the dialog only when a close button is assigned.
        if (strButtonName == "HWBack" && m_CloseButton != null)
        {
            QuitButtonPressed();
        }
    }

    //-----------------------------------------------------
    // State Machines.

    public void QuitButtonPressed()
    {
        m_ScreenManager.ActivateScreen(null, EUIScreenActivate.CloseModalDialog);
    }
}
