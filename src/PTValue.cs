/// <summary>
/// Holds one value as a string, along with its data type and a modified flag.
/// </summary>
internal class PTValue
{
	public PTDataType m_eType;

	public string m_strValue;

	public bool m_bModified;

	public PTValue(string strValue, PTDataType eType, bool bModified)
	{
		this.m_strValue = strValue;
		this.m_eType = eType;
		this.m_bModified = bModified;
	}
}
