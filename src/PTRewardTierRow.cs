/*
 * Fills one row of a reward-tier table from the tier at iIdx. Coins, gold and mod points go into
 * up to three value labels, packed from the first label onward in that order. The row also gets a
 * percentile description and a tier title looked up by index.
 */
using System.Collections.Generic;

public class PTRewardTierRow : UnityEngine.MonoBehaviour
{
	public UILabel[]			m_aValueLabels;
	public UILabel				m_DescLabel;
	public UILabel				m_TierLabel;
	public UIWidget				m_RowBox;
	public UnityEngine.Color	m_DefaultCol;
	public UnityEngine.Color	m_HighlightCol;

	public void Show(List<GameDataRewardTier> tiers, int iIdx, bool bHighlight = false)
	{
		m_RowBox.color = bHighlight ? m_HighlightCol : m_DefaultCol;

		GameDataRewardTier tier = tiers[iIdx];

		// Expects at least three value labels. All of them are hidden first so that labels from an
		// earlier Show don't stay visible.
		for(int i = 0; i < 3; i++)
		{
			NGUITools.SetActive(m_aValueLabels[i].gameObject, false);
		}

		int iLabel = 0;
		if(tier.iCoins > 0)
		{
			m_aValueLabels[iLabel].text = Text.Currency(tier.iCoins, ECurrencyType.Cash, true);
			NGUITools.SetActive(m_aValueLabels[iLabel].gameObject, true);
			iLabel++;
		}
		if(tier.iGold > 0)
		{
			m_aValueLabels[iLabel].text = Text.Currency(tier.iGold, ECurrencyType.Gold, true);
			NGUITools.SetActive(m_aValueLabels[iLabel].gameObject, true);
			iLabel++;
		}
		if(tier.iMods > 0)
		{
			m_aValueLabels[iLabel].text = Text.Currency(tier.iMods, ECurrencyType.ModPoints, true);
			NGUITools.SetActive(m_aValueLabels[iLabel].gameObject, true);
			iLabel++;
		}

		// A tier at 100 percentile after the first is described as bottom N percent, using the
		// previous tier's cut-off. For example, a previous tier at 75 gives 25.
		if(tier.fPercentile >= 100.0f && iIdx > 0)
		{
			m_DescLabel.text = string.Format(Text.Get("STR_REWARDS_BOTTOMNPERCENT"), (int)(100.0f - tiers[iIdx - 1].fPercentile));
		}
		else
		{
			m_DescLabel.text = string.Format(Text.Get("STR_REWARDS_TOPNPERCENT"), tier.fPercentile);
		}

		// The key is built from the index, so tier 2 reads STR_REWARDS_TIER2.
		m_TierLabel.text = Text.Get("STR_REWARDS_TIER" + iIdx);
	}
}
