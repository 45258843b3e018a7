// Stand-in for the UniRate rating prompt plugin (UniRate), written for this project. A plain singleton; nothing is
// shown. PromptIfNetworkAvailable does nothing without a network (s_bNetworkAvailable, false unless a run or test
// sets it), asks ShouldUniRatePromptForRating when subscribed, then records the prompt with its texts.
//
// Run/test controls: UniRate.s_bNetworkAvailable; Instance.m_iPromptsShown / m_aPromptTexts
// (title, message, rate, cancel, remind of each prompt shown); the player's answer to the prompt:
// Instance.PressRate() (raises OnUserAttemptToRate), PressCancel() (OnUserDeclinedToRate).
using System.Collections.Generic;

public class UniRate
{
	public delegate void OnUserAttemptToRateDelegate();
	public delegate bool ShouldUniRatePromptForRatingDelegate();
	public delegate void OnUserDeclinedToRateDelegate();

	public static bool s_bNetworkAvailable;
	static UniRate s_Instance;

	public static UniRate Instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = new UniRate();
			}
			return s_Instance;
		}
	}

	public event OnUserAttemptToRateDelegate OnUserAttemptToRate;
	public event ShouldUniRatePromptForRatingDelegate ShouldUniRatePromptForRating;
	public event OnUserDeclinedToRateDelegate OnUserDeclinedToRate;

	public string messageTitle;
	public string message;
	public string rateButtonLabel;
	public string cancelButtonLabel;
	public string remindButtonLabel;

	public int m_iPromptsShown;
	public List<string[]> m_aPromptTexts = new List<string[]>();

	public void PromptIfNetworkAvailable()
	{
		if (!s_bNetworkAvailable)
		{
			return;
		}
		if (ShouldUniRatePromptForRating != null && !ShouldUniRatePromptForRating())
		{
			return;
		}
		m_iPromptsShown++;
		m_aPromptTexts.Add(new string[] { messageTitle, message, rateButtonLabel, cancelButtonLabel, remindButtonLabel });
	}

	public void PressRate()
	{
		if (OnUserAttemptToRate != null)
		{
			OnUserAttemptToRate();
		}
	}

	public void PressCancel()
	{
		if (OnUserDeclinedToRate != null)
		{
			OnUserDeclinedToRate();
		}
	}
}
