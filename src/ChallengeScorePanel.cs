/*
 * Shows a challenge's best score, or a dash when there is none, fills stars up to the best count,
 * and gives the score needed for the next star.
 */
using UnityEngine;

// A challenge's best score and stars, and the score that earns the next star.
public class ChallengeScorePanel : MonoBehaviour
{
	public UILabel		m_BestScoreLabel;
	public UILabel		m_TargetScoreLabel;
	public UISprite[]	m_Stars;

	public void Setup(GameDataChallenge chal)
	{
		int iBestScore = chal.GetBestScore();
		m_BestScoreLabel.text = iBestScore > 0 ? string.Format("{0:#,0}", iBestScore) : "-";

		int iStars = chal.GetBestStars();
		for (int i = 0; i < m_Stars.Length; i++)
		{
			m_Stars[i].spriteName = iStars > i ? "Star_Filled" : "Star_Empty";
		}

		if (m_TargetScoreLabel != null)
		{
			GameDataChallengeScoring scoring = chal.GetScoringData();
			// Below two stars the target is the two-star score, at two stars the three-star score,
			// and at three or more a dash shows.
			int iTarget = iStars < 2 ? scoring.m_iTwoStarScore : scoring.m_iThreeStarScore;
			m_TargetScoreLabel.text = iStars >= 3 ? "-" : string.Format("{0:#,0}", iTarget);
		}
	}
}
