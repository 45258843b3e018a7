/*
 * Sets up the UniRate rating prompt with localised texts and ties its callbacks to a saved "user
 * has rated" flag, which is set whether the user rates or declines. RateGame asks UniRate to
 * prompt and can force one prompt. The decision callback then allows the prompt only on the
 * challenge map screen, and only while the flag is unset. State is static, so it is shared once
 * Start has run.
 */
using UnityEngine;

public class PTRating : MonoBehaviour
{
	private static bool s_bInitialised = false;

	private static bool s_bUserHasRated;

	private static bool s_bForceRating;

	private void Start()
	{
		PTRating.s_bUserHasRated = GameData.LoadBool("PTRating.UserHasRated", false);
		UniRate.Instance.OnUserAttemptToRate += this.OnUserAttemptToRate;
		UniRate.Instance.ShouldUniRatePromptForRating += this.ShouldUniRatePromptForRating;
		UniRate.Instance.OnUserDeclinedToRate += this.OnUserDeclinedToRate;
		UniRate.Instance.messageTitle = Text.Get("STR_GUNFINGERISACE");
		UniRate.Instance.message = Text.Get("STR_GUNFINGERISACEAGREE");
		UniRate.Instance.rateButtonLabel = Text.Get("STR_RATEITNOW");
		UniRate.Instance.cancelButtonLabel = Text.Get("STR_NOTHANKS");
		UniRate.Instance.remindButtonLabel = Text.Get("STR_REMINDMELATER");
		PTRating.s_bInitialised = true;
	}

	private void OnUserDeclinedToRate()
	{
		PTRating.s_bUserHasRated = true;
		GameData.SaveBool("PTRating.UserHasRated", PTRating.s_bUserHasRated);
	}

	private void OnUserAttemptToRate()
	{
		PTRating.s_bUserHasRated = true;
		GameData.SaveBool("PTRating.UserHasRated", PTRating.s_bUserHasRated);
	}

	/// <summary>
	/// The force flag is cleared here, so a forced request skips the checks only once.
	/// </summary>
	private bool ShouldUniRatePromptForRating()
	{
		if (PTRating.s_bForceRating)
		{
			PTRating.s_bForceRating = false;
			return true;
		}
		UIScreen_ChallengeMap challengeMap = UIScreenManager.GetInstance().GetCurrentScreen() as UIScreen_ChallengeMap;
		if (challengeMap == null)
		{
			// Away from the challenge map, the prompt is refused and that screen is asked to
			// request a review later.
			UIScreen_ChallengeMap.SetAskForReview();
			return false;
		}
		return !PTRating.s_bUserHasRated;
	}

	/// <summary>
	/// Reads the saved flag from GameData instead of the static copy, so it gives a value even
	/// before Start runs.
	/// </summary>
	public static bool ShouldShowPromptForRating()
	{
		return GameData.LoadBool("PTRating.UserHasRated", false);
	}

	public static void RateGame(bool bForce = false)
	{
		PTRating.s_bForceRating = bForce;
		// Before Start has set this flag, UniRate's texts and callbacks are not set up, so a
		// message box is shown instead of the prompt.
		if (PTRating.s_bInitialised)
		{
			UniRate.Instance.PromptIfNetworkAvailable();
		}
		else
		{
			UIScreen_Dialog_MessageBox.GetInstance().ShowMessageBox("SORRY!", "PTRating not correctly initialised", EMessageBoxButtons.OkOnly, null, SoundManager.ESound.UI_Navigate);
		}
	}
}
