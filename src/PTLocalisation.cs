/*
 * Holds the game's language table and the index of the current language, which later selects a
 * strings file name and a short language code. The parallel arrays share one index: the first five
 * entries follow the device languages, and the extra last entry is a developer-only debug
 * language. Getters set the state up lazily: on first use they pick a language from the saved
 * setting or from the device language.
 */
using System.Collections.Generic;
using UnityEngine;

public class PTLocalisation
{
	public static SystemLanguage[] supportedLanguages = { SystemLanguage.English, SystemLanguage.French, SystemLanguage.Italian, SystemLanguage.German, SystemLanguage.Spanish };
	/// <summary>
	/// Has one more entry than supportedLanguages; the final "Debug" slot is the extra language
	/// counted in totalNumLanguages.
	/// </summary>
	public static string[] languageCodes = { "EN", "FR", "IT", "DE", "ES", "Debug" };
	public static string[] stringFileNames = { "strings_en", "strings_fr", "strings_it", "strings_de", "strings_es", "strings_en" };
	

	static Dictionary<int, string> s_LanguageFileNames = new Dictionary<int, string>();
	static Dictionary<int, string> s_LanguageDisplayNames = new Dictionary<int, string>();

	static int currentLanguage = 0;
	/// <summary>
	/// With five supported languages this is 6, so valid indices run 0..5 and index 5 is the debug
	/// language.
	/// </summary>
	static int totalNumLanguages = supportedLanguages.Length + 1; //include a debug language for developer use only
	static bool			isInitialised			= false;

	static void InitKeys()
	{
		s_LanguageFileNames.Clear();
		s_LanguageDisplayNames.Clear();
	
		// Relies on languageCodes and stringFileNames having at least totalNumLanguages entries; a
		// shorter array would throw here.
		for( int i = 0 ; i < totalNumLanguages  ; i++ )
		{
			s_LanguageFileNames.Add( i, stringFileNames[i]
									  );
			s_LanguageDisplayNames.Add( i, languageCodes[i] );
		}
	}

	static void		SetLanguageBySystemLanguage()
	{
		SystemLanguage deviceLang = Application.systemLanguage;
		
		Debug.Log( "PTLocalisation.SetLanguageByLocale : System language is: " + deviceLang.ToString() );
		
		// Only the five device languages are searched, so the debug slot is never picked
		// automatically.
		for( int i = 0  ; i < supportedLanguages.Length   ; i++ )
		{
			if ( supportedLanguages[i] == deviceLang )
			{
				Debug.Log( "PTLocalisation.SetLanguageByLocale : Found key for device locale, setting language " + deviceLang.ToString() + " (" + i.ToString() + ")");
				currentLanguage = i;
				return;
			}
		}
		
		Debug.Log( "PTLocalisation.SetLanguageByLocale : Device locale not found, setting language to default " );
		currentLanguage = 0;
	}
	
	// InitLanguages
	static void InitLanguages()
	{
		if ( !isInitialised )
		{
			InitKeys();

			// A loadable "DevMenu" scene switches to the saved "Lang" preference, which defaults
			// to 0 (English) when nothing was saved.
			if ( Application.CanStreamedLevelBeLoaded("DevMenu") )
			{
				Debug.Log( "PTLocalisation.InitLanguages : Loading Language From Save" );		

				int uiLang = PlayerPrefs.GetInt("Lang", 0);
				currentLanguage = uiLang;
			}
			else
			{
				SetLanguageBySystemLanguage();				
			}
						
			isInitialised = true;
		}
	}
	
	public static void Initialise()
	{
        InitLanguages();
	}
	
	public static bool IsDebug()
	{
		// True only for the last index, 5 with the current tables.
		return currentLanguage == totalNumLanguages - 1;	
	}
	
	public static void SetLanguage( int lang )
	{
		currentLanguage = lang;
	}
	
	public static void OffsetLanguage( int offset )
	{
		if ( !isInitialised )
		{
			Initialise();
		}
		
		int lang = currentLanguage+offset;
		
		// Wraps by resetting rather than by modulo: from 5, an offset of +1 or +2 gives 0, and
		// from 0, -1 gives 5.
		if ( lang >= totalNumLanguages )
		{
			lang = 0;
		}
		else if ( lang < 0 )
		{
			lang = totalNumLanguages-1;	
		}
		
		currentLanguage = lang;
	}
	
	public static	string		GetLanguageDisplayName()
	{
		if ( !isInitialised )
		{
			Initialise();
		}
		
		string	strOut = string.Empty;
		// When currentLanguage has no entry, TryGetValue writes null over the empty default.
		s_LanguageDisplayNames.TryGetValue( currentLanguage, out strOut	);
		
		return strOut;
	}
	
	public static int GetCurrentLanguage()
	{
		return currentLanguage;
	}
	
	public static string GetFilenameForLanguage()
	{
		if ( !isInitialised )
		{
			Initialise();
		}

		string	strOut = string.Empty;
		s_LanguageFileNames.TryGetValue( currentLanguage, out strOut );
		
		return	strOut;
	}

	public static bool IsSupportedLanguage( SystemLanguage lang ) 
	{
		for(int loop=0;loop<supportedLanguages.Length;loop++)
		{
			if( lang == supportedLanguages[loop])
				return true;
		}
		return false;
	}

	public static string GetLanguageCode(SystemLanguage lang)
	{
		for(int loop=0;loop<supportedLanguages.Length;loop++)
		{
			if( lang == supportedLanguages[loop])
				return languageCodes[loop].ToLower();
		}

		// Unknown languages fall back to the first code, giving "en".
		return languageCodes[0].ToLower();
	}
}
