using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The game keeps its singletons in statics: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the host does (the example's front-end scene, frames, taps) on a fresh save and fresh statics.
static class TestGame
{
	/// <summary>
	/// Save folder of the current test; Restart keeps it.
	/// </summary>
	static string s_strDataPath;

	// A new install: an empty save folder, then the start.
	public static void Start()
	{
		// A new folder per Start, so no test sees another's save.
		s_strDataPath = Path.Combine(Path.GetTempPath(), "gunfinger-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(s_strDataPath);
		Restart();
	}

	// The app killed and started again on the same save.
	public static void Restart()
	{
		Reset();
		FrontEndScene.Build();
		Frames(60);
	}

	// Every engine object, every static of the game and of the service stand-ins back to its first value.
	public static void Reset()
	{
		Host.Reset();
		// Quiet by default; Logged turns output on only while it captures.
		Host.s_bQuietLog = true;
		Host.SetDataPath(s_strDataPath);
		foreach (Type type in typeof(GameData).Assembly.GetTypes().Concat(typeof(FB).Assembly.GetTypes()))
		{
			// Open generic types cannot have their statics set. Compiler-generated types (lambda
			// holders) are skipped, as are types with neither statics nor an initializer.
			if (type.Namespace == "UnityEngine" || type.IsGenericTypeDefinition || type.IsDefined(typeof(CompilerGeneratedAttribute)) || type.TypeInitializer == null && type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Length == 0)
			{
				continue;
			}
			// DeclaredOnly: a base type's statics are reset when that base itself is visited.
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				// Consts have no storage and readonly statics cannot be set this way. The rerun
				// initializer below assigns the readonly ones again.
				if (!field.IsLiteral && !field.IsInitOnly)
				{
					field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
				}
			}
			if (type.TypeInitializer != null)
			{
				// Reflection won't run a type initializer twice; a call from IL does.
				DynamicMethod rerun = new DynamicMethod("Rerun", null, Type.EmptyTypes, type.Module, true);
				ILGenerator il = rerun.GetILGenerator();
				il.Emit(OpCodes.Call, type.TypeInitializer);
				il.Emit(OpCodes.Ret);
				rerun.Invoke(null, null);
			}
		}
	}

	// Back from a mission: the front-end scene loaded again; the app's managers and every static stay.
	public static void Reload()
	{
		FrontEndScene.Reload();
		Frames(60);
	}

	public static void Frames(int iFrames)
	{
		FrontEndScene.RunFrames(iFrames);
	}

	// A tap as the player makes it, then time for the screens to fade.
	public static void Tap(string strButton)
	{
		// A non-null result from Tap fails the test.
		Assert.Null(FrontEndScene.Tap(strButton));
		// 45 frames give the screens time to fade.
		Frames(45);
	}

	public static string Screen()
	{
		UIScreen screen = UIScreenManager.GetInstance().GetCurrentScreen();
		return screen == null ? null : screen.GetName();
	}

	public static string Modal()
	{
		UIScreen screen = UIScreenManager.GetInstance().GetCurrentModalDialog();
		return screen == null ? null : screen.GetName();
	}

	// The screen and modal with their labels' texts, as the host prints them.
	public static string Shown()
	{
		return FrontEndScene.Describe();
	}

	// The story snippets the challenges played so far have unlocked, as seen on the map.
	public static void DismissSnippets()
	{
		// Dismissing each snippet brings up the next until none is left.
		for (GameDataDialogSnippet seen; (seen = GameData.GetInstance().GetNextDialogSnippet()) != null; )
		{
			seen.DismissedCallback();
		}
	}

	// What the game writes to the console (analytics events among it) while it does a thing, line by line.
	public static string[] Logged(Action act)
	{
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		// The finally restores the console even if act throws.
		Console.SetOut(log);
		Host.s_bQuietLog = false;
		try
		{
			act();
		}
		finally
		{
			Console.SetOut(console);
			Host.s_bQuietLog = true;
		}
		// Dropping "\r" makes both line-end styles split alike; the last entry may be empty.
		return log.ToString().Replace("\r", "").Split('\n');
	}

	public static GameDataPlayer Player()
	{
		return GameData.GetInstance().GetPlayerData();
	}
}
