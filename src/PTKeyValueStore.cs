/*
 * Keeps typed values in memory and mirrors them to a JSON file. The constructor loads the file,
 * and each setter stores its value as an invariant-culture string tagged with a PTDataType. Save
 * writes the whole map, but only after a setter or ClearAll has changed something. On disk each
 * key maps to a type-and-text pair, e.g. "coins": ["Int", "250"]. Getters fall back to the
 * caller's default when the key is missing or its text does not parse.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public enum PTDataType
{
	String,
	Int,
	Float,
	Bool,
	Date,
	DateTime
}

// Typed key/value store kept in a file under Application.persistentDataPath (the save game).
// Values are held as invariant strings; Save() writes the file when something changed.
public class PTKeyValueStore
{
	private const string c_strDateFormat = "yyyy-MM-dd";

	private string m_strFileName;
	private Dictionary<string, PTValue> m_Values = new Dictionary<string, PTValue>();
	private bool m_bDirty = false;

	public PTKeyValueStore(string strFileName)
	{
		m_strFileName = strFileName;
		Load();
	}

	private string GetFilePath()
	{
		return Path.Combine(Application.persistentDataPath, m_strFileName);
	}

	private void Load()
	{
		m_Values.Clear();
		string strPath = GetFilePath();
		if (!File.Exists(strPath))
		{
			return;
		}
		Dictionary<string, string[]> stored = System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(strPath));
		foreach (KeyValuePair<string, string[]> kv in stored)
		{
			PTDataType eType;
			// An entry that is not a two-item pair, or that names an unknown type, is dropped on
			// load, and the file is rewritten without it at the next Save that has changes.
			if (kv.Value.Length == 2 && Enum.TryParse<PTDataType>(kv.Value[0], out eType))
			{
				// Loaded values are not marked modified, so loading alone never makes the store
				// dirty.
				m_Values[kv.Key] = new PTValue(kv.Value[1], eType, false);
			}
		}
	}

	public void Save()
	{
		if (!m_bDirty)
		{
			return;
		}
		Dictionary<string, string[]> stored = new Dictionary<string, string[]>();
		foreach (KeyValuePair<string, PTValue> kv in m_Values)
		{
			stored[kv.Key] = new string[] { kv.Value.m_eType.ToString(), kv.Value.m_strValue };
			kv.Value.m_bModified = false;
		}
		string strPath = GetFilePath();
		Directory.CreateDirectory(Path.GetDirectoryName(strPath));
		// Writing to a .tmp file first and then moving it over the old one means the old file is
		// replaced only once the new text is fully written.
		File.WriteAllText(strPath + ".tmp", System.Text.Json.JsonSerializer.Serialize(stored));
		File.Move(strPath + ".tmp", strPath, true);
		m_bDirty = false;
	}

	public bool ContainsKey(string strKey)
	{
		return m_Values.ContainsKey(strKey);
	}

	public void ClearAll()
	{
		m_Values.Clear();
		m_bDirty = true;
	}

	private void Set(string strKey, string strValue, PTDataType eType)
	{
		PTValue value;
		// Writing the same type and text again is a no-op, so it does not cause a file write.
		if (m_Values.TryGetValue(strKey, out value) && value.m_eType == eType && value.m_strValue == strValue)
		{
			return;
		}
		m_Values[strKey] = new PTValue(strValue, eType, true);
		m_bDirty = true;
	}

	private string Get(string strKey)
	{
		PTValue value;
		return m_Values.TryGetValue(strKey, out value) ? value.m_strValue : null;
	}

	public void SetString(string strKey, string strValue)
	{
		Set(strKey, strValue, PTDataType.String);
	}

	public void SetInt(string strKey, int iValue)
	{
		Set(strKey, iValue.ToString(CultureInfo.InvariantCulture), PTDataType.Int);
	}

	public void SetFloat(string strKey, float fValue)
	{
		Set(strKey, fValue.ToString("R", CultureInfo.InvariantCulture), PTDataType.Float);
	}

	public void SetBool(string strKey, bool bValue)
	{
		Set(strKey, bValue ? "1" : "0", PTDataType.Bool);
	}

	public void SetDate(string strKey, DateTime dtValue)
	{
		// Only the date is kept; the time of day is dropped.
		Set(strKey, dtValue.ToString(c_strDateFormat, CultureInfo.InvariantCulture), PTDataType.Date);
	}

	public void SetDateTime(string strKey, DateTime dtValue)
	{
		Set(strKey, dtValue.ToString("o", CultureInfo.InvariantCulture), PTDataType.DateTime);
	}

	public string GetString(string strKey, string strDefault)
	{
		string strValue = Get(strKey);
		return strValue != null ? strValue : strDefault;
	}

	public int GetInt(string strKey, int iDefault)
	{
		int iValue;
		// Get does not check the stored type, so Float text such as "1.5" fails to parse here and
		// returns iDefault.
		return int.TryParse(Get(strKey), NumberStyles.Integer, CultureInfo.InvariantCulture, out iValue) ? iValue : iDefault;
	}

	public float GetFloat(string strKey, float fDefault)
	{
		float fValue;
		return float.TryParse(Get(strKey), NumberStyles.Float, CultureInfo.InvariantCulture, out fValue) ? fValue : fDefault;
	}

	public bool GetBool(string strKey, bool bDefault)
	{
		string strValue = Get(strKey);
		// Any stored text other than "1" reads as false.
		return strValue != null ? strValue == "1" : bDefault;
	}

	public DateTime GetDate(string strKey, DateTime dtDefault)
	{
		DateTime dtValue;
		return DateTime.TryParseExact(Get(strKey), c_strDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtValue) ? dtValue : dtDefault;
	}

	public DateTime GetDateTime(string strKey, DateTime dtDefault)
	{
		DateTime dtValue;
		// RoundtripKind keeps the Kind written by the "o" format, so a UTC value reads back as
		// UTC.
		return DateTime.TryParse(Get(strKey), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out dtValue) ? dtValue : dtDefault;
	}
}
