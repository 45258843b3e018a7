/*
 * Builds one lazily created game model from XML resources and keeps it in a key-value save game.
 * Init loads levelling and store data, builds perks from the store, then reads areas, levels,
 * challenges, lockouts and dialog snippets. ResetProgress then sets every part to defaults, and
 * Load overwrites them only when a save holding the "SaveVer" key exists. Save writes each part
 * under its own keys and commits once at the end. Non-endless challenges sit in one positional
 * list that drives lookup, the current-challenge default and unlocking. Dev-only ones stay in that
 * list but are also flagged in a set, and the first endless one is handed to the daily part.
 */
using UnityEngine;
using System.Collections.Generic;

public enum EGameMode
{
	Story,
	Challenge,
	/// <summary>
	/// Marks challenges read from a level's Endless file; LoadChallenges gives them no positional
	/// ID and keeps them out of m_AllChallenges.
	/// </summary>
	EndlessChallenge,
}

// what makes a loading tip eligible
public enum ETipTrigger
{
	None,
	EnterLevelFirstTime,
	CoopChallengeType,
	AfterChallengeComplete,
	FacebookNotConnected,
	EnergyLow,
	StarBlocked,
}

// when a loading tip is shown
public enum ETipTiming
{
	Loading,
	ChallengeStart,
	ChallengeEnd,
}

// The game's data and save: areas, levels and challenges (Resources/LevelXML), the store (Resources/StoreXML),
// the player, energy, perks, online challenges, rewards and dialog snippets.
// Everything is kept through the save game (PTKeyValueStoreSaveGame over PTKeyValueStore).
public class GameData
{
	/// <summary>
	/// Stored under "SaveVer"; a loaded save with a lower number makes IsSaveOutOfDate true until
	/// UpdateSaveVer is called.
	/// </summary>
	const int c_iSaveVersion = 2;
	const string c_strSaveFile = "savegame.dat";

	static GameData s_Instance = null;
	static PTSaveGameInterface s_SaveGame = null;

	List<GameDataArea> m_Areas = new List<GameDataArea>();
	List<GameDataChallenge> m_AllChallenges = new List<GameDataChallenge>();
	/// <summary>
	/// Dev-only challenges still sit in m_AllChallenges; this set is how lookups, the
	/// current-challenge default and unlocking tell them apart.
	/// </summary>
	HashSet<GameDataChallenge> m_DevOnlyChallenges = new HashSet<GameDataChallenge>();
	List<GameDataDialogSnippet> m_DialogSnippets = new List<GameDataDialogSnippet>();

	GameDataPlayer m_Player = new GameDataPlayer();
	Energy m_Energy = new Energy();
	GameDataStore m_Store = new GameDataStore();
	/// <summary>
	/// Created in Init only after the store XML has loaded, since its constructor takes the store;
	/// it is null before that.
	/// </summary>
	GameDataPerks m_Perks;
	GameDataCoopChallenge m_Coop = new GameDataCoopChallenge();
	GameDataDailyChallenge m_Daily = new GameDataDailyChallenge();
	GameDataOnlineChallengeRewards m_Rewards = new GameDataOnlineChallengeRewards();

	GameDataChallenge m_CurrentChallenge = null;
	bool m_bUnlockCheat = false;
	bool m_bSpecialAgent = false;
	int m_iSaveVer = c_iSaveVersion;
	string m_strVersionFirstPlayed = string.Empty;

	// Instance ------

	public static GameData GetInstance()
	{
		if (s_Instance == null)
		{
			// The instance is assigned before Init runs because Init builds areas whose
			// constructor calls AddArea, which calls GetInstance again; assigning first makes that
			// call return this same half-built instance instead of creating another.
			s_Instance = new GameData();
			s_Instance.Init();
		}
		return s_Instance;
	}

	void Init()
	{
		GameDataLevelling.LoadXML("LevelXML/Levelling");
		m_Store.LoadXML("StoreXML/Store");
		m_Perks = new GameDataPerks(m_Store);
		LoadLevelsXML("LevelXML/Levels");

		// Defaults go in first so that any key the save lacks keeps its reset value after Load;
		// this needs the perks built above, since ResetProgress unequips them.
		ResetProgress();

		// Only a save holding "SaveVer" counts as existing; on a first run the defaults stay and
		// the current version is recorded as the one first played.
		if (GetSaveGame().ContainsKey("SaveVer"))
		{
			Load();
		}
		else
		{
			// first run
			m_strVersionFirstPlayed = PTVersionNumber.GetCurrentVersionNumberStr();
			m_iSaveVer = c_iSaveVersion;
		}
	}

	// Save game statics ------

	static PTSaveGameInterface GetSaveGame()
	{
		if (s_SaveGame == null)
		{
			// Created on first use and shared by every static Save and Load helper below.
			s_SaveGame = new PTKeyValueStoreSaveGame(new PTKeyValueStore(c_strSaveFile));
		}
		return s_SaveGame;
	}

	public static void SaveInt(string strKey, int iValue)
	{
		GetSaveGame().SetInt(strKey, iValue);
	}

	public static int LoadInt(string strKey, int iDefault)
	{
		return GetSaveGame().GetInt(strKey, iDefault);
	}

	public static void SaveBool(string strKey, bool bValue)
	{
		GetSaveGame().SetBool(strKey, bValue);
	}

	public static bool LoadBool(string strKey, bool bDefault)
	{
		return GetSaveGame().GetBool(strKey, bDefault);
	}

	public static void SaveString(string strKey, string strValue)
	{
		GetSaveGame().SetString(strKey, strValue);
	}

	public static string LoadString(string strKey, string strDefault)
	{
		return GetSaveGame().GetString(strKey, strDefault);
	}

	// writes the save game out
	public static void ConfirmSave()
	{
		GetSaveGame().Commit();
	}

	// Save / load ------

	public void Save()
	{
		// ConfirmSave runs once, after the flags, every part, every challenge and every snippet
		// have set their keys.
		SaveInt("SaveVer", m_iSaveVer);
		SaveString("VersionFirstPlayed", m_strVersionFirstPlayed);
		SaveBool("SpecialAgent", m_bSpecialAgent);
		SaveBool("UnlockCheat", m_bUnlockCheat);

		m_Player.Save();
		m_Energy.Save();
		m_Store.Save();
		m_Coop.Save();
		m_Daily.Save();

		foreach (GameDataChallenge chal in m_AllChallenges)
		{
			// Each challenge writes under "Challenge.<ID>"; Load checks for the ".bUnlocked" key
			// under that prefix to decide whether the challenge has saved data.
			chal.Save("Challenge." + chal.GetID());
		}
		foreach (GameDataDialogSnippet snippet in m_DialogSnippets)
		{
			snippet.Save();
		}

		PTInAppPurchasing.Save();
		SoundManager.Save();
		ConfirmSave();
	}

	void Load()
	{
		// The default 0 is not reached here, since Init only calls Load when "SaveVer" exists.
		m_iSaveVer = LoadInt("SaveVer", 0);
		m_strVersionFirstPlayed = LoadString("VersionFirstPlayed", string.Empty);
		m_bSpecialAgent = LoadBool("SpecialAgent", false);
		m_bUnlockCheat = LoadBool("UnlockCheat", false);

		m_Store.Load();
		m_Player.Load();
		m_Energy.Load();
		m_Coop.Load();
		m_Daily.Load();

		foreach (GameDataChallenge chal in m_AllChallenges)
		{
			// A challenge with no saved ".bUnlocked" key keeps the state ResetProgress gave it.
			if (GetSaveGame().ContainsKey("Challenge." + chal.GetID() + ".bUnlocked"))
			{
				chal.Load("Challenge." + chal.GetID());
			}
		}
		foreach (GameDataDialogSnippet snippet in m_DialogSnippets)
		{
			snippet.Load();
		}

		PTInAppPurchasing.Load();
		SoundManager.Load();
		// Lockouts are refreshed last, after every part and every challenge has its loaded state.
		m_Player.RefreshLockouts();
	}

	void ResetProgress()
	{
		m_bSpecialAgent = false;
		m_bUnlockCheat = false;
		// With no current challenge set, GetCurrentChallenge falls back to the first unlocked,
		// uncompleted one.
		m_CurrentChallenge = null;

		m_Store.ResetProgress();
		m_Player.ResetProgress();
		m_Energy.ResetProgress();
		m_Perks.UnequipAll();
		m_Coop.ResetProgress();
		m_Daily.ResetProgress();

		foreach (GameDataChallenge chal in m_AllChallenges)
		{
			chal.ResetProgress();
		}
		foreach (GameDataDialogSnippet snippet in m_DialogSnippets)
		{
			snippet.ResetProgress();
		}

		// Weapon stats and lockouts are refreshed last, after the store, player and every
		// challenge are back at defaults.
		m_Player.RefreshWeaponStats();
		m_Player.RefreshLockouts();
	}

	// wipes the save and starts the progress again
	public void ClearSave()
	{
		// The save is emptied and committed; the version values set below stay in memory until
		// Save writes them.
		GetSaveGame().ClearAll();
		PTInAppPurchasing.ClearSave();
		ResetProgress();
		m_strVersionFirstPlayed = PTVersionNumber.GetCurrentVersionNumberStr();
		m_iSaveVer = c_iSaveVersion;
		GetSaveGame().Commit();
	}

	public void UpdateSaveVer()
	{
		m_iSaveVer = c_iSaveVersion;
	}

	public bool IsSaveOutOfDate()
	{
		// Example: a save loaded with SaveVer 1 gives 1 < 2, so true, until UpdateSaveVer sets it
		// back to 2.
		return m_iSaveVer < c_iSaveVersion;
	}

	public string GetVersionFirstPlayed()
	{
		return m_strVersionFirstPlayed;
	}

	// Levels XML ------

	// Resources/LevelXML/Levels.xml:
	// <Levels>
	//   <Area Name="..."> <Level Name="..." DisplayName="STR_..." LevelID="..." Challenges="file" Endless="file" /> </Area>
	//   <Lockout Type="OnlineChallenges" Challenge="ID" />
	//   <Snippet ID="..." ...> <Page .../> </Snippet>
	// </Levels>
	void LoadLevelsXML(string strPath)
	{
		PTXmlNode root = XmlUtil.Load(strPath);
		// When XmlUtil.Load gives null nothing is read, leaving no areas, challenges, lockouts or
		// snippets.
		if (root == null)
		{
			return;
		}

		foreach (PTXmlNode nodeArea in root.SelectNodes("Area"))
		{
			// The area constructor adds itself to m_Areas through AddArea, and the level
			// constructor adds the level to its area, so no explicit adds are needed here.
			GameDataArea area = new GameDataArea(XmlUtil.GetString(nodeArea, "Name", string.Empty));
			foreach (PTXmlNode nodeLevel in nodeArea.SelectNodes("Level"))
			{
				GameDataLevel level = new GameDataLevel(area, XmlUtil.GetString(nodeLevel, "Name", string.Empty), XmlUtil.GetString(nodeLevel, "DisplayName", string.Empty),
					XmlUtil.GetString(nodeLevel, "LevelID", string.Empty), XmlUtil.GetString(nodeLevel, "Challenges", string.Empty), XmlUtil.GetString(nodeLevel, "Endless", string.Empty));

				TextAsset xmlChallenges = level.LoadChallengesXML();
				if (xmlChallenges != null)
				{
					// The returned list is not used here, since non-endless challenges already
					// join m_AllChallenges inside LoadChallenges.
					LoadChallenges(level, PTXmlNode.Parse(xmlChallenges.text));
				}

				// The endless file is read only when the Endless attribute is non-empty; its first
				// challenge becomes the daily challenge and any others are only parsed.
				if (XmlUtil.GetString(nodeLevel, "Endless", string.Empty) != string.Empty)
				{
					TextAsset xmlEndless = level.LoadEndlessXML();
					if (xmlEndless != null)
					{
						List<GameDataChallenge> endless = LoadChallenges(level, PTXmlNode.Parse(xmlEndless.text));
						if (endless.Count > 0)
						{
							m_Daily.SetChallenge(endless[0]);
						}
					}
				}
			}
		}

		foreach (PTXmlNode node in root.SelectNodes("Lockout"))
		{
			// Enum.Parse throws when Type is empty or not an EPlayerLockouts name, which ends the
			// load at that point.
			EPlayerLockouts eLockout = (EPlayerLockouts)System.Enum.Parse(typeof(EPlayerLockouts), XmlUtil.GetString(node, "Type", string.Empty));
			m_Player.SetLockout(eLockout, new GameDataPlayerLockout(XmlUtil.GetString(node, "Challenge", string.Empty)));
		}

		foreach (PTXmlNode node in root.SelectNodes("Snippet"))
		{
			// Snippets keep XML order, which GetNextDialogSnippet follows.
			m_DialogSnippets.Add(new GameDataDialogSnippet(node));
		}
	}

	// <Challenges> <Challenge ID="..." ...> ... </Challenge> </Challenges>
	List<GameDataChallenge> LoadChallenges(GameDataLevel level, PTXmlNode root)
	{
		List<GameDataChallenge> loaded = new List<GameDataChallenge>();
		if (root == null)
		{
			return loaded;
		}

		foreach (PTXmlNode node in root.SelectNodes("Challenge"))
		{
			// A missing Mode gives Story; a name that is not an EGameMode makes Enum.Parse throw.
			EGameMode eMode = (EGameMode)System.Enum.Parse(typeof(EGameMode), XmlUtil.GetString(node, "Mode", "Story"));
			bool bDevOnly = XmlUtil.GetBool(node, "DevOnly", false);

			GameDataChallenge chal = new GameDataChallenge(level, eMode, XmlUtil.GetString(node, "ID", string.Empty), XmlUtil.GetInt(node, "Scene", 0),
				XmlUtil.GetString(node, "Name", string.Empty), XmlUtil.GetString(node, "StageGroup", string.Empty), XmlUtil.GetString(node, "Pic", string.Empty),
				XmlUtil.GetBool(node, "Unlocked", false), XmlUtil.GetBool(node, "UseStageResults", false), XmlUtil.GetString(node, "ThemeTune", string.Empty),
				XmlUtil.GetFloat(node, "TimeLimit", 0), XmlUtil.GetBool(node, "UsePlayerHitpoints", true), XmlUtil.GetBool(node, "CoinRush", false),
				XmlUtil.GetInt(node, "HitpointLimit", -1), XmlUtil.GetString(node, "PostEffect", string.Empty), bDevOnly);

			if (eMode != EGameMode.EndlessChallenge)
			{
				// The positional ID is the count before adding, e.g. the third non-endless
				// challenge across all levels gets 2, matching its index in m_AllChallenges.
				chal.SetPositionalID(m_AllChallenges.Count);
			}

			// EnergyCost defaults to 1, while both rewards default to 0.
			chal.SetEnergyCost(XmlUtil.GetInt(node, "EnergyCost", 1));
			chal.SetRewards(XmlUtil.GetInt(node, "CompletionReward", 0), XmlUtil.GetInt(node, "StarReward", 0));
			chal.SetTutorial(XmlUtil.GetString(node, "Tutorial", null));
			chal.SetLeaderboardName(XmlUtil.GetString(node, "Leaderboard", null));
			chal.SetPerkRestrictions(XmlUtil.GetString(node, "BannedPerks", string.Empty));

			string strAchievement = XmlUtil.GetString(node, "Achievement", string.Empty);
			if (strAchievement != string.Empty)
			{
				chal.AddAchievementUnlock(strAchievement);
			}

			PTXmlNode nodeScoring = node.SelectSingleNode("Scoring");
			chal.SetScoringData(XmlUtil.GetFloat(nodeScoring, "FastTime", 0), XmlUtil.GetFloat(nodeScoring, "SlowTime", 0),
				XmlUtil.GetInt(nodeScoring, "TwoStar", 0), XmlUtil.GetInt(nodeScoring, "ThreeStar", 0));

			foreach (PTXmlNode nodeWeapon in node.SelectNodes("Weapon"))
			{
				chal.AddWeapon((EWeaponClass)System.Enum.Parse(typeof(EWeaponClass), XmlUtil.GetString(nodeWeapon, "Class", "Pistol")), XmlUtil.GetInt(nodeWeapon, "Ammo", -1));
			}

			foreach (PTXmlNode nodeGoal in node.SelectNodes("Goal"))
			{
				chal.AddGoal(new GameDataChallengeGoal(XmlUtil.GetString(nodeGoal, "Type", string.Empty), XmlUtil.GetInt(nodeGoal, "Value", 0), XmlUtil.GetString(nodeGoal, "Text", string.Empty)));
			}

			foreach (PTXmlNode nodeReq in node.SelectNodes("Requirement"))
			{
				chal.AddWeaponRequirement(new GameDataWeaponRequirement((EWeaponClass)System.Enum.Parse(typeof(EWeaponClass), XmlUtil.GetString(nodeReq, "Class", "Pistol")),
					(EWeaponStat)System.Enum.Parse(typeof(EWeaponStat), XmlUtil.GetString(nodeReq, "Stat", "Damage")), XmlUtil.GetFloat(nodeReq, "Value", 0), XmlUtil.GetBool(nodeReq, "Required", false)));
			}

			// perk requirements, e.g. Perks="G2 H1"
			foreach (string strPerkReq in XmlUtil.GetString(node, "Perks", string.Empty).Split(new char[] { ' ', ',' }, System.StringSplitOptions.RemoveEmptyEntries))
			{
				chal.AddPerkRequirement(strPerkReq);
			}

			foreach (PTXmlNode nodeDialog in node.SelectNodes("Dialog"))
			{
				chal.AddDialog(XmlUtil.GetString(nodeDialog, "ID", string.Empty), XmlUtil.GetString(nodeDialog, "Condition", "Always"));
			}

			PTXmlNode nodeStory = node.SelectSingleNode("Story");
			if (nodeStory != null)
			{
				chal.SetStoryText(XmlUtil.GetString(nodeStory, "Char", string.Empty), XmlUtil.GetString(nodeStory, "Text", string.Empty));
			}

			PTXmlNode nodeFeature = node.SelectSingleNode("NewFeature");
			if (nodeFeature != null)
			{
				chal.SetNewFeature(new GameDataChallengeNewFeature(XmlUtil.GetString(nodeFeature, "Title", string.Empty), XmlUtil.GetString(nodeFeature, "Description", string.Empty),
					XmlUtil.GetString(nodeFeature, "Icon", string.Empty)));
			}

			// Endless challenges stay out of m_AllChallenges, so the save, load, reset and lookup
			// loops over that list never reach them.
			if (eMode != EGameMode.EndlessChallenge)
			{
				m_AllChallenges.Add(chal);
			}
			if (bDevOnly)
			{
				m_DevOnlyChallenges.Add(chal);
			}
			loaded.Add(chal);
		}

		return loaded;
	}

	// Areas, levels and challenges ------

	public static void AddArea(GameDataArea area)
	{
		GetInstance().m_Areas.Add(area);
	}

	public int GetNumAreas()
	{
		return m_Areas.Count;
	}

	public GameDataArea GetArea(int iArea)
	{
		if (iArea >= 0 && iArea < m_Areas.Count)
		{
			return m_Areas[iArea];
		}
		return null;
	}

	// every story and challenge mission, in positional order (not the endless one)
	public List<GameDataChallenge> GetAllChallenges()
	{
		return m_AllChallenges;
	}

	// bDeleted: look among the dev-only (retired) challenges instead
	public GameDataChallenge FindChallengeByID(string strID, bool bDeleted)
	{
		foreach (GameDataChallenge chal in m_AllChallenges)
		{
			// bDeleted must match dev-only membership, so a dev-only ID is found only with true
			// and any other only with false.
			if (chal.GetID() == strID && m_DevOnlyChallenges.Contains(chal) == bDeleted)
			{
				return chal;
			}
		}

		GameDataChallenge daily = m_Daily.GetChallenge();
		// The daily challenge is not in m_AllChallenges, so it is checked separately and only for
		// non-deleted lookups.
		if (!bDeleted && daily != null && daily.GetID() == strID)
		{
			return daily;
		}
		return null;
	}

	public GameDataChallenge FindChallengeByName(string strName, bool bDeleted)
	{
		if (string.IsNullOrEmpty(strName))
		{
			return null;
		}

		foreach (GameDataChallenge chal in m_AllChallenges)
		{
			// The name may match either GetNameID or GetName, ignoring case; the first hit in
			// positional order wins.
			if (m_DevOnlyChallenges.Contains(chal) == bDeleted &&
				(string.Compare(chal.GetNameID(), strName, true) == 0 || string.Compare(chal.GetName(), strName, true) == 0))
			{
				return chal;
			}
		}
		return null;
	}

	public void SetCurrentChallenge(GameDataChallenge chal)
	{
		m_CurrentChallenge = chal;
	}

	// the challenge being (or about to be) played; by default the first unlocked one not yet completed
	public GameDataChallenge GetCurrentChallenge()
	{
		if (m_CurrentChallenge != null)
		{
			return m_CurrentChallenge;
		}

		// Dev-only challenges are skipped; when none qualifies the first challenge is returned,
		// and null only when none were loaded.
		foreach (GameDataChallenge chal in m_AllChallenges)
		{
			if (chal.IsUnlocked() && !chal.IsCompleted() && !m_DevOnlyChallenges.Contains(chal))
			{
				return chal;
			}
		}
		return (m_AllChallenges.Count > 0) ? m_AllChallenges[0] : null;
	}

	// unlocks the challenge after each completed one (positional order); returns the ones newly unlocked
	public List<GameDataChallenge> UnlockNextChallenges()
	{
		List<GameDataChallenge> unlocked = new List<GameDataChallenge>();
		// Example: A completed, B dev-only, C locked. At i = 0 the while moves iNext past B to C,
		// so C is unlocked. The while stops at the last index, so a dev-only last challenge is
		// reached and then refused by the check below. A newly unlocked challenge is not
		// completed, so one call moves at most one step past each completed challenge.
		for (int i = 0; i + 1 < m_AllChallenges.Count; i++)
		{
			// dev-only challenges are passed over: the one after them follows
			int iNext = i + 1;
			while (iNext + 1 < m_AllChallenges.Count && m_DevOnlyChallenges.Contains(m_AllChallenges[iNext]))
			{
				iNext++;
			}
			GameDataChallenge next = m_AllChallenges[iNext];
			if (m_AllChallenges[i].IsCompleted() && !next.IsUnlocked() && !m_DevOnlyChallenges.Contains(next))
			{
				next.SetUnlocked(true);
				unlocked.Add(next);
			}
		}
		return unlocked;
	}

	// debug: everything unlocked
	public void UnlockAll()
	{
		// Dev-only challenges are unlocked too, since nothing here excludes them.
		m_bUnlockCheat = true;
		foreach (GameDataChallenge chal in m_AllChallenges)
		{
			chal.SetUnlocked(true);
		}
		m_Player.RefreshLockouts();
	}

	public bool GetUnlockCheat()
	{
		return m_bUnlockCheat;
	}

	public bool IsDailyPlay()
	{
		GameDataChallenge chal = GetCurrentChallenge();
		// With no current challenge set, the fallback comes from m_AllChallenges, which holds no
		// endless challenge, so this gives false.
		return chal != null && chal.GetGameMode() == EGameMode.EndlessChallenge;
	}

	public List<GameDataChallenge> GetPriorityMissions()
	{
		List<GameDataChallenge> missions = new List<GameDataChallenge>();
		foreach (GameDataChallenge chal in m_AllChallenges)
		{
			if (chal.IsPriorityMission())
			{
				missions.Add(chal);
			}
		}
		return missions;
	}

	// a recommendation the player went on without stops being shown
	public void SetRecommendationIgnored(GameDataWeaponRequirement req)
	{
		// Required recommendations and ones that already pass are left unchanged.
		if (req != null && !req.IsRequired() && !req.Check())
		{
			req.SetIgnored(true);
		}
	}

	// Parts ------

	public GameDataPlayer GetPlayerData()
	{
		return m_Player;
	}

	public Energy GetEnergy()
	{
		return m_Energy;
	}

	public GameDataStore GetStoreData()
	{
		return m_Store;
	}

	public GameDataPerks GetPerkData()
	{
		return m_Perks;
	}

	public float GetPerkStatValue(EPerk ePerk, EPerkStat eStat)
	{
		return m_Perks.GetPerk(ePerk).GetStatValue(eStat);
	}

	public GameDataCoopChallenge GetCoopData()
	{
		return m_Coop;
	}

	public GameDataDailyChallenge GetDailyData()
	{
		return m_Daily;
	}

	public GameDataOnlineChallengeRewards GetRewards()
	{
		return m_Rewards;
	}

	// Purchases ------

	// any in-app purchase makes the player a special agent (x1.25 rewards)
	public bool IsSpecialAgent()
	{
		return m_bSpecialAgent;
	}

	// grants a bought (or, bRestore, restored) product by its game ID; a restore grants again only what isn't consumable
	public void PurchaseMade(string strGameID, bool bRestore)
	{
		IAPItem item = PTInAppPurchasing.GetIAPItem(strGameID);
		// An unknown game ID is logged and returns early, before the special-agent flag is set.
		if (item == null)
		{
			Debug.Log("GameData.PurchaseMade() : unknown product '" + strGameID + "'");
			return;
		}

		IAPDealItem deal = item as IAPDealItem;
		IAPCurrencyPackItem pack = item as IAPCurrencyPackItem;
		if (deal != null)
		{
			// Each weapon in a deal is granted and made active, so with several the last one ends
			// active; other contents are credited as currency only on a purchase, not on a
			// restore.
			foreach (string strContent in deal.GetContentIDs())
			{
				GameDataStoreWeaponItem weapon = m_Store.GetWeapon(strContent);
				if (weapon != null)
				{
					weapon.Grant();
					m_Player.SetActiveWeapon(weapon);
				}
				else if (!bRestore)
				{
					IAPItem content = PTInAppPurchasing.GetIAPItem(strContent);
					if (content != null && content.Type != ECurrencyType.Invalid)
					{
						m_Player.AddCurrency(content.Type, content.Value, true);
					}
				}
			}
		}
		else if (pack != null)
		{
			// A pack credits its gold and its coins as cash on purchase only; a restore grants
			// nothing from it.
			if (!bRestore)
			{
				m_Player.AddCurrency(ECurrencyType.Gold, pack.GetGold(), true);
				m_Player.AddCurrency(ECurrencyType.Cash, pack.GetCoins(), true);
			}
		}
		else if (!bRestore || !item.IsConsumable)
		{
			if (item.Type != ECurrencyType.Invalid)
			{
				m_Player.AddCurrency(item.Type, item.Value, true);
			}
		}

		// Reached by every known product, restores included.
		m_bSpecialAgent = true;
	}

	// Dialog snippets ------

	// after a challenge: unlocks the next challenges and the snippets whose challenge is now completed
	public void CheckDialogSnippetUnlocks()
	{
		// Challenges are unlocked before any snippet checks its unlock; the list of newly unlocked
		// challenges is discarded here.
		UnlockNextChallenges();
		foreach (GameDataDialogSnippet snippet in m_DialogSnippets)
		{
			snippet.CheckUnlock();
		}
	}

	// the next unlocked snippet not yet shown (null when none)
	public GameDataDialogSnippet GetNextDialogSnippet()
	{
		foreach (GameDataDialogSnippet snippet in m_DialogSnippets)
		{
			// The first pending snippet in XML order is returned.
			if (snippet.IsPending())
			{
				return snippet;
			}
		}
		return null;
	}
}
