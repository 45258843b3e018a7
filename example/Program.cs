using System;
using UnityEngine;

// The host: starts in the OBB boot scene, runs frames (loading each level the game asks for) and takes typed lines
// as taps (a button object, or a method or button name sent to the current modal or screen; "Escape" is the hardware
// back key; "Reload" loads the front end again, as on the way back from a mission), printing what is on screen after
// each. At the end of input, or when the game quits, the player has left the app: Android pauses it.
class Program
{
	const int c_iFramesPerTap = 45;

	static void Main()
	{
		FrontEndScene.Boot();
		FrontEndScene.RunFrames(c_iFramesPerTap);
		Console.Write(FrontEndScene.Describe());

		string strLine;
		while (!Host.s_bQuit && (strLine = Console.ReadLine()) != null)
		{
			strLine = strLine.Trim();
			if (strLine.Length == 0)
			{
				continue;
			}
			Console.WriteLine("> " + strLine);
			string strRefused = null;
			if (strLine == "Reload")
			{
				FrontEndScene.Reload();
			}
			else
			{
				strRefused = FrontEndScene.Tap(strLine);
			}
			if (strRefused != null)
			{
				Console.WriteLine("(" + strRefused + ")");
			}
			FrontEndScene.RunFrames(c_iFramesPerTap);
			Console.Write(FrontEndScene.Describe());
		}
		Console.WriteLine(Host.s_bQuit ? "(the game quit: the app is paused)" : "(end of input: the player leaves, the app is paused)");
		Host.Pause(true);
	}
}
