/*
 * Holds one loading-screen tip and decides whether it may appear and how likely it is to be
 * picked. CheckConditions tests the tip's trigger against the given challenge and current game
 * state. GetRandomWeight scales the configured weight by a counter that MarkAsSeen resets to zero
 * and IncrementTipsSinceSeen raises, so a just-shown tip has zero weight and regains its full
 * weight after five increments.
 */
using UnityEngine;
using System.Linq;

public class LoadingTip
{
	public LoadingTip(string strTextID, string strCharPic, float fRandomWeight, ETipTrigger eTrigger, ETipTiming eTiming, string strChallenge)
	{
		m_strTextID = strTextID;
		m_strCharPic = strCharPic;
		m_fRandomWeight = fRandomWeight;
		m_eTipTrigger = eTrigger;
		m_eTipTiming = eTiming;
		m_strChallenge = strChallenge;
		// Starting at the cap gives a new tip full weight from the start.
		m_iTipsSinceLastShown = 1000;
	}

	public ETipTiming GetTipTiming()
	{
		return m_eTipTiming;
	}

	public void IncrementTipsSinceSeen()
	{
		// The cap keeps the counter from overflowing; beyond five it no longer changes the weight.
		m_iTipsSinceLastShown = Mathf.Min(m_iTipsSinceLastShown + 1, 1000);
	}

	public float GetRandomWeight()
	{
		// Example: counter 2 gives multiplier 0.4, so weight 10 becomes 4; counter 5 or more gives
		// the full 10.
		float fCooldownMultiplier = Mathf.Min((float)m_iTipsSinceLastShown / 5.0f, 1.0f);
		return m_fRandomWeight * fCooldownMultiplier;
	}

	public void MarkAsSeen()
	{
		m_iTipsSinceLastShown = 0;
	}

	public string GetTextID()
	{
		return m_strTextID;
	}

	public string GetCharImage()
	{
		return m_strCharPic;
	}

	public bool CheckConditions(GameDataChallenge chal)
	{
		switch (m_eTipTrigger)
		{
			case ETipTrigger.None:
			{
				return true;
			}
			case ETipTrigger.EnterLevelFirstTime:
			{
				// Passes only when entering the named challenge while it has no stars yet.
				if (chal != null && chal.GetID() == m_strChallenge && chal.GetBestStars() == 0)
				{
					return true;
				}
				return false;
			}

			case ETipTrigger.CoopChallengeType:
			{
				// The co-op challenge type's enum name is compared as text with m_strChallenge.
				if (GameData.GetInstance().GetCoopData().IsChallengeActive(false) && 
					GameData.GetInstance().GetCoopData().GetChallengeType().ToString()== m_strChallenge)
				{
					return true;
				}
				return false;
			}

			case ETipTrigger.AfterChallengeComplete:
			{
				GameDataChallenge chIndicatedCh = GameData.GetInstance().FindChallengeByID(m_strChallenge, false);
				if (chIndicatedCh != null)
				{
					return chIndicatedCh.GetBestStars() > 0;
				}
				return false;
			}

			case ETipTrigger.FacebookNotConnected:
			{
				return !PTFacebook.IsLoggedIn() && !PTFacebook.WasLoggedIn();
			}

			case ETipTrigger.EnergyLow:
			{
				Energy energy = GameData.GetInstance().GetEnergy();
				return (energy.GetCurrentEnergy() < 2);
			}

			case ETipTrigger.StarBlocked:
			{
				return false;
			}
		}
		return false;
	}

	private string				m_strTextID;
	private string				m_strCharPic;
	private float				m_fRandomWeight;
	private ETipTrigger			m_eTipTrigger;
	private ETipTiming			m_eTipTiming;
	private string				m_strChallenge;
	private int					m_iTipsSinceLastShown;
}
