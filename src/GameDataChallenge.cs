// A Challenge from a Level

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Combines a challenge's fixed definition (mode, scene number, dialogs, weapons, goals, perk bans,
/// rewards, costs) with the player's saved progress (unlock flags, best stars and score, priority
/// multiplier), which Save, Load, ResetProgress, OnChallengeEnded and SkipChallenge keep up to
/// date.
/// </summary>
public class GameDataChallenge
{
	/// <summary>
	/// Invoked by ResetProgress after the progress fields have been restored; only one callback is
	/// held at a time.
	/// </summary>
	public delegate void ResetProgressCallback();

	// Members -------

	int m_iPositionalID = -1;
	GameDataLevel m_Level;
	EGameMode m_eGameMode;
	string m_strID;
	string m_strName;
	/// <summary>
	/// Built once in the constructor from localized text, so it keeps the language active at
	/// construction time.
	/// </summary>
	string m_strSceneOrChallenge = string.Empty;
	string m_strStageGroup;
	string m_strChallengePic;
	int m_iIndex;
	string m_strTutorial;
	bool m_bUsePlayerHitpoints = true;
	int m_iPlayerHitpointLimit = -1;
	string m_strLeaderboardName;
	bool m_bUseStageResults;
	string m_strThemeTune;
	int m_iSceneNumber;
	float m_fTimeLimit;
	bool m_bCoinRush;
	int m_iCompletionReward;
	int m_iStarReward;
	string m_strPostEffect;
	string m_strAchievementUnlock;
	/// <summary>
	/// Letter codes read by IsPerkAllowed; the exact value "All" bans every perk.
	/// </summary>
	string m_strPerkRestrictions = string.Empty;

	// challenge details
	ChallengeDialog m_IntroDialog;
	ChallengeDialog m_ChalSuccessDialog;
	ChallengeDialog m_ChalFailureDialog;
	GameDataChallengeScoring m_Scoring = new GameDataChallengeScoring();
	List<GameDataChallengeWeapon> m_Weapons = new List<GameDataChallengeWeapon>();
	List<GameDataChallengeGoal> m_Goals = new List<GameDataChallengeGoal>();
	bool m_bDevOnly;
	/// <summary>
	/// The unlock state that ResetProgress restores to.
	/// </summary>
	bool m_bUnlockedAtStart;
	GameDataChallengeNewFeature m_NewFeature = null;

	// unlock stuff
	int m_iEnergyCost = 1;

	// progress
	bool m_bUnlocked;			// has this been unlocked by the player yet?
	bool m_bNewlyUnlocked;		// has been unlocked but they haven't played it yet
	int m_iBestStars;			// highest number of stars earned
	/// <summary>
	/// Holds the star count from before the latest improvement, so it can be compared with
	/// m_iBestStars; Load and ResetPreviousBestStars make the two equal.
	/// </summary>
	int m_iPreviousBestStars;	// previous highest number of stars earned
	int m_iBestScore;			// highest score
	/// <summary>
	/// Holds a multiplier rather than a flag: 0 means not a priority mission, and any positive
	/// value is the multiplier.
	/// </summary>
	int m_iPriorityMission;		// is this a priority mission?

	string m_strStoryText = string.Empty;
	string m_strStoryChar = string.Empty;

	List<GameDataWeaponRequirement> m_WeaponReqs = new List<GameDataWeaponRequirement>();

	ResetProgressCallback m_ResetProgressCallback = null;

	// Methods -------

	public GameDataChallenge(GameDataLevel level, EGameMode gameMode, string strID, int iScene, string strName, string strStageGroup, string strChallengePic, bool bUnlocked, bool bUseStageResults, string strThemeTune, float fTimeLimit, bool bUsePlayerHitpoints, bool bCoinRush, int iPlayerHitpointLimit, string strPostEffect, bool bDevOnly)
	{
		// The level must be non-null, since the constructor reads its challenge count and
		// registers this challenge with it.
		m_Level = level;
		m_strID = strID;
		m_iPositionalID = -1;
		m_strName = strName;
		m_eGameMode = gameMode;
		m_strStageGroup = strStageGroup;
		m_strChallengePic = strChallengePic;
		m_bUnlockedAtStart = bUnlocked;
		m_bUnlocked = bUnlocked;
		// A challenge unlocked from the start counts as newly unlocked until OnChallengeStarted
		// clears the flag.
		m_bNewlyUnlocked = bUnlocked;
		m_iBestStars = 0;
		m_iPreviousBestStars = 0;
		m_iBestScore = 0;
		m_bUseStageResults = bUseStageResults;
		m_strThemeTune = strThemeTune;
		m_fTimeLimit = fTimeLimit;
		m_bUsePlayerHitpoints = bUsePlayerHitpoints;
		m_bCoinRush = bCoinRush;
		m_iPlayerHitpointLimit = iPlayerHitpointLimit;
		m_strPostEffect = strPostEffect;
		m_iSceneNumber = iScene;
		m_bDevOnly = bDevOnly;
		m_iPriorityMission = 0;

		// A positive scene number marks a story scene: scene 3 gives the localized scene word plus
		// " 3: ", while 0 or a negative number gives the challenge word.
		if (iScene > 0)
		{
			m_strSceneOrChallenge = Text.Get("STR_CHAL_SCENE") + " " + iScene.ToString() + ": ";
		}
		else
		{
			m_strSceneOrChallenge = Text.Get("STR_CHAL_CHALLENGE") + ": ";
		}

		// add this challenge to the level
		m_iIndex = m_Level.GetNumChallenges();

		// AddChallenge serves two purposes - adding to the level array, and adding the challenge as an upcoming positional unlock
		m_Level.AddChallenge(this);
	}

	public void SetPositionalID(int iID)
	{
		// this ID must be > -1!
		DebugUtil.Assert((iID > -1), "GameDataChallenge.SetPositionalID() : ERROR cannot set a negative positional ID");
		m_iPositionalID = iID;
	}

	public int GetPositionalID()
	{
		return m_iPositionalID;
	}

	public ChallengeDialog GetDialog(ChallengeDialog.ETriggerCondition eCondition = ChallengeDialog.ETriggerCondition.Always)
	{
		// With no argument this returns the intro dialog; any slot AddDialog never filled returns
		// null, as does an unlisted condition.
		switch (eCondition)
		{
			case ChallengeDialog.ETriggerCondition.Always:			return m_IntroDialog;
			case ChallengeDialog.ETriggerCondition.ChallengeSuccess:	return m_ChalSuccessDialog;
			case ChallengeDialog.ETriggerCondition.ChallengeFailure:	return m_ChalFailureDialog;
		}

		return null;
	}

	public void ResetProgress()
	{
		// Returns progress to its construction-time state, but m_iPriorityMission is left
		// unchanged.
		m_bUnlocked = m_bUnlockedAtStart;
		m_bNewlyUnlocked = m_bUnlockedAtStart;
		m_iBestStars = 0;
		m_iPreviousBestStars = 0;
		m_iBestScore = 0;

		if(m_ResetProgressCallback != null)
		{
			m_ResetProgressCallback();
		}
	}

	// Scoring ------

	public void SetScoringData(float fFastTime, float fSlowTime, int i2StarScore, int i3StarScore)
	{
		m_Scoring.m_fSlowestTime = fSlowTime;
		m_Scoring.m_fFastestTime = fFastTime;
		m_Scoring.m_iTwoStarScore = i2StarScore;
		// SkipChallenge uses the three-star score as the best score it records.
		m_Scoring.m_iThreeStarScore = i3StarScore;
	}

	public GameDataChallengeScoring GetScoringData()
	{
		return m_Scoring;
	}

	public void AddDialog(string strDialogID, string strCondition)
	{
		// An empty dialog ID is ignored; any condition other than the two exact strings, including
		// unknown text, fills the intro slot, and each slot asserts it is filled only once.
		if (strDialogID != string.Empty)
		{
			switch (strCondition)
			{
				case "ChallengeSuccess":
					DebugUtil.Assert(m_ChalSuccessDialog == null, "GameDataChallenge.AddDialog() ERROR - unexpected dialog added");
					m_ChalSuccessDialog = new ChallengeDialog();
					m_ChalSuccessDialog.m_strDialogID = strDialogID;
					m_ChalSuccessDialog.m_eTriggerCondition = ChallengeDialog.ETriggerCondition.ChallengeSuccess;
					break;

				case "ChallengeFailure":
					DebugUtil.Assert(m_ChalFailureDialog == null, "GameDataChallenge.AddDialog() ERROR - unexpected dialog added");
					m_ChalFailureDialog = new ChallengeDialog();
					m_ChalFailureDialog.m_strDialogID = strDialogID;
					m_ChalFailureDialog.m_eTriggerCondition = ChallengeDialog.ETriggerCondition.ChallengeFailure;
					break;

				default:
					DebugUtil.Assert(m_IntroDialog == null, "GameDataChallenge.AddDialog() ERROR - unexpected dialog added");
					m_IntroDialog = new ChallengeDialog();
					m_IntroDialog.m_strDialogID = strDialogID;
					m_IntroDialog.m_eTriggerCondition = ChallengeDialog.ETriggerCondition.Always;
					break;
			}
		}
	}

	public void AddWeaponRequirement(GameDataWeaponRequirement req)
	{
		m_WeaponReqs.Add(req);
	}

	public void AddPerkRequirement(string strReq)
	{
		// Expects one perk letter followed by a count, e.g. "G3" becomes Grenades, 3; an empty
		// string or a non-numeric tail throws.
		EPerk perk = PerkFromIDChar(strReq[0]);
		int iNumber = int.Parse(strReq.Substring(1));
		GameDataWeaponRequirement req = new GameDataWeaponRequirement(perk, iNumber);
		// Inserted at the front, so CheckWeaponRequirements tests perk requirements before weapon
		// requirements.
		m_WeaponReqs.Insert(0, req);

	}

	public void SetRewards(int iCompletionReward, int iStarReward)
	{
		m_iCompletionReward = iCompletionReward;
		m_iStarReward = iStarReward;
	}

	public void SetStoryText(string strCharacter, string strText)
	{
		// Text starting with STR_ is treated as a localization key and resolved now; other text is
		// stored verbatim.
		if (strText.StartsWith("STR_"))
		{
			strText = Text.Get(strText);
		}

		m_strStoryText = strText;
		m_strStoryChar = strCharacter;
	}
	public void SetPerkRestrictions(string strBannedPerks)
	{
		m_strPerkRestrictions = strBannedPerks;
	}

	public bool IsPerkAllowed(EPerk ePerk)
	{
		// Null or empty restrictions allow everything; otherwise each perk is banned when its
		// letter occurs anywhere in the string, e.g. "EG" bans EnergyDrinks and Grenades, and
		// perks without a case stay allowed.
		if (m_strPerkRestrictions != null && m_strPerkRestrictions != string.Empty)
		{
			// special case for "all"
			if (m_strPerkRestrictions == "All")
			{
				return false;
			}

			switch (ePerk)
			{
				case EPerk.EnergyDrinks:
					if (m_strPerkRestrictions.Contains("E"))
					{
						return false;
					}
					break;
				case EPerk.Grenades:
					if (m_strPerkRestrictions.Contains("G"))
					{
						return false;
					}
					break;
				case EPerk.HeadPop:
					if (m_strPerkRestrictions.Contains("H"))
					{
						return false;
					}
					break;
				case EPerk.DoubleDamage:
					if (m_strPerkRestrictions.Contains("D"))
					{
						return false;
					}
					break;
				case EPerk.CoinMagnet:
					if (m_strPerkRestrictions.Contains("M"))
					{
						return false;
					}
					break;
				case EPerk.Shield:
					if (m_strPerkRestrictions.Contains("S"))
					{
						return false;
					}
					break;
			}
		}

		return true;
	}

	public EPerk PerkFromIDChar(char ch)
	{
		// The letters match those used by IsPerkAllowed and are case-sensitive.
		if (ch == 'E')
		{
			return EPerk.EnergyDrinks;
		}
		else if (ch == 'G')
		{
			return EPerk.Grenades;
		}
		else if (ch == 'H')
		{
			return EPerk.HeadPop;
		}
		else if (ch == 'D')
		{
			return EPerk.DoubleDamage;
		}
		else if (ch == 'M')
		{
			return EPerk.CoinMagnet;
		}
        else if (ch == 'S')
        {
            return EPerk.Shield;
        }

		// An unknown letter asserts and yields EPerk.Count.
		DebugUtil.Assert(false, "Not a known perk type!");
		return EPerk.Count;
	}
	
	public void Save(string uniqueName)
	{
		// Keys are the caller's unique name plus a field suffix; flags are stored as 1 or 0. The
		// previous best stars are not saved.
		string str = uniqueName + ".bNewlyUnlocked";
		GameData.SaveInt(str, (m_bNewlyUnlocked == true) ? 1 : 0);

		str = uniqueName + ".bUnlocked";
		GameData.SaveInt(str, (m_bUnlocked == true) ? 1 : 0);

		str = uniqueName + ".iBestStars";
		GameData.SaveInt(str, m_iBestStars);

		str = uniqueName + ".iBestScore";
		GameData.SaveInt(str, m_iBestScore);

		str = uniqueName + ".iPriorityMission";
		GameData.SaveInt(str, m_iPriorityMission);
	}

	public void Load(string uniqueName)
	{
		string str = uniqueName + ".bNewlyUnlocked";
		// Missing keys load as 0, so a challenge with no saved data loads as locked and not newly
		// unlocked, whatever it was built with.
		m_bNewlyUnlocked = GameData.LoadInt(str, 0) != 0;

		str = uniqueName + ".bUnlocked";
		m_bUnlocked = GameData.LoadInt(str, 0) != 0;

		str = uniqueName + ".iBestStars";
		m_iBestStars = GameData.LoadInt(str, 0);
		// Setting the previous best to the loaded best means no improvement is pending after a
		// load.
		m_iPreviousBestStars = m_iBestStars;

		str = uniqueName + ".iBestScore";
		m_iBestScore = GameData.LoadInt(str, 0);

		str = uniqueName + ".iPriorityMission";
		m_iPriorityMission = GameData.LoadInt(str, 0);
	}

	public List<GameDataChallengeWeapon> GetWeapons()
	{
		return m_Weapons;
	}

	// these should unlock perk slots on the weapons
	public int GetNumExtraPerkSlots()
	{
		// Counts challenge weapons whose active store item unlocks a perk slot, but the result is
		// capped so it is only ever 0 or 1.
		int iTotalWeapons = 0;
		GameDataPlayer player = GameData.GetInstance().GetPlayerData();
		foreach (GameDataChallengeWeapon cw in m_Weapons)
		{
			GameDataStoreWeaponItem item = player.GetActiveWeapon(cw.m_eWeaponClass);

			if (item != null && item.UnlocksPerkSlot())
			{
				iTotalWeapons++;
			}
		}
		return Mathf.Min(iTotalWeapons, 1);
	}

	public void AddWeapon(EWeaponClass eClass, int iAmmo)
	{
		GameDataChallengeWeapon weapon = new GameDataChallengeWeapon(eClass, iAmmo);

		m_Weapons.Add(weapon);
	}

	public bool WeaponHasInfiniteAmmo(EWeaponClass eClass)
	{
		foreach(GameDataChallengeWeapon cw in m_Weapons)
		{
			if(eClass == cw.m_eWeaponClass)
			{
				// Negative starting ammo marks infinite ammo; any matching entry with negative
				// ammo makes this true.
				if(cw.m_iStartingAmmo < 0)
				{
					return true;
				}
			}
		}

		return false;
	}
	
	// tutorial
	public void SetTutorial(string strTutorialID)
	{
		m_strTutorial = strTutorialID;
	}

	// leaderboard name
	public void SetLeaderboardName(string strLeaderboardName)
	{
		m_strLeaderboardName = strLeaderboardName;
	}

	public string GetLeaderboardName()
	{
		return m_strLeaderboardName;
	}

	// achievement unlock

	public void AddAchievementUnlock(string strID)
	{
		// Asserts that only one achievement is attached per challenge.
		DebugUtil.Assert(m_strAchievementUnlock == null, "GameDataChallenge.AddAchievementUnlock() ERROR Achievement unlock already set");

		m_strAchievementUnlock = strID;
	}

	// goals ========

	public void AddGoal(GameDataChallengeGoal goal)
	{
		m_Goals.Add(goal);
	}

	public EGameMode GetGameMode()
	{
		return m_eGameMode;
	}

	public List<GameDataChallengeGoal> GetGoals()
	{
		return m_Goals;
	}

	public string GetSceneOrChallengeString(bool bShort)
	{
		if (bShort)
		{
			// The short form is the two-digit scene number, e.g. scene 7 gives "07: "; non-story
			// challenges give an empty string.
			if (m_iSceneNumber > 0)
			{
				return string.Format("{0:00}: ", m_iSceneNumber);
			}

			return string.Empty;
		}

		return m_strSceneOrChallenge;
	}

	public bool IsStoryMission()
	{
		return (m_iSceneNumber > 0);
	}

	public string GetName()
	{
		// Resolves localization keys for display; GetNameID returns the raw value.
		if (m_strName.StartsWith("STR_"))
		{
			return Text.Get(m_strName);
		}
		else
		{
			return m_strName;
		}
	}

	public string GetNameID()
	{
		return m_strName;
	}

	public string GetID()
	{
		return m_strID;
	}

	public string GetStageGroup()
	{
		return m_strStageGroup;
	}

	public string GetLevelID()
	{
		return m_Level.GetLevelID();
	}

	public string GetThemeTune()
	{
		return m_strThemeTune;
	}

	public float GetTimeLimit()
	{
		return m_fTimeLimit;
	}

	public void SetUnlocked(bool bUnlocked)
	{
		// The newly-unlocked flag is set only on a locked-to-unlocked transition, and relocking
		// does not clear it.
		if (m_bUnlocked == false && bUnlocked == true)
		{
			// newly unlocked
			m_bNewlyUnlocked = true;
		}

		m_bUnlocked = bUnlocked;
	}

	public bool IsUnlocked()
	{
		return m_bUnlocked;
	}

	public bool IsNewlyUnlocked()
	{
		return m_bNewlyUnlocked;
	}

	public string GetChallengePic()
	{
		return m_strChallengePic;
	}
	
	public int GetBestStars()
	{
		return m_iBestStars;
	}

	public int GetPreviousBestStars()
	{
		return m_iPreviousBestStars;
	}

	public void ResetPreviousBestStars()
	{
		m_iPreviousBestStars = m_iBestStars;
	}

	public bool IsCompleted()
	{
		// Any star counts as completion.
		return (m_iBestStars > 0);
	}

	public int GetBestScore()
	{
		return m_iBestScore;
	}

	public void OnChallengeStarted()
	{
		m_bNewlyUnlocked = false;
	}

	public GameDataLevel GetLevel()
	{
		return m_Level;
	}

	public string GetStoryText()
	{
		return m_strStoryText;
	}

	public string GetStoryCharacter()
	{
		return m_strStoryChar;
	}

	public int GetIndex()
	{
		return m_iIndex;
	}

	public void SetAsPriorityMission(int iMultiplier)
	{ 
		m_iPriorityMission = iMultiplier;
	}

	public bool IsPriorityMission()
	{
		return (m_iPriorityMission > 0);
	}

	public bool GetPriorityMission()
	{
		return (m_iPriorityMission > 0);
	}

	public int GetPriorityMissionMultiplier()
	{
		// Clamped to at least 1, so 0 gives 1 and 3 gives 3.
		return Mathf.Max(1, m_iPriorityMission);
	}

	public bool GetUsePlayerHitpoints()
	{
		return m_bUsePlayerHitpoints;
	}

	public bool GetCoinRush()
	{
		return m_bCoinRush;
	}

	public int GetPlayerHitpointLimit()
	{
		return m_iPlayerHitpointLimit;
	}

	public string GetPostEffect()
	{
		return m_strPostEffect;
	}
	public void SetPostEffect(string strEffect)
	{
		m_strPostEffect = strEffect;
	}
	public string GetWeaponClassesString()
	{
		bool bFirst = true;
		// Returns "[None]" for no weapons; otherwise localized names joined with ", ".
		string str = "[None]";

		// this should match GetWeaponName()
		foreach (GameDataChallengeWeapon cw in m_Weapons)
		{
			string strWeaponName = GetWeaponClassName(cw.m_eWeaponClass);

			if (bFirst)
			{
				str = strWeaponName;
				bFirst = false;
			}
			else
			{
				str = str + ", " + strWeaponName;
			}
		}
		return str;
	}

	public static string GetWeaponClassName(EWeaponClass wc)
	{
		if (wc == EWeaponClass.Pistol)
		{
			return Text.Get("STR_WEAPONCLASS_PISTOL");
		}
		else if (wc == EWeaponClass.Shotgun)
		{
			return Text.Get("STR_WEAPONCLASS_SHOTGUN");
		}
		else if (wc == EWeaponClass.MachineGun)
		{
			return Text.Get("STR_WEAPONCLASS_MACHINEGUN");
		}
		else if (wc == EWeaponClass.SniperRifle)
		{
			return Text.Get("STR_WEAPONCLASS_RIFLE");
		}

		// Returned for any weapon class without a case above.
		return "[Unknown]";
	}

	public bool IncludeInMissionTotals()
	{
		return m_eGameMode != EGameMode.EndlessChallenge && !m_bDevOnly;
	}

	public GameDataWeaponRequirement CheckWeaponRequirements()
	{
		// is this perk/uber requirement met?
		foreach (GameDataWeaponRequirement r in m_WeaponReqs)
		{
			// Returns the first unmet requirement in list order, or null when all are met or the
			// list is empty.
			if (r.Check() == false)
			{
				return r;
			}
		}

		return null;
	}

	public bool GetUseStageResults()
	{
		return m_bUseStageResults;
	}

	// started tutorial?
	public string GetTutorial()
	{
		return m_strTutorial;
	}

	public int GetAvailableReward()
	{
		// Both rewards already include any special-agent bonus. For example, with 1 best star, a
		// star reward of 300 and a completion reward of 500, two thirds of 300 gives 200, so 700
		// in total.
		float percentUnearned = (3 - m_iBestStars)/3.0f;

		float starCashRemaining = GetStarReward() * percentUnearned;

		int totalCashAvailable = (GetCompletionReward() + (int)starCashRemaining);

		return totalCashAvailable;
	}

	public int GetStarReward()
	{
		if (GameData.GetInstance().IsSpecialAgent())
		{
			// The 25% bonus is truncated, e.g. 250 becomes 312.
			return (int)(m_iStarReward * 1.25f);
		}

		return m_iStarReward;
	}

	public int GetCompletionReward()
	{
		// determine this from the player level
		if (m_eGameMode == EGameMode.EndlessChallenge)
		{
			int iLevel = GameData.GetInstance().GetPlayerData().GetCurrentLevel();

			// In endless mode, the stored reward is overwritten from the player's level and
			// rounded down to a hundred, e.g. 1275 becomes 1200; any value from SetRewards is
			// replaced.
			m_iCompletionReward = (int)GameDataLevelling.GetChallengeLevel(iLevel).m_fCompletionReward;
			m_iCompletionReward = (m_iCompletionReward / 100) * 100;
		}

		if (GameData.GetInstance().IsSpecialAgent())
		{
			return (int)(m_iCompletionReward * 1.25f);
		}

		return m_iCompletionReward;
	}

	public void SetEnergyCost(int iCost)
	{
		m_iEnergyCost = iCost;
	}

	public int GetEnergyCost()
	{
		if (Globals.DebugInfoEnabled())
		{
			// Energy cost is 0 while debug info is enabled.
			return 0;
		}

		return m_iEnergyCost;
	}

	public int GetGoldCost()
	{
		if (m_eGameMode == EGameMode.EndlessChallenge)
		{
			return GameData.GetInstance().GetDailyData().GetGoldCost();
		}

		return 0;
	}

	public string GetResourceCostString()
	{
		int iEnergyCost = GetEnergyCost();
		int iGoldCost = GetGoldCost();

		// A gold cost takes precedence over energy; an energy cost of 2 gives ":NRG:x2", and null
		// is returned when both are zero.
		if (iGoldCost > 0)
		{
			return string.Format("{0}", Text.Currency(iGoldCost, ECurrencyType.Gold, true));
		}
		else if (iEnergyCost > 0)
		{
			return string.Format(":NRG:x{0}", iEnergyCost);
		}

		return null;
	}

	public void OnChallengeEnded(bool bSuccess)
	{
		if (bSuccess)
		{
			// Only a success updates records: score and stars improve independently, and the
			// previous best moves only when stars improve.
			ChallengeResultsData crd = ScoreData.GetInstance().GetOverallResults();

			// best score
			if (crd.m_iTotalScore > m_iBestScore)
			{
				m_iBestScore = crd.m_iTotalScore;
			}

			// best stars
			if (crd.m_iNumStars > m_iBestStars)
			{
				m_iPreviousBestStars = m_iBestStars;
				m_iBestStars = crd.m_iNumStars;
			}

			// achievement
			if (m_strAchievementUnlock != null)
			{
				// A missing achievement, or one that is not binary, is skipped.
				Achievement_Binary achievement = PTAchievements.GetInstance().GetAchievement(m_strAchievementUnlock) as Achievement_Binary;

				if (achievement != null)
				{
					achievement.Unlock();
				}
			}

			// check for new dialog snippets after each challenge
			GameData.GetInstance().CheckDialogSnippetUnlocks();
		}

		// Refresh lockouts (in order to update game modes lockout)
		GameData.GetInstance().GetPlayerData().RefreshLockouts();
	}

	public void SkipChallenge()
	{
		// Below three stars, skipping sets three stars, replaces the best score with the
		// three-star threshold and pays star plus completion rewards; otherwise it pays only the
		// completion reward.
		if (m_iBestStars < 3)
		{
			m_iPreviousBestStars = m_iBestStars;
			m_iBestStars = 3;
			m_iBestScore = m_Scoring.m_iThreeStarScore;

			GameData.GetInstance().GetPlayerData().AddCurrency(ECurrencyType.Cash, GetStarReward() + GetCompletionReward(), true);

			// award xp for 3 star, first completion
			GameData.GetInstance().GetPlayerData().AwardXP(0, 10, 0, 3);
		}
		else
		{
			// just award the first completion; it'll give the star reward
			GameData.GetInstance().GetPlayerData().AddCurrency(ECurrencyType.Cash, GetCompletionReward(), true);

			// award xp for 3 star, repeat completion
			GameData.GetInstance().GetPlayerData().AwardXP(0, 10, 3, 3);
		}

		// check for new dialog snippets after each challenge
		GameData.GetInstance().CheckDialogSnippetUnlocks();

		// Refresh lockouts (in order to update game modes lockout)
		GameData.GetInstance().GetPlayerData().RefreshLockouts();
	}

	// debug stuff (e.g. sequences)
	public int GetSceneNumber()
	{
		return m_iSceneNumber;
	}

	public void SetResetProgressCallback(ResetProgressCallback callback)
	{
		// Replaces any earlier callback.
		m_ResetProgressCallback = callback;
	}

	public GameDataChallengeNewFeature GetNewFeature()
	{
		return m_NewFeature;
	}

	public void SetNewFeature(GameDataChallengeNewFeature newFeature)
	{
		m_NewFeature = newFeature;
	}
}
