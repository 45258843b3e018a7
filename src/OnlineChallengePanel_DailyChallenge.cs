using System;
using UnityEngine;

/// <summary>
/// The START panel used on DailyChallenges
/// </summary>
public class OnlineChallengePanel_DailyChallenge : MonoBehaviour
{
    public UIScreenButton m_PlayButton;			///< reference to the NGUI screen button object.
    public UIScreenButton m_PlayImageButton;    ///< reference to the NGUI screen button object for the image
	public UILabel m_Status;					///< Label for the challenge status.
	public UILabel m_ButtonText;				///< Label for the button text

    void Start()
    {
    }

    // if the server time hasn't synced, or the service is unavailable, we won't allow the player to start.
    void Update()
    {
        GameDataDailyChallenge data = GameData.GetInstance().GetDailyData();
        data.RefreshChallengeState();

        if (data.IsChallengeActive())
        {
            TimeSpan Remaining = data.GetTimeRemaining();
            m_PlayButton.isEnabled = m_PlayImageButton.isEnabled = true;

            if (data.IsChallengeClearedToday())
            {
				m_ButtonText.text = Text.Get("STR_ONLINECHALLENGES_VIEWSCORES");
				m_Status.text = string.Format("{0} {1:D2}:{2:D2}:{3:D2}", Text.Get("STR_DAILYCHALLENGE_NEXTCHALLENGE"),Remaining.Hours,Remaining.Minutes,Remaining.Seconds);
				m_Status.color = Text.ColorOrange;

            } else
            {
				m_ButtonText.text = Text.Get("STR_ONLINECHALLENGES_PLAY");
				m_Status.text = string.Format("{0} {1:D2}:{2:D2}:{3:D2}", Text.Get("STR_ONLINECHALLENGE_ENDSIN"), Remaining.Hours, Remaining.Minutes, Remaining.Seconds);
				m_Status.color = Color.white;
			}
        }
		else if(data.IsProcessingResults())
		{
			TimeSpan ProcessingResultsTimer = data.GetProcessingResultsCountdown();
			m_PlayButton.isEnabled = m_PlayImageButton.isEnabled = false;
			m_ButtonText.text = Text.Get("STR_ONLINECHALLENGES_PLAY");
			m_Status.text = string.Format("{0}: {1:D2}:{2:D2}",Text.Get("STR_ONLINECHALLENGES_PROCESSINGRESULTS"),ProcessingResultsTimer.Minutes,ProcessingResultsTimer.Seconds);
			m_Status.color = Text.ColorOrange;
		}
		else
        {
			m_PlayButton.isEnabled = m_PlayImageButton.isEnabled = false;

			m_ButtonText.text = Text.Get("STR_ONLINECHALLENGES_PLAY");
			m_Status.text = Text.Get("STR_ONLINECHALLENGE_NOTAVAILABLE");
			m_Status.color = Text.ColorOrange;
        }

    }

    private void OnPlayPressed()
    {
        if (m_PlayButton.isEnabled)
        {
            UIScreen_OnlineChallenges.GetInstance().ActivateScreen("DailyChallenge");
        }
    }
}
