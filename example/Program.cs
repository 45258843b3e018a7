using System;

// The host: builds the front-end scene, runs frames and takes typed lines as taps (a button or method name sent
// to the current modal or screen; "Escape" is the hardware back key; "Reload" loads the front end again, as on the
// way back from a mission), printing what is on screen after each.
class Program
{
	const int c_iFramesPerTap = 45;

	static void Main()
	{
		FrontEndScene.Build();
		FrontEndScene.RunFrames(c_iFramesPerTap);
		Console.Write(FrontEndScene.Describe());

		string strLine;
		while ((strLine = Console.ReadLine()) != null)
		{
			strLine = strLine.Trim();
			if (strLine.Length == 0)
			{
				continue;
			}
			Console.WriteLine("> " + strLine);
			if (strLine == "Reload")
			{
				FrontEndScene.Reload();
			}
			else if (!FrontEndScene.Tap(strLine))
			{
				Console.WriteLine("(no screen takes input now)");
			}
			FrontEndScene.RunFrames(c_iFramesPerTap);
			Console.Write(FrontEndScene.Describe());
		}
	}
}
