/// <summary>
/// Tracks whether a challenge, found by ID on construction, is open: it starts locked until Refresh
/// sees a best star or finds it current, and IsLocked reports the reverse unless the unlock cheat
/// is on.
/// </summary>
public class GameDataPlayerLockout
{
	public GameDataPlayerLockout(string strChal)
	{
		m_strChallenge = strChal;
		m_bUnlocked = false;
		m_chal = GameData.GetInstance().FindChallengeByID(m_strChallenge, false);

		DebugUtil.Assert(m_chal != null, "Can't find challenge '" + m_strChallenge + "'");
	}

	public void Refresh()
	{
		if (m_chal != null)
		{
			m_bUnlocked = (m_chal.GetBestStars() > 0) || m_chal == GameData.GetInstance().GetCurrentChallenge();
		}
	}

	public bool IsLocked()
	{
		if (GameData.GetInstance().GetUnlockCheat())
			return false;

		return !m_bUnlocked;
	}

	private string m_strChallenge;
	private GameDataChallenge m_chal;
	private bool m_bUnlocked;

}
