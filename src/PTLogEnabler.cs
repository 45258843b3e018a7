// Switches PTLog output on for one module (PTServerSettings keeps one for its prefix).
public class PTLogEnabler
{
	private string m_strModule;

	public PTLogEnabler(string strModule, bool bEnable = true)
	{
		m_strModule = strModule;
		PTLog.Enable(m_strModule, bEnable);
	}
}
