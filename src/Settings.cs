/*
 * Holds one parsed JSON object of settings, read from or written to a file under the app's
 * persistent data folder, and answers typed look-ups from it. Parse is the single way in: both the
 * string constructor and Load go through it, and it sets the validity flag that Save and every
 * getter check. Each getter calls Find, which walks region, platform and top level and hands back
 * the value as plain text. The getter then parses that text with the invariant culture, and
 * returns its caller's default when there is no text or it does not parse.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityEngine;

// The server settings JSON (minstate.json). Top-level keys hold the defaults; "platforms" and "regions" hold overrides:
//   { "LatestVersion": "1.4.0", "Settings.RefreshTimeSpan": "00:05:00",
//     "platforms": { "android": { "LatestVersion": "1.4.1" } },
//     "regions":   { "GB": { "VideoAds.Enabled": false } } }
// A look-up takes the region override first, then the platform override, then the default.
public class Settings
{
	private string m_strJson = null;
	/// <summary>
	/// A clone, because elements of a JsonDocument stop working once the document is disposed at
	/// the end of Parse.
	/// </summary>
	private JsonElement m_Root;
	private bool m_bValid = false;

	public Settings()
	{
	}

	public Settings(string strJson)
	{
		Parse(strJson);
	}

	private bool Parse(string strJson)
	{
		// Cleared first, so a failed parse leaves the object invalid: getters return defaults and
		// Save writes nothing.
		m_bValid = false;
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(strJson))
			{
				if (doc.RootElement.ValueKind == JsonValueKind.Object)
				{
					m_Root = doc.RootElement.Clone();
					m_strJson = strJson;
					m_bValid = true;
				}
			}
		}
		catch (JsonException e)
		{
			Debug.Log("Settings: bad JSON - " + e.Message);
		}
		return m_bValid;
	}

	private static string GetPath(string strFileName)
	{
		return Path.Combine(Application.persistentDataPath, strFileName);
	}

	public bool Load(string strFileName)
	{
		string strPath = GetPath(strFileName);
		// A missing file returns false without touching the settings already held.
		return File.Exists(strPath) && Parse(File.ReadAllText(strPath));
	}

	public void Save(string strFileName)
	{
		if (m_bValid)
		{
			string strPath = GetPath(strFileName);
			Directory.CreateDirectory(Path.GetDirectoryName(strPath));
			File.WriteAllText(strPath, m_strJson);
		}
	}

	private static bool TryGetChild(JsonElement parent, string strGroup, string strName, string strKey, out JsonElement value)
	{
		JsonElement group, entry;
		value = default(JsonElement);
		return strName != null && parent.TryGetProperty(strGroup, out group) && group.ValueKind == JsonValueKind.Object
			&& group.TryGetProperty(strName, out entry) && entry.ValueKind == JsonValueKind.Object
			&& entry.TryGetProperty(strKey, out value);
	}

	// The raw text of the setting (strings unquoted), or null when it is not set.
	private string Find(string strKey, string strPlatform, string strRegion)
	{
		if (!m_bValid)
		{
			return null;
		}
		JsonElement value;
		// A key present in an override with a JSON null still wins here, so Find returns null and
		// the getter's default is used instead of the platform or top-level value.
		if (!TryGetChild(m_Root, "regions", strRegion, strKey, out value) &&
			!TryGetChild(m_Root, "platforms", strPlatform, strKey, out value) &&
			!m_Root.TryGetProperty(strKey, out value))
		{
			return null;
		}
		switch (value.ValueKind)
		{
			case JsonValueKind.String:	return value.GetString();
			case JsonValueKind.True:	return "true";
			case JsonValueKind.False:	return "false";
			case JsonValueKind.Null:	return null;
			// Numbers, arrays and objects come back as their JSON text, e.g. 5 as "5".
			default:					return value.GetRawText();
		}
	}

	public bool GetBool(string strKey, bool bDefault, string strPlatform, string strRegion)
	{
		string strValue = Find(strKey, strPlatform, strRegion);
		if (strValue == null)
		{
			return bDefault;
		}
		// Only "true" in any case or "1" gives true; any other text, such as "0" or "yes", gives
		// false rather than the default.
		return strValue.Equals("true", StringComparison.OrdinalIgnoreCase) || strValue == "1";
	}

	public int GetInt(string strKey, int iDefault, string strPlatform, string strRegion)
	{
		double dValue;
		// Parsed as a double and truncated toward zero: "2.9" gives 2, "-2.9" gives -2.
		return double.TryParse(Find(strKey, strPlatform, strRegion), NumberStyles.Float, CultureInfo.InvariantCulture, out dValue) ? (int)dValue : iDefault;
	}

	public float GetFloat(string strKey, float fDefault, string strPlatform, string strRegion)
	{
		float fValue;
		return float.TryParse(Find(strKey, strPlatform, strRegion), NumberStyles.Float, CultureInfo.InvariantCulture, out fValue) ? fValue : fDefault;
	}

	public string GetString(string strKey, string strDefault, string strPlatform, string strRegion)
	{
		string strValue = Find(strKey, strPlatform, strRegion);
		return strValue != null ? strValue : strDefault;
	}

	public DateTime GetDateTime(string strKey, DateTime dtDefault, string strPlatform, string strRegion)
	{
		DateTime dtValue;
		return DateTime.TryParse(Find(strKey, strPlatform, strRegion), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out dtValue) ? dtValue : dtDefault;
	}

	// "hh:mm:ss" (or "d.hh:mm:ss"), or a number of seconds.
	public TimeSpan GetTimeSpan(string strKey, TimeSpan tsDefault, string strPlatform, string strRegion)
	{
		string strValue = Find(strKey, strPlatform, strRegion);
		TimeSpan tsValue;
		double dSeconds;
		// Numbers are tried first because TimeSpan.TryParse would read "90" as 90 days; here it is
		// 90 seconds.
		if (double.TryParse(strValue, NumberStyles.Float, CultureInfo.InvariantCulture, out dSeconds))
		{
			return TimeSpan.FromSeconds(dSeconds);
		}
		return TimeSpan.TryParse(strValue, CultureInfo.InvariantCulture, out tsValue) ? tsValue : tsDefault;
	}

	public PTVersionNumber GetVersionNumber(string strKey, PTVersionNumber vnDefault, string strPlatform, string strRegion)
	{
		string strValue = Find(strKey, strPlatform, strRegion);
		if (strValue == null)
		{
			return vnDefault;
		}
		PTVersionNumber vn = PTVersionNumber.ConvertFromString(strValue);
		return vn.NotSet() ? vnDefault : vn;
	}
}
