/*
 * Shows a timed popup for an achievement or delivery message. Setup must run while the screen is
 * inactive: it fills the title and message labels and stores the duration and an optional
 * callback. Enter copies that duration into the countdown, Process counts it down while the screen
 * is active and starts the exit at zero, and Exit then runs the callback.
 */
using UnityEngine;

public class UIScreen_Dialog_AchievementPrev : UIScreen
{
    //-----------------------------------------------------
    // Callback.

    private SimpleCallback m_Callback = null;

    //-----------------------------------------------------
    // Instance Data.

    private float m_fOnScreenTimer = 0.0f;
    /// <summary>
    /// Default display time in seconds, used when Setup has not set another.
    /// </summary>
    private float m_fOnScreenDuration = 3.0f;
    
    //-----------------------------------------------------
    // Interface.

    private static UIScreen_Dialog_AchievementPrev s_Instance = null;

    public override void Init()
    {
        s_Instance = this;
    }

    public static UIScreen_Dialog_AchievementPrev GetInstance()
    {
        return s_Instance;
    }

    //-----------------------------------------------------
    // Interface.
    
    public void Setup(string strAchievement, string strMessage, SimpleCallback callback, float secondsActive, bool isDelivery = false)
    {
        DebugUtil.Assert(m_eState == EUIScreenState.Inactive, "UIScreen_Dialog_Achievement already active!");

        string title = strAchievement;
        // Only non-delivery titles get the prefix, so "Gold" becomes "Achievement Unlocked: Gold";
        // delivery titles are shown unchanged.
        if (!isDelivery)
        {
            title = "Achievement Unlocked: " + title;    
        }
        
        SetUILabelText("WindowTitle", title);
        SetUILabelText("Message", strMessage);
        // Only Enter reads this value, so a new duration takes effect the next time the screen
        // enters.
        m_fOnScreenDuration = secondsActive;

        m_Callback = callback;
    }

    //-----------------------------------------------------
    // Update.

    public override void Process(float fTimeStep)
    {
        if (m_eState == EUIScreenState.Active)
        {
            m_fOnScreenTimer -= fTimeStep;
            if (m_fOnScreenTimer <= 0.0f)
            {
                // Clamped to zero, so 0.1 seconds left minus a 0.25 step gives 0 instead of -0.15.
                m_fOnScreenTimer = 0.0f;
                InternalBeginExit(EUIScreenActivate.ActivateAchievementPopUp, m_ScreenManager.GetNextScreen());
            }
        }
    }

    //-----------------------------------------------------
    // State Machines.

    public override void Enter()
    {
        m_fOnScreenTimer = m_fOnScreenDuration;
    }

    public override void Exit()
    {
        if(m_Callback != null)
        {
            m_Callback();
        }
    }
}
