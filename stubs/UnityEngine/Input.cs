// Stand-in for Unity's Input (UnityEngine), written for this project: keys and mouse come from Host.PressKey and
// Host.SetMouse; a pressed key is down for the next frame only.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static readonly List<KeyCode> s_aPending = new List<KeyCode>();
		static readonly List<KeyCode> s_aDown = new List<KeyCode>();
		internal static bool s_bPendingMouse;
		static bool s_bMouse, s_bMouseDown;

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetKeyDown(KeyCode eKey) { return s_aDown.Contains(eKey); }
		public static bool GetMouseButton(int i) { return i == 0 && s_bMouse; }
		public static bool GetMouseButtonDown(int i) { return i == 0 && s_bMouseDown; }

		internal static void BeginFrame()
		{
			s_aDown.Clear();
			s_aDown.AddRange(s_aPending);
			s_aPending.Clear();
			s_bMouseDown = s_bPendingMouse && !s_bMouse;
			s_bMouse = s_bPendingMouse;
		}

		internal static void Reset()
		{
			s_aPending.Clear();
			s_aDown.Clear();
			s_bPendingMouse = s_bMouse = s_bMouseDown = false;
			mousePosition = Vector3.zero;
		}
	}
}
