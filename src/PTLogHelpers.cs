/*
 * Logging that writes through Unity's Debug.Log, gated by a global switch and by per-module
 * switches held in a lazily created singleton. Log checks the global flag, then the module's
 * entry, fills in the caller's name from the stack when none is given, and adds module and
 * function prefixes according to flags set by Enable. GlobalInitDefault takes effect only on its
 * first call, so calling it after Enable keeps Enable's settings.
 */
using UnityEngine;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using System.Reflection;
using System.Collections.Generic;

public class PTStackFrame
{
	private StackFrame frame;
	public PTStackFrame()
	{
		// Skipping two frames passes over this constructor and the method that creates the object,
		// so when built inside Log the frame is Log's caller.
		frame = new StackFrame(2);
	}

	public MethodBase GetMethod()
	{
		return frame.GetMethod();
	}
}

public class PTLog
{
    static bool s_bLoggingEnabled = true;

    private static PTLog instance;
	private static PTLog Instance
	{
		get
		{
			if ( instance == null )
			{
				instance = new PTLog();
				// The dictionary is created together with the instance, so the static methods can
				// use moduleDict without a null check.
				instance.moduleDict = new Dictionary<string, bool>();
			}
			return instance;
		}
	}

    private static bool s_bGlobalDefaultSet = false;

    public static void GlobalInitDefault()
    {
        if (!s_bGlobalDefaultSet)
        {
            s_bLoggingEnabled = Debug.isDebugBuild;
            s_bGlobalDefaultSet = true;
        }
        else
        {
            // Method has already been called, and changes have been
            // made to the globals. Don't stomp changes...
        }
    }

    public static void Enable(bool bGlobalEnable=true, bool bLogModulePrefix=true, bool bLogFuncNames=true)
    {
        GlobalInitDefault();
        // GlobalInitDefault runs first, so any later call to it cannot overwrite this value with
        // the build default.
        s_bLoggingEnabled = bGlobalEnable;
        Instance.bLogFunctionName = bLogFuncNames;
        Instance.bLogModulePrefix = bLogModulePrefix;
    }
	
	public static void Enable(string strModule, bool bEnable=true)
	{
        if (Instance.moduleDict.ContainsKey(strModule))
        {
            Instance.moduleDict[strModule] = bEnable;
        }
        else
        {
            // NOTE: Instance will instantiate moduleDict if it is null!
            Instance.moduleDict.Add(strModule, bEnable);
        }
	}
	
	public static void Log(string strMessage, string strModule=null, string strFunc=null)
	{
        if (s_bLoggingEnabled)
        {
            bool moduleEnabled = true;
            if (strModule != null)
            {
                //look up the dictionary for the current module's log state
                bool bState = false;
                // A module with no entry keeps moduleEnabled true, so Log("x", "Net") prints
                // unless Enable("Net", false) was called.
                if (Instance.moduleDict.TryGetValue(strModule, out bState))
                {
                    moduleEnabled = bState;
                }
            }

            if (strFunc == null)
            {
                PTStackFrame frame = new PTStackFrame();
                MethodBase method = frame.GetMethod();
                // The caller's name is looked up even when the module turns out to be disabled.
                strFunc = method.DeclaringType + "." + method.Name;
            }

            if (moduleEnabled)
            {
                string strDebug = string.Empty;
                if (Instance.bLogModulePrefix == true)
                {
                    if (strModule != null)
                    {
                        // A null module writes no prefix even with the flag on; with both flags on
                        // the output looks like "Net: Game.Update() x".
                        strDebug = strModule + ": ";
                    }
                }
                if (Instance.bLogFunctionName == true)
                {
                    strDebug += strFunc + "() ";
                }

                Debug.Log(strDebug + strMessage);
            }
        }
	}

    private Dictionary<string, bool> moduleDict;
    private bool bLogModulePrefix = true;
    private bool bLogFunctionName = true;
}
