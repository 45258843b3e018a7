/*###########################################################
    Representation of a single stat
###########################################################*/
using UnityEngine;

public class GameDataPlayerStat
{
	public string strName = string.Empty;
	public string strValue = string.Empty;
	
	private GameDataPlayerStats.StatUpdateDelegate m_StatUpdateDelegate;
	public bool bCompleted = false;
	
	private string m_strStatNameID;

	public GameDataPlayerStat( string strStatName, GameDataPlayerStats.StatUpdateDelegate del = null )
	{
		m_StatUpdateDelegate = del;
		m_strStatNameID = strStatName;
	}

	public void Update()
	{
		if (m_StatUpdateDelegate != null)
		{
			bCompleted = false;
			strValue = m_StatUpdateDelegate.Invoke(out bCompleted);
			strName = Text.Get(m_strStatNameID);
		}
	}
}
