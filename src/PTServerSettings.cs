using UnityEngine;
using System.IO;
using System;
using System.Reflection;

internal class PTServerSettings : MonoBehaviour 
{
  	//private members
  	
	public 	const string CurrentPlatform = "android";
	
	private string	    m_S3ServerSettingsFilePath      = "minstate.json";
    private string	    m_S3ServerSettingsFilePath_Dev  = "minstate_dev.json";
	
    private	string	    m_localFilename			        = "ServerSettings.txt";
    private	string	    m_localFilename_Dev			    = "ServerSettings_dev.txt";

    private Settings	m_CurrentSettings = null;

	private	bool		m_bDownloading	 = false;
	private bool        m_bFirstDownload = true;
	private	bool		m_bRefreshSettings = true;

	private PTS3FileRetriever  m_FileRetriever  = null;
	
	// designer tweakable members
    private TimeSpan	m_SettingsRefreshTimeSpan		= new TimeSpan(0, 5, 0);
	
	// private members
	private DateTime	m_dtTimeOfLastDownload = new DateTime(1970, 1, 1);
	
	// debugging
	private string		m_strSourceInfo = "None";

    //=========================================================================
    // Debugging:
    //=========================================================================

    static private string s_LogPrefix = "PTServerSettings";
    static private PTLogEnabler s_LogEnabler = new PTLogEnabler(s_LogPrefix);

    static public void Log(string strString = "")
    {
        PTStackFrame frame = new PTStackFrame();
        MethodBase method = frame.GetMethod();
        PTLog.Log(strString, s_LogPrefix, method.DeclaringType + "." + method.Name);
    }

    //=========================================================================

	static	private PTServerSettings  s_Instance = null;
    static AndroidJavaClass m_deviceStatusInterfaceClass = new AndroidJavaClass("com.bravadex.deviceutility.DeviceUtility");

	static public bool Initialised()
	{
		if (s_Instance != null)
		{
			return true;
		}
		return false;
	}

    string GetLocalFilename()
    {
        bool bUseDev = GameSparksSettings.PreviewBuild;
        return bUseDev ? m_localFilename_Dev : m_localFilename;
    }

    string GetS3FileName()
    {
        bool bUseDev = GameSparksSettings.PreviewBuild;
        return bUseDev ? m_S3ServerSettingsFilePath_Dev : m_S3ServerSettingsFilePath;
    }

	// PUBLIC MEMBERS

	public void DownloadIfDue()
	{
		if (m_bRefreshSettings && Application.internetReachability != NetworkReachability.NotReachable)
		{
            bool bNoCache = (m_CurrentSettings == null) && !m_bDownloading;
            bool bCacheIsStale = PTServerTime.GetDeviceDateTimeUTC() > (m_dtTimeOfLastDownload + m_SettingsRefreshTimeSpan);
            if( bNoCache || bCacheIsStale)
			{
				DownloadSettings();
			}
		}
	}

	static public PTServerSettings GetInstance()
	{
		if (s_Instance == null)
		{
			GameObject serverSettings = new GameObject("[PTServerSettings]");
			serverSettings.AddComponent<PTServerSettings>();
			serverSettings.AddComponent<PTS3FileRetriever>();
			DontDestroyOnLoad(serverSettings);
			s_Instance = serverSettings.GetComponent<PTServerSettings>();
		}
		return s_Instance;
	}

	public string GetDebugString()
	{
		return m_strSourceInfo + "\n(Next check: " + (m_dtTimeOfLastDownload + m_SettingsRefreshTimeSpan).ToString() + ")";
	}

	public bool DownloadSettings()
	{
		if (Initialised() && !m_bDownloading)
		{
			m_bDownloading = true;
			if (m_FileRetriever == null)
			{
				m_FileRetriever = GetComponent<PTS3FileRetriever>();
			}

			if (m_FileRetriever != null)
			{
                m_FileRetriever.S3Request_GET(GetS3FileName(), PTS3FileRetriever.S3AuthType.SigV2, "WWWResponseRecieved");
			}
			return true;
		}
		return false;
	}

	private void WWWResponseRecieved(S3ResponseRecievedMessageArgs Args)
	{
		if (Args != null)
		{
			UpdateSettings(Args.Response);
		}
	}

	public void UpdateSettings(WWW request)
	{
		bool forceErrorCase = false;
		
		// Check for errors
		if( request == null || !string.IsNullOrEmpty(request.error) || forceErrorCase )
			{
				if (request == null)
				{
                    Log( "settings download failed, no network connectivity");
				}
				else
				{
                    Log( "settings download failed, error: " + request.error);
					if (!forceErrorCase)
					{
						Log( request.error);
					}
				}

                Log( "Loading cached settings: " + GetLocalFilename());

				if (m_CurrentSettings == null) 
				{
					Settings cachedSettings = new Settings();

                    if (cachedSettings.Load(GetLocalFilename()))
					{
						m_strSourceInfo = "Cached File";
						m_CurrentSettings = cachedSettings;
					}
				}
				m_dtTimeOfLastDownload = PTServerTime.GetDeviceDateTimeUTC();
			}
			else
			{
                Log( "settings downloaded");
				
				m_strSourceInfo = "Downloaded at " + PTServerTime.GetDeviceDateTimeUTC().ToString();
				m_CurrentSettings = new Settings(request.text);
                m_CurrentSettings.Save(GetLocalFilename());
				
				// After downloading new settings, copy over the Refresh Time Span:
				UpdateRefreshRate();
				
				m_dtTimeOfLastDownload = PTServerTime.GetDeviceDateTimeUTC();
			}

        PTBackEnd.UpdateBackEndSupported(m_bFirstDownload);
        m_bFirstDownload = false;
        PTAdvertising.OnServerSettingsDownloaded();

        m_bDownloading = false;
	}

    public string GetRegion()
    {
        
        string strRegion = "GB";
        strRegion = m_deviceStatusInterfaceClass.CallStatic<string>("_locale");
        return strRegion;
    }

    private void UpdateRefreshRate()
	{
		if (HasSettings())
		{
            m_SettingsRefreshTimeSpan = GetTimeSpan("Settings.RefreshTimeSpan", new TimeSpan(0,5,0));
		}
	}
	
	public Settings GetCurrentSettings()
	{
		return m_CurrentSettings;
	}
	
	public bool HasSettings()
	{
		if (m_CurrentSettings != null)
		{
			return true;
		}
		return false;
	}

    // Specific to our app:
    public PTVersionNumber GetVersionNumber(string key, PTVersionNumber defaultValue)
    {
        if (m_CurrentSettings != null)
        {
            return m_CurrentSettings.GetVersionNumber(key, defaultValue, CurrentPlatform, GetRegion());
        }
        return defaultValue;
    }

    // Specific to our app:
    public bool IsUpdateAvailable()
    {
        bool bRecommended = false;
        bool bMandatory = false;

        PTVersionNumber currentVersion = PTVersionNumber.GetCurrentVersionNumber();
        PTVersionNumber latestVersion  = this.GetVersionNumber("LatestVersion", currentVersion);
        
        if (!currentVersion.NotSet())
        {
            if (latestVersion > currentVersion)
            {
                bRecommended = true;
            }
            else if (latestVersion == currentVersion)
            {
            }
            else if (latestVersion < currentVersion)
            {
            }
        }

        // Only consider a build that has been explicitly set to UPSELL.
#if UPSELL
        PTVersionNumber paidVersion  = this.GetVersionNumber("Version.MinimumPaidVersion", new PTVersionNumber());
        if (!currentVersion.NotSet() && !paidVersion.NotSet())
        {
            if (paidVersion > currentVersion)
            {
                bMandatory = true;
            }
        }
#endif

        if (bMandatory)
        {
            bRecommended = true;
        }
        
        return bRecommended;
    }

	public bool GetBool(string key, bool defaultValue)
	{
		if (m_CurrentSettings != null)
		{
			return m_CurrentSettings.GetBool(key, defaultValue, CurrentPlatform, GetRegion());
		}
		return defaultValue;
	}
	
	public int GetInt(string key, int defaultValue)
	{
		if (m_CurrentSettings != null)
		{
			return m_CurrentSettings.GetInt(key, defaultValue, CurrentPlatform, GetRegion());
		}
		return defaultValue;
	}
	
	public string GetString(string key, string defaultValue)
	{
		if (m_CurrentSettings != null)
		{
			return m_CurrentSettings.GetString(key, defaultValue, CurrentPlatform, GetRegion());
		}
		return defaultValue;
	}

    public DateTime GetDateTime(string key, DateTime defaultValue)
    {
        if(m_CurrentSettings != null)
        {
            return m_CurrentSettings.GetDateTime(key, defaultValue, CurrentPlatform, GetRegion());
        }
        return defaultValue;
    }

    public float GetFloat(string key, float defaultValue)
    {
        if(m_CurrentSettings != null)
        {
            return m_CurrentSettings.GetFloat(key, defaultValue, CurrentPlatform, GetRegion());
        }
        return defaultValue;
    }

    public TimeSpan GetTimeSpan(string key, TimeSpan defaultValue)
    {
        if(m_CurrentSettings != null)
        {
            return m_CurrentSettings.GetTimeSpan(key, defaultValue, CurrentPlatform, GetRegion());
        }
        return defaultValue;
    }
}
