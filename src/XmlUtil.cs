/*
 * Every typed getter reads through GetString, so a null node or a missing attribute yields the
 * caller's default.
 */
using System.Globalization;

// Typed reads of an XML node's attributes, with a default when the attribute is absent or unreadable
public static class XmlUtil
{
	public static string GetString(PTXmlNode node, string strAttr, string strDefault)
	{
		if (node == null)
		{
			return strDefault;
		}

		string str = node.GetAttribute(strAttr);
		return (str != null) ? str : strDefault;
	}

	public static int GetInt(PTXmlNode node, string strAttr, int iDefault)
	{
		int iValue;
		string str = GetString(node, strAttr, null);
		// Plain integers only: "1.0" or "1,000" fall back to the default.
		if (str != null && int.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out iValue))
		{
			return iValue;
		}
		return iDefault;
	}

	public static float GetFloat(PTXmlNode node, string strAttr, float fDefault)
	{
		float fValue;
		string str = GetString(node, strAttr, null);
		if (str != null && float.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out fValue))
		{
			return fValue;
		}
		return fDefault;
	}

	public static bool GetBool(PTXmlNode node, string strAttr, bool bDefault)
	{
		string str = GetString(node, strAttr, null);
		if (str == null)
		{
			return bDefault;
		}
		// "1" or "true" in any case gives true; other text, including "0", gives false, not the
		// default.
		return (str == "1" || str.ToLower() == "true");
	}

	// loads Resources/<strPath> as a TextAsset and parses it
	public static PTXmlNode Load(string strPath)
	{
		UnityEngine.TextAsset xmlFile = UnityEngine.Resources.Load(strPath) as UnityEngine.TextAsset;
		DebugUtil.Assert(xmlFile != null, "Failed to load '" + strPath + "'");
		// A missing asset asserts and returns null, which the getters above then treat as absent
		// attributes.
		return (xmlFile != null) ? PTXmlNode.Parse(xmlFile.text) : null;
	}
}
