// the scores of the mission being played
public class ScoreData
{
	private static ScoreData s_Instance = null;

	private ChallengeResultsData m_OverallResults = new ChallengeResultsData();

	//-------------------------------------------------------------------------------
	public static ScoreData GetInstance()
	{
		// Created on first use and kept for the rest of the run.
		if (s_Instance == null)
		{
			s_Instance = new ScoreData();
		}
		return s_Instance;
	}

	//-------------------------------------------------------------------------------
	public ChallengeResultsData GetOverallResults()
	{
		return m_OverallResults;
	}

	//-------------------------------------------------------------------------------
	public void Reset()
	{
		// Clears the same results object in place, so references returned by GetOverallResults
		// keep pointing at the live results.
		m_OverallResults.Reset();
	}
}
