/// <summary>
/// Pairs a user ID with an integer score, both held in public fields.
/// </summary>
public class PTScore
{
	public string m_strUserID;
	public int m_iScore;

	public PTScore(string strUserID, int iScore)
	{
		m_strUserID = strUserID;
		m_iScore = iScore;
	}
}
