/*
 * Holds one friend entry for the back end, and reads typed values out of a parsed JSON object
 * given as a string-keyed dictionary. Each getter falls back to the caller's default when the key
 * is missing; all but GetBool also fall back when the value is null or, for numbers, not
 * convertible.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PTBackEndFriend {
	
	public PTBackEndFriend() {}
	
	public 		string strUID 				= "NULL";
	public 		string strDisplayName 		= "UNKNOWN";
	public 		string strFacebookID 		= string.Empty;
	public 		string strGameCenterID 		= string.Empty;
	public 		bool 	bHasDefaultAvatar 	= true;
    public      bool    bIsLocalPlayer      = false;
	
    public      int     iProgressChallenge;
    public      int     iProgressLevel;
	
    public      Texture2D    texAvatar      = null;
    public      int          iDefaultAvatar;
    
    public      string       strScoreBeatMission = null;

    /// <summary>
    /// Looks the avatar up by iDefaultAvatar, so set that index before calling; any texture already
    /// in texAvatar is replaced.
    /// </summary>
    public  void AssignDefaultAvatar() {
		texAvatar	= PTBackEnd.GetDefaultAvatar( iDefaultAvatar );
	}
}

public class PTBackEndUtil {
	
	public PTBackEndUtil() {}
	
    // Pull a string out of the JSON
	public static string GetString(IDictionary<string,object> dict, string strKey, string strDefault )
	{
		// A present key whose value is null also yields strDefault; any other value, such as the
		// number 5, comes back as its ToString text, "5".
		if ( dict.ContainsKey( strKey ) )
		{
			object objValue = dict[strKey];
			if( objValue != null )
				return objValue.ToString();
		}
		return strDefault;		
	}
	
	// Pull an int out of the JSON
	public static int GetInt(IDictionary<string,object> dict, string strKey, int iDefault )
	{
		if ( dict.ContainsKey( strKey ) )
		{
			object objValue = dict[strKey];
			
			// Null values and non-convertible ones such as nested lists fail this cast and give
			// iDefault. Strings pass it, so "12" parses to 12, while non-numeric text makes
			// Convert.ToInt32 throw. Fractions round to the nearest even number, so 2.5 gives 2.
			System.IConvertible convertible = objValue as System.IConvertible;
            if( convertible != null )
				return System.Convert.ToInt32(convertible);
		}
		return iDefault;
	}
    
    // Pull an long out of the JSON
	public static long GetLong(IDictionary<string,object> dict, string strKey, long iDefault )
	{
		if ( dict.ContainsKey( strKey ) )
		{
			object objValue = dict[strKey];
			
			System.IConvertible convertible = objValue as System.IConvertible;
            if( convertible != null )
				return System.Convert.ToInt64(convertible);
		}
		return iDefault;
	}

	// Pull a float out of the JSON
	public static float GetFloat(IDictionary<string,object> dict, string strKey, float fDefault )
	{
		if ( dict.ContainsKey( strKey ) )
		{
			object objValue = dict[strKey];
			
			// Same cast and fallback as GetInt, converted to float, so a string like "1.5" parses
			// to 1.5.
			System.IConvertible convertible = objValue as System.IConvertible;
            if( convertible != null )
				return System.Convert.ToSingle(convertible);
		}
		return fDefault;		
	}
    
    // Pull a double out of the JSON
	public static double GetDouble(IDictionary<string,object> dict, string strKey, double dDefault )
	{
		if ( dict.ContainsKey( strKey ) )
		{
			object objValue = dict[strKey];
			
			System.IConvertible convertible = objValue as System.IConvertible;
            if( convertible != null )
				return System.Convert.ToDouble(convertible);
		}
		return dDefault;		
	}
	
	// Pull a bool out of the JSON
	public static bool GetBool(IDictionary<string,object> dict, string strKey, bool bDefault )
	{
		if ( dict.ContainsKey( strKey ) )
		{
			object objValue = dict[strKey];
			// Matching is on text, so a boxed bool true ("True"), the number 1 and the text "1.0"
			// all count as true. Any other value, including "false" or "yes", returns false rather
			// than bDefault.
			string strObject = objValue.ToString();
			
			if ( strObject == "true" ||
				 strObject == "True" ||
				 strObject == "TRUE" ||
                 strObject == "1" ||
                 strObject == "1.0")
			{
				return true;
			}
			return false;
		}

		return bDefault;		
	}
	
	public static System.Collections.Generic.List<string> GetStringList(IDictionary<string,object> dict, string strKey )
	{
		// Returns a new list, empty when the key is absent; each item is stored as its ToString
		// text.
		System.Collections.Generic.List<string> aStrings = new System.Collections.Generic.List<string>();
		
		if ( dict.ContainsKey( strKey ) )
		{
			System.Collections.Generic.IList<object> aItems = dict[strKey] as System.Collections.Generic.IList<object>;
			
			foreach( object objItem in aItems )
			{
				aStrings.Add( objItem.ToString() );
			}
		}
		
		return aStrings;
	}
}
