using System.Collections.Generic;
using UnityEngine;

// Localised strings (from the current language's string file), currency formatting and NGUI colour codes
public static class Text
{
	public static Color ColorOrange = new Color(1.0f, 0.6f, 0.0f, 1.0f);

	static Dictionary<string, string> s_Strings = new Dictionary<string, string>();
	static string s_strLoadedFile = null;

	// (re)loads the strings: English first, then the current language's file over it (so a language file may hold only some ids);
	// a file holds one "STR_ID=text" a line ("\n" for a new line, "#" starts a comment)
	public static void Load()
	{
		string strFile = PTLocalisation.GetFilenameForLanguage();
		s_Strings.Clear();
		s_strLoadedFile = strFile;

		LoadFile(PTLocalisation.stringFileNames[0]);
		if (strFile != PTLocalisation.stringFileNames[0])
		{
			LoadFile(strFile);
		}
	}

	static void LoadFile(string strFile)
	{
		TextAsset asset = Resources.Load(strFile) as TextAsset;
		if (asset == null)
		{
			Debug.Log("Text.Load() : no string file '" + strFile + "'");
			return;
		}

		foreach (string strLine in asset.text.Split('\n'))
		{
			string str = strLine.TrimEnd('\r');
			int iEq = str.IndexOf('=');
			if (iEq <= 0 || str.StartsWith("#"))
			{
				continue;
			}
			s_Strings[str.Substring(0, iEq).Trim()] = str.Substring(iEq + 1).Replace("\\n", "\n");
		}
	}

	public static string Get(string strID)
	{
		if (strID == null)
		{
			return string.Empty;
		}

		if (s_strLoadedFile != PTLocalisation.GetFilenameForLanguage())
		{
			Load();
		}

		string str;
		if (s_Strings.TryGetValue(strID, out str))
		{
			return str;
		}
		return strID;
	}

	// an amount with thousands separators, after the currency's icon code when bIcon
	public static string Currency(int iAmount, ECurrencyType eType, bool bIcon)
	{
		string strAmount = iAmount.ToString("N0", System.Globalization.CultureInfo.InvariantCulture);
		if (!bIcon)
		{
			return strAmount;
		}

		switch (eType)
		{
			case ECurrencyType.Cash:		return ":COIN:" + strAmount;
			case ECurrencyType.Gold:		return ":GOLD:" + strAmount;
			case ECurrencyType.ModPoints:	return ":MOD:" + strAmount;
		}
		return strAmount;
	}

	// NGUI colour codes
	public static string Orange()
	{
		return "[FF9900]";
	}

	public static string White()
	{
		return "[FFFFFF]";
	}

	public static string Red()
	{
		return "[FF0000]";
	}

	public static string Green()
	{
		return "[00FF00]";
	}
}
