/// <summary>
/// Adapts a PTKeyValueStore to PTSaveGameInterface by forwarding every call unchanged to the store
/// given at construction. Reads, writes, ContainsKey and ClearAll go straight to the store, and
/// Commit calls the store's Save, with no caching or validation in between.
/// </summary>
public class PTKeyValueStoreSaveGame : PTSaveGameInterface {
    // Member Data
    private PTKeyValueStore m_Store;

    // Constructor
    public PTKeyValueStoreSaveGame(PTKeyValueStore store) {
        // The store is not checked for null, and every member dereferences it, so a null store
        // makes each later call throw.
        m_Store = store;
    }

    public bool ContainsKey(string strKey) {
        return m_Store.ContainsKey(strKey);
    }

    public void Commit() {
        m_Store.Save();
    }
    
    public void ClearAll() {
        m_Store.ClearAll();
    }

    public void SetString(string strKey, string strValue) {
        m_Store.SetString(strKey, strValue);
    }

    public void SetInt(string strKey, int iValue) {
        m_Store.SetInt(strKey, iValue);
    }

    public void SetFloat(string strKey, float fValue) {
        m_Store.SetFloat(strKey, fValue);
    }

    public void SetBool(string strKey, bool bValue) {
        m_Store.SetBool(strKey, bValue);
    }

    public void SetDate(string strKey, System.DateTime dtValue) {
        m_Store.SetDate(strKey, dtValue);
    }

    public void SetDateTime(string strKey, System.DateTime dtValue) {
        m_Store.SetDateTime(strKey, dtValue);
    }

    /// <summary>
    /// Each getter passes its default straight to the store instead of testing ContainsKey first,
    /// so the store decides what a missing key returns.
    /// </summary>
    public string GetString(string strKey, string strDefault) {
        return m_Store.GetString(strKey, strDefault);
    }

    public int GetInt(string strKey, int iDefault) {
        return m_Store.GetInt(strKey, iDefault);
    }

    public float GetFloat(string strKey, float fDefault) {
        return m_Store.GetFloat(strKey, fDefault);
    }

    public bool GetBool(string strKey, bool bDefault) {
        return m_Store.GetBool(strKey, bDefault);
    }

    public System.DateTime GetDate(string strKey, System.DateTime dtDefault) {
        return m_Store.GetDate(strKey, dtDefault);
    }

    public System.DateTime GetDateTime(string strKey, System.DateTime dtDefault) {
        return m_Store.GetDateTime(strKey, dtDefault);
    }
}
