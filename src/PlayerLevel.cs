/// <summary>
/// One level's row: XP delta, base XP (starts at 0), gold reward, max HP, weapon tier and max
/// combo; the constructor takes combo before HP.
/// </summary>
public struct PlayerLevel
{
	public int m_iXPDelta;
	public int m_iBaseXP;
	public int m_iGoldReward;
	public int m_iMaxHP;
	public int m_iNewWeaponTier;
	public int m_iMaxCombo;
	
	public PlayerLevel( int iXPDelta, int iGoldReward, int iMaxCombo, int iMaxHP, int iNewWeaponTier )
	{
		m_iBaseXP = 0;
		m_iXPDelta = iXPDelta;
		m_iGoldReward = iGoldReward;
		m_iMaxHP = iMaxHP;
		m_iNewWeaponTier = iNewWeaponTier;
		m_iMaxCombo = iMaxCombo;
	}
}
