/// <summary>
/// Typed key/value save-game contract: ContainsKey, ClearAll and Commit, plus a setter and a getter
/// for string, int, float, bool, date and date-time values, each getter taking a default to fall
/// back on.
/// </summary>
public interface PTSaveGameInterface
{
	bool ContainsKey(string strKey);
	void Commit();
	void ClearAll();
	void SetString(string strKey, string strValue);
	void SetInt(string strKey, int iValue);
	void SetFloat(string strKey, float fValue);
	void SetBool(string strKey, bool bValue);
	void SetDate(string strKey, System.DateTime dtValue);
	void SetDateTime(string strKey, System.DateTime dtValue);
	string GetString(string strKey, string strDefault);
	int GetInt(string strKey, int iDefault);
	float GetFloat(string strKey, float fDefault);
	bool GetBool(string strKey, bool bDefault);
	System.DateTime GetDate(string strKey, System.DateTime dtDefault);
	System.DateTime GetDateTime(string strKey, System.DateTime dtDefault);
}
