using System;
using UnityEngine;

/// <summary>
/// The START panel used on CoopChallenges
/// </summary>
public class OnlineChallengePanel_CoopChallenge : MonoBehaviour
{
    public UIScreenButton m_PlayButton;						///< reference to the NGUI screen button object.
    public UIScreenButton m_PlayImageButton;				///< reference to the NGUI screen button object for the image
	public UILabel m_GlobalProgress;						///< Label for the Global progress
	public UILabel m_Status;								///< Label for the challenge status.
	public UILabel m_ButtonText;							///< Label for the button text
	public UILabel m_DescText;								///< Label for the description text
    public GameObject m_DescFrameActive;					///< GameObject for the active desc frame
    public GameObject m_DescFrameInactive;					///< GameObject for the inactive desc frame
	public UISprite m_GlobalProgressBar;					///< reference to the main global progress bar
    private float m_fBarWidth;                              ///< the original width of the bar


    public void Awake()
    {
		m_fBarWidth = m_GlobalProgressBar.width;
    }
    void Start()
    {
    }

    void Update()
    {
        GameDataCoopChallenge data = GameData.GetInstance().GetCoopData();
        data.RefreshChallengeState();

        bool bActive = false;

        if (data.IsChallengeActive(false))
        {
            bActive = true;
			m_PlayButton.isEnabled = m_PlayImageButton.isEnabled = true;
			m_Status.text = data.GetTimeRemainingString(true);
			m_Status.color = Color.white;
			m_GlobalProgress.text = data.GetGlobalProgressString();
			m_GlobalProgress.alpha = 1.0f;
			m_ButtonText.text = Text.Get("STR_ONLINECHALLENGES_VIEWPROGRESS");
			m_DescText.text = data.GetChallengeDescriptionString();

			// When the progress is 0 the bar is at its minimum length (10),
			// and at full progress it covers its original width.
			float fBarW = Mathf.Lerp(10,m_fBarWidth,data.GetGlobalProgressBarFill());
			m_GlobalProgressBar.width = (int)fBarW;

        }
        else if (data.IsWaitingForNextChallenge())
        {
			m_PlayButton.isEnabled = m_PlayImageButton.isEnabled = false;
			m_Status.text = String.Format("{0} {1}",Text.Get("STR_ONLINECHALLENGE_NEXTIN"),data.GetTimeRemainingString(false));
			m_Status.color = Text.ColorOrange;
			m_ButtonText.text = Text.Get("STR_ONLINECHALLENGES_PLAY");
		} else if ( data.IsProcessingResults())
		{
			TimeSpan ProcessingResultsTimer = data.GetProcessingResultsCountdown();
			m_PlayButton.isEnabled = m_PlayImageButton.isEnabled = false;
			m_ButtonText.text = Text.Get("STR_ONLINECHALLENGES_PLAY");
			m_Status.text = string.Format("{0}: {1:D2}:{2:D2}",Text.Get("STR_ONLINECHALLENGES_PROCESSINGRESULTS"),ProcessingResultsTimer.Minutes,ProcessingResultsTimer.Seconds);
			m_Status.color = Text.ColorOrange;
	        
        } else
		{
			m_PlayButton.isEnabled = m_PlayImageButton.isEnabled = false;

			m_ButtonText.text = Text.Get("STR_ONLINECHALLENGES_PLAY");
			m_Status.text = Text.Get("STR_ONLINECHALLENGE_NOTAVAILABLE");
			m_Status.color = Text.ColorOrange;
        }

        if (m_DescFrameActive.activeSelf != bActive)
        {
            NGUITools.SetActive(m_DescFrameActive, bActive);
        }

        if (m_DescFrameInactive.activeSelf == bActive)
        {
            NGUITools.SetActive(m_DescFrameInactive, !bActive);
        }
    }

    private void OnPlayPressed()
    {
        if (GameData.GetInstance().GetCoopData().IsChallengeActive(false))
        {
            UIScreen_OnlineChallenges.GetInstance().ActivateScreen("CoopChallenge");
        }
    }
}
