// One goal of a challenge as the level XML gives it: <Goal Type="Kills" Value="20" Text="STR_GOAL_KILLS" />
public class GameDataChallengeGoal
{
	public string m_strType;
	public int m_iValue;
	public string m_strTextID;

	public GameDataChallengeGoal(string strType, int iValue, string strTextID)
	{
		m_strType = strType;
		m_iValue = iValue;
		m_strTextID = strTextID;
	}

	// the goal's text, with its value put in
	public string GetDescription()
	{
		return string.Format(Text.Get(m_strTextID), m_iValue);
	}
}
