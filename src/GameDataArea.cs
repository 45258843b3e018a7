/*
 * Holds the area and level tree read from the levels XML. Each area registers itself with the
 * GameData singleton when constructed, and each level adds itself to the area it is given, so
 * building them is enough to link the tree. Levels keep their challenge and endless file names and
 * load those files from Resources on demand; the new and unlocked checks only ask their
 * challenges.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameDataArea
{
	private string m_strName;
	private List<GameDataLevel> m_Levels = new List<GameDataLevel>();

	public GameDataArea(string strName)
	{
		m_strName = strName;
		// Calls GameData.GetInstance, so building an area before GameData exists creates and
		// initialises it first.
		GameData.AddArea(this);
	}

	public void AddLevel(GameDataLevel lvl)
	{
		m_Levels.Add(lvl);
	}

	public string GetName()
	{
		return m_strName;
	}

	public int GetNumLevels()
	{
		return m_Levels.Count;
	}

	public GameDataLevel GetLevel(int iLevel)
	{
		if(iLevel >= 0 && iLevel < m_Levels.Count)
		{
			return m_Levels[iLevel];
		}

		return null;
	}

	public List<GameDataLevel> GetLevels()
	{
		return m_Levels;
	}

	/// <summary>
	/// True when any level has a newly unlocked challenge; an area with no levels gives false.
	/// </summary>
	public bool IsAnythingNew()
	{
		foreach(GameDataLevel lvl in m_Levels)
		{
			if(lvl.IsAnythingNew())
			{
				return true;
			}
		}

		return false;
	}
}

public class GameDataLevel
{
	private GameDataArea m_Area;
	private string m_strName;
	private string m_strDisplayName;
	private string m_strLevelID;
	private string m_strChallengesXMLFile;
	private string m_strEndlessXMLFile;
	private List<GameDataChallenge> m_Challenges = new List<GameDataChallenge>();
	
	public GameDataLevel(GameDataArea area, string strName, string strDisplayName, string strLevelID, string strChallengesXML, string strEndlessXML)
	{
		m_Area = area;
		m_strName = strName;
		m_strDisplayName = strDisplayName;
		m_strLevelID = strLevelID;
		m_strChallengesXMLFile = strChallengesXML;
		m_strEndlessXMLFile = strEndlessXML;
		// Adding itself here keeps the area's list in construction order.
		m_Area.AddLevel(this);
	}
	
	public void AddChallenge(GameDataChallenge chl)
	{
		m_Challenges.Add(chl);
	}

	public string GetName()
	{
		return m_strName;
	}

	public string GetDisplayName()
	{
		// The stored name is a text key looked up on each call; the dialogue form appends
		// "_DIALOGUE" to that key.
		return Text.Get(m_strDisplayName);
	}

	public string GetDisplayNameForDialogue()
	{
		return Text.Get(m_strDisplayName + "_DIALOGUE");
	}

	public int GetNumChallenges()
	{
		return m_Challenges.Count;
	}

	public GameDataChallenge GetChallenge(int iChallenge)
	{
		if(iChallenge >= 0 && iChallenge < m_Challenges.Count)
		{
			return m_Challenges[iChallenge];
		}

		return null;
	}

	public List<GameDataChallenge> GetChallenges()
	{
		return m_Challenges;
	}

	public string GetLevelID()
	{
		return m_strLevelID;
	}

	/// <summary>
	/// True when any challenge is unlocked; a level with no challenges counts as locked.
	/// </summary>
	public bool IsUnlocked()
	{
		foreach(GameDataChallenge chl in m_Challenges)
		{
			if(chl.IsUnlocked())
			{
				return true;
			}
		}

		return false;
	}

	public bool IsAnythingNew()
	{
		foreach(GameDataChallenge chl in m_Challenges)
		{
			if(chl.IsNewlyUnlocked())
			{
				return true;
			}
		}

		return false;
	}

	public TextAsset LoadChallengesXML()
	{
		string strFullPath = "LevelXML/" + m_strChallengesXMLFile;
		// The path is relative to Resources with no extension; a missing file trips the assert and
		// returns null, which the loader skips.
		TextAsset xmlFile = (Resources.Load(strFullPath) as TextAsset);
		DebugUtil.Assert(xmlFile != null, "Failed to load '" + strFullPath + ".xml'");

		return xmlFile;
	}

	public TextAsset LoadEndlessXML()
	{
		string strFullPath = "LevelXML/" + m_strEndlessXMLFile;
		TextAsset xmlFile = (Resources.Load(strFullPath) as TextAsset);
		DebugUtil.Assert(xmlFile != null, "Failed to load '" + strFullPath + ".xml'");

		return xmlFile;
	}
}
