// Stand-in for Unity's PlayerPrefs (UnityEngine), written for this project: kept in playerprefs.json under
// Application.persistentDataPath (JSON, each value tagged i:/f:/s:), written on Save and on every Set.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity, which keeps changes in memory until Save or quit, each Set rewrites the whole
	/// file at once; values are read from the file on first use and again after Reload.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_aValues;
		static string File { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_aValues != null) return s_aValues;
				s_aValues = new Dictionary<string, object>();
				if (System.IO.File.Exists(File))
				{
					foreach (KeyValuePair<string, JsonElement> kv in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(File)))
					{
						string s = kv.Value.GetString();
						object o = s.Substring(2);
						if (s[0] == 'i') o = int.Parse(s.Substring(2), CultureInfo.InvariantCulture);
						else if (s[0] == 'f') o = float.Parse(s.Substring(2), CultureInfo.InvariantCulture);
						s_aValues[kv.Key] = o;
					}
				}
				return s_aValues;
			}
		}

		internal static void Reload() { s_aValues = null; }

		public static void SetInt(string sKey, int i) { Values[sKey] = i; Save(); }
		public static void SetFloat(string sKey, float f) { Values[sKey] = f; Save(); }
		public static void SetString(string sKey, string s) { Values[sKey] = s ?? ""; Save(); }
		public static int GetInt(string sKey) { return GetInt(sKey, 0); }
		public static int GetInt(string sKey, int iDefault) { return Values.TryGetValue(sKey, out object o) && o is int i ? i : iDefault; }
		public static float GetFloat(string sKey) { return GetFloat(sKey, 0f); }
		public static float GetFloat(string sKey, float fDefault) { return Values.TryGetValue(sKey, out object o) && o is float f ? f : fDefault; }
		public static string GetString(string sKey) { return GetString(sKey, ""); }
		public static string GetString(string sKey, string sDefault) { return Values.TryGetValue(sKey, out object o) && o is string s ? s : sDefault; }

		public static void Save()
		{
			Dictionary<string, string> a = new Dictionary<string, string>();
			foreach (KeyValuePair<string, object> kv in Values)
				a[kv.Key] = (kv.Value is int ? "i:" : kv.Value is float ? "f:" : "s:") + string.Format(CultureInfo.InvariantCulture, "{0}", kv.Value);
			System.IO.File.WriteAllText(File, JsonSerializer.Serialize(a));
		}
	}
}
