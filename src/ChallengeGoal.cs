using UnityEngine;

// One goal of a challenge (kill so many, score so much...), made from its data.
public class ChallengeGoal
{
	private Gameplay				m_Gameplay;
	private GameDataChallengeGoal	m_Data;

	public static ChallengeGoal Create(Gameplay gameplay, GameDataChallengeGoal data)
	{
		ChallengeGoal goal = new ChallengeGoal();
		goal.m_Gameplay = gameplay;
		goal.m_Data = data;
		return goal;
	}

	public string GetLongDescription()
	{
		return m_Data.GetDescription();
	}
}
