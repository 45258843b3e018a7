/*
 * Holds one mod stat's type, spent points, point cap and percent per point. SetStatType picks the
 * enum value whose name equals the given string, and Load/Save persist only iPoints under a key of
 * prefix plus type name.
 */
using UnityEngine;

public class WeaponModStat
{
	/// <summary>
	/// Count means unset; the assert fires if no enum name matched.
	/// </summary>
	public EWeaponModStatType eType = EWeaponModStatType.Count;
	
	public int iPoints = 0;
	public int iMaxPoints = 0;
	
	public float fPercentPerPoint = 0.0f;

	public WeaponModStat()
	{
	}

    public void SetStatType( string strStat )
    {
        for( int i = 0; i < (int)EWeaponModStatType.Count; ++i )
        {
            if( (((EWeaponModStatType)i).ToString() == strStat) )
            {
                eType = (EWeaponModStatType)i;
            }
        }
        DebugUtil.Assert(eType != EWeaponModStatType.Count, "Stat type '"+strStat+"' not recognized!");
    }

	public void Load( string strKeyPrefix )
	{
		// SetStatType must run first, or the key ends in "Count".
		iPoints = GameData.LoadInt( strKeyPrefix + eType.ToString(), 0 );
	}

	public void Save( string strKeyPrefix )
	{
		GameData.SaveInt( strKeyPrefix + eType.ToString(), iPoints );
	}
}
