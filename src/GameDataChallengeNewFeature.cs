// A feature a challenge introduces (shown when the challenge is reached): title, text and icon ids
public class GameDataChallengeNewFeature
{
	public string m_strTitle;
	public string m_strDescription;
	public string m_strIcon;

	public GameDataChallengeNewFeature(string strTitle, string strDescription, string strIcon)
	{
		m_strTitle = strTitle;
		m_strDescription = strDescription;
		m_strIcon = strIcon;
	}

	public string GetDescription()
	{
		return Text.Get(m_strDescription);
	}
}
