// the results of one played challenge
public class ChallengeResultsData
{
	public int m_iTotalScore;
	public int m_iNumStars;

	//-------------------------------------------------------------------------------
	public void Reset()
	{
		m_iTotalScore = 0;
		m_iNumStars = 0;
	}
}
