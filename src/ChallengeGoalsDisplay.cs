/*
 * Fills the goal labels from a challenge's goal data and turns ticks on only when asked and the
 * challenge is completed.
 */
using System.Collections.Generic;
using UnityEngine;

// Lists a challenge's goals, one label each; with bShowTicks a completed challenge ticks them.
public class ChallengeGoalsDisplay : MonoBehaviour
{
	public UILabel[]	m_aGoalLabels;
	public UISprite[]	m_aTicks;

	public void Display(GameDataChallenge chal, bool bShowTicks)
	{
		List<GameDataChallengeGoal> goals = chal.GetGoals();
		for (int i = 0; i < m_aGoalLabels.Length; i++)
		{
			// Labels past the goal count are hidden; with 2 goals and 4 labels, labels 2 and 3 are
			// switched off.
			bool bUsed = i < goals.Count;
			if (bUsed)
			{
				m_aGoalLabels[i].text = ChallengeGoal.Create(null, goals[i]).GetLongDescription();
			}
			NGUITools.SetActive(m_aGoalLabels[i].gameObject, bUsed);

			if (m_aTicks != null && i < m_aTicks.Length)
			{
				NGUITools.SetActive(m_aTicks[i].gameObject, bUsed && bShowTicks && chal.IsCompleted());
			}
		}
	}
}
