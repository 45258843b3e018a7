// Star scoring of a challenge: the scores for two and three stars, and the time range of a timed challenge
public class GameDataChallengeScoring
{
	public float m_fFastestTime;
	public float m_fSlowestTime;
	public int m_iTwoStarScore;
	public int m_iThreeStarScore;
}
