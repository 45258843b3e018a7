/*
 * Fills one row of the achievements screen, either with a stat total through SetScore or with an
 * achievement through SetAchievement. The name and value labels must be assigned, while the
 * description label and the icon may be left unset.
 */
using UnityEngine;

// One row of the achievements screen: either a total (score, zombies killed) or an achievement with its progress.
public class GlobalWPAchievementPanel : MonoBehaviour
{
	private const string c_IconUnlocked = "Achievement_Unlocked";
	private const string c_IconLocked = "Achievement_Locked";

	public UILabel		m_NameLabel;
	public UILabel		m_DescLabel;
	public UILabel		m_ValueLabel;
	public UISprite		m_Icon;

	public void SetScore(string strLabel, string strValue, string strStatID)
	{
		m_NameLabel.text = strLabel;
		m_ValueLabel.text = strValue;
		if (m_DescLabel != null)
		{
			// The description is cleared so that the row holds no text left over from an earlier
			// use.
			m_DescLabel.text = string.Empty;
		}
		if (m_Icon != null)
		{
			m_Icon.spriteName = "Stat_" + strStatID;
		}
	}

	public void SetAchievement(Achievement achievement)
	{
		bool bUnlocked = achievement.IsUnlocked();
		m_NameLabel.text = achievement.GetName();
		if (m_DescLabel != null)
		{
			m_DescLabel.text = achievement.GetDescription();
		}
		if (bUnlocked)
		{
			m_ValueLabel.text = Text.Get("STR_ACHI_UNLOCKED");
		}
		else if (achievement.IsIncremental())
		{
			// The percentage is rounded down, so 99.7 shows as "99%".
			m_ValueLabel.text = Mathf.FloorToInt(achievement.PercentComplete()) + "%";
		}
		else
		{
			m_ValueLabel.text = Text.Get("STR_ACHI_LOCKED");
		}
		if (m_Icon != null)
		{
			m_Icon.spriteName = bUnlocked ? c_IconUnlocked : c_IconLocked;
		}
	}
}
