using UnityEngine;
using System.Collections.Generic;

// Player levels (XP to the next level, gold reward ...), the endless challenge's level by player level,
// and the starting currencies, from Resources/LevelXML/Levelling.xml:
// <Levelling StartCash="1000" StartGold="10" StartMods="0">
//   <PlayerLevel XP="100" (XP from the previous level) Gold="5" MaxCombo="5" MaxHP="3" NewWeaponTier="1" /> ...
//   <ChallengeLevel CompletionReward="1000" /> ...
// </Levelling>
public static class GameDataLevelling
{
	public class ChallengeLevel
	{
		public float m_fCompletionReward;
	}

	static List<PlayerLevel> s_PlayerLevels = new List<PlayerLevel>();
	static List<ChallengeLevel> s_ChallengeLevels = new List<ChallengeLevel>();
	static int[] s_aStartingCurrency = new int[(int)ECurrencyType.eCurrencyType_Count];

	public static void LoadXML(string strPath)
	{
		s_PlayerLevels.Clear();
		s_ChallengeLevels.Clear();

		PTXmlNode root = XmlUtil.Load(strPath);
		if (root == null)
		{
			s_PlayerLevels.Add(new PlayerLevel(0, 0, 0, 0, 0));
			return;
		}

		s_aStartingCurrency[(int)ECurrencyType.Cash] = XmlUtil.GetInt(root, "StartCash", 0);
		s_aStartingCurrency[(int)ECurrencyType.Gold] = XmlUtil.GetInt(root, "StartGold", 0);
		s_aStartingCurrency[(int)ECurrencyType.ModPoints] = XmlUtil.GetInt(root, "StartMods", 0);

		int iBaseXP = 0;
		foreach (PTXmlNode node in root.SelectNodes("PlayerLevel"))
		{
			PlayerLevel lvl = new PlayerLevel(XmlUtil.GetInt(node, "XP", 0), XmlUtil.GetInt(node, "Gold", 0), XmlUtil.GetInt(node, "MaxCombo", 0),
				XmlUtil.GetInt(node, "MaxHP", 0), XmlUtil.GetInt(node, "NewWeaponTier", 0));
			iBaseXP += lvl.m_iXPDelta;
			lvl.m_iBaseXP = iBaseXP;
			s_PlayerLevels.Add(lvl);
		}

		foreach (PTXmlNode node in root.SelectNodes("ChallengeLevel"))
		{
			ChallengeLevel cl = new ChallengeLevel();
			cl.m_fCompletionReward = XmlUtil.GetFloat(node, "CompletionReward", 0);
			s_ChallengeLevels.Add(cl);
		}
	}

	public static int GetNumPlayerLevels()
	{
		return s_PlayerLevels.Count;
	}

	public static PlayerLevel GetPlayerLevel(int iLevel)
	{
		return s_PlayerLevels[Mathf.Clamp(iLevel, 0, s_PlayerLevels.Count - 1)];
	}

	// the endless challenge's level for a player level (the last one past the end)
	public static ChallengeLevel GetChallengeLevel(int iPlayerLevel)
	{
		if (s_ChallengeLevels.Count == 0)
		{
			return new ChallengeLevel();
		}
		return s_ChallengeLevels[Mathf.Clamp(iPlayerLevel, 0, s_ChallengeLevels.Count - 1)];
	}

	public static int GetStartingCurrency(ECurrencyType eType)
	{
		return s_aStartingCurrency[(int)eType];
	}
}
