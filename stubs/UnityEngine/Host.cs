// The host side of the engine stand-in (no Unity counterpart), written for this project. A test or the console
// program drives the game with it: Frame(fDeltaTime) runs one frame (Start, Update, Invoke, coroutines, LateUpdate,
// then due Destroys); Reset() clears every object and engine static; PressKey/SetMouse feed Input; SetDataPath sets
// Application.persistentDataPath; Pause(bool) sends OnApplicationPause; s_aLevels lists the levels in the build
// (null: all); s_bQuietLog mutes Debug.Log; s_sLevelToLoad is the level Application.LoadLevel asked for, which the
// host carries out after the frame: UnloadScene() destroys every object but the DontDestroyOnLoad ones, then the host
// builds the level. Records: s_sLoadedLevel, s_bQuit, s_aExceptions
// (exceptions thrown by game callbacks: Unity logs these and carries on, so does this).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	/// <summary>
	/// Frame calls no FixedUpdate or OnGUI, unlike Unity's player loop, so fixedDeltaTime plays no
	/// part in a frame here.
	/// </summary>
	public static class Host
	{
		public static string s_sLoadedLevel = "";
		public static string s_sLevelToLoad;
		public static bool s_bQuit;
		public static readonly List<Exception> s_aExceptions = new List<Exception>();
		public static bool s_bQuietLog;
		public static List<string> s_aLevels;

		internal static readonly List<(Object, float)> s_aDestroyQueue = new List<(Object, float)>();
		static readonly Dictionary<(Type, string), MethodInfo> s_aMethods = new Dictionary<(Type, string), MethodInfo>();

		public static void Frame(float fDeltaTime)
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = fDeltaTime;
			// Unity caps deltaTime at Time.maximumDeltaTime; here a long step, say fDeltaTime 1 at
			// timeScale 1, gives deltaTime 1 rather than about 0.333.
			Time.deltaTime = fDeltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			Time.realtimeSinceStartup += fDeltaTime;
			Input.BeginFrame();

			List<MonoBehaviour> aLive = Live();
			foreach (MonoBehaviour m in aLive) if (!m.m_bStarted && Runs(m)) { m.m_bStarted = true; Call(m, "Start", null); }
			foreach (MonoBehaviour m in aLive) if (m.m_bStarted && Runs(m)) Call(m, "Update", null);
			foreach (MonoBehaviour m in Live())
			{
				foreach (MonoBehaviour.Invocation i in m.m_aInvokes.ToArray())
				{
					if (i.m_fTime > Time.time || !m.m_aInvokes.Remove(i) || m.m_bDestroyed) continue;
					Call(m, i.m_sMethod, null);
				}
				foreach (Coroutine c in m.m_aCoroutines.ToArray())
				{
					if (m.m_bDestroyed || !m.m_GameObject.activeInHierarchy) break;
					try { if (!c.Step()) m.m_aCoroutines.Remove(c); }
					catch (Exception e) { c.m_bDone = true; m.m_aCoroutines.Remove(c); Caught(e); }
				}
			}
			foreach (MonoBehaviour m in Live()) if (m.m_bStarted && Runs(m)) Call(m, "LateUpdate", null);

			foreach ((Object o, float f) in s_aDestroyQueue.ToArray())
			{
				if (f > Time.time) continue;
				s_aDestroyQueue.Remove((o, f));
				DestroyNow(o);
			}
		}

		public static void Reset()
		{
			foreach (GameObject g in GameObject.s_aAll.ToArray())
			{
				g.m_bDestroyed = true;
				foreach (Component c in g.m_aComponents) c.m_bDestroyed = true;
			}
			GameObject.s_aAll.Clear();
			s_aDestroyQueue.Clear();
			s_aExceptions.Clear();
			s_sLoadedLevel = "";
			s_sLevelToLoad = null;
			s_bQuit = false;
			s_aLevels = null;
			Time.Reset();
			Input.Reset();
			Screen.width = 1280;
			Screen.height = 720;
			SystemInfo.s_iSystemMemoryMB = 0;
			Application.Reset();
			AndroidJavaClass.s_Handler = null;
			PlayerPrefs.Reload();
		}

		public static void PressKey(KeyCode eKey) { Input.s_aPending.Add(eKey); }
		public static void SetMouse(Vector3 vPos, bool bDown) { Input.mousePosition = vPos; Input.s_bPendingMouse = bDown; }
		public static void SetDataPath(string sPath) { Application.s_sDataPath = sPath; PlayerPrefs.Reload(); }
		public static void Pause(bool bPause)
		{
			foreach (MonoBehaviour m in Live()) Call(m, "OnApplicationPause", bPause);
		}

		public static void UnloadScene()
		{
			foreach (GameObject g in GameObject.s_aAll.ToArray())
				if (g.transform.parent == null && !g.m_bDontDestroyOnLoad) DestroyNow(g);
		}

		static List<MonoBehaviour> Live()
		{
			List<MonoBehaviour> a = new List<MonoBehaviour>();
			foreach (GameObject g in GameObject.s_aAll.ToArray())
				if (g.activeInHierarchy)
					foreach (Component c in g.m_aComponents)
						if (c is MonoBehaviour m) a.Add(m);
			return a;
		}
		static bool Runs(MonoBehaviour m) { return !m.m_bDestroyed && m.m_bEnabled && m.m_GameObject.activeInHierarchy; }

		internal static void Added(Component c)
		{
			if (c is Behaviour b && c.m_GameObject.activeInHierarchy) Wake(b);
		}

		static void Wake(Behaviour b)
		{
			if (b is MonoBehaviour m && !m.m_bAwoken)
			{
				m.m_bAwoken = true;
				Call(m, "Awake", null);
			}
			if (b.m_bEnabled && !b.m_bDestroyed && b.m_GameObject.activeInHierarchy) Call(b, "OnEnable", null);
		}

		// Awake/OnEnable (or OnDisable) for every behaviour under g whose activity in the hierarchy has changed.
		internal static void ActivationChanged(GameObject g, bool bNow)
		{
			foreach (GameObject h in Tree(g))
			{
				foreach (Component c in h.m_aComponents.ToArray())
				{
					if (!(c is Behaviour b) || b.m_bDestroyed) continue;
					if (bNow) Wake(b);
					else if (b is MonoBehaviour m && m.m_bAwoken)
					{
						m.StopAllCoroutines();
						if (b.m_bEnabled) Call(b, "OnDisable", null);
					}
				}
			}
		}

		static IEnumerable<GameObject> Tree(GameObject g)
		{
			yield return g;
			foreach (Transform t in g.transform.m_aChildren.ToArray())
				if (t.gameObject.m_bActiveSelf)
					foreach (GameObject h in Tree(t.gameObject)) yield return h;
		}

		internal static void EnableChanged(Behaviour b, bool bNow)
		{
			if (bNow) Wake(b);
			else if (!(b is MonoBehaviour m) || m.m_bAwoken) Call(b, "OnDisable", null);
		}

		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			if (o is GameObject g)
			{
				foreach (Transform t in g.transform.m_aChildren.ToArray()) DestroyNow(t.gameObject);
				bool bActive = g.activeInHierarchy;
				foreach (Component c in g.m_aComponents.ToArray())
				{
					if (c is MonoBehaviour m && m.m_bAwoken)
					{
						if (bActive && m.m_bEnabled) Call(m, "OnDisable", null);
						Call(m, "OnDestroy", null);
					}
					c.m_bDestroyed = true;
				}
				Transform tr = g.transform;
				if (tr.parent != null) tr.parent.m_aChildren.Remove(tr);
				g.m_bDestroyed = true;
				GameObject.s_aAll.Remove(g);
			}
			else if (o is Component c)
			{
				if (c is Transform) { DestroyNow(c.m_GameObject); return; }
				if (c is MonoBehaviour m && m.m_bAwoken)
				{
					if (m.m_bEnabled && m.m_GameObject.activeInHierarchy) Call(m, "OnDisable", null);
					Call(m, "OnDestroy", null);
				}
				c.m_bDestroyed = true;
				c.m_GameObject.m_aComponents.Remove(c);
			}
			else o.m_bDestroyed = true;
		}

		static MethodInfo Find(Type type, string sMethod)
		{
			if (s_aMethods.TryGetValue((type, sMethod), out MethodInfo mi)) return mi;
			for (Type t = type; t != null && mi == null; t = t.BaseType)
				mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == sMethod && m.GetParameters().Length <= 1).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
			return s_aMethods[(type, sMethod)] = mi;
		}

		// Calls a message method by name (with oArg when it takes one). IEnumerator results are started as coroutines.
		internal static bool Call(Component c, string sMethod, object oArg)
		{
			MethodInfo mi = Find(c.GetType(), sMethod);
			if (mi == null) return false;
			object o;
			try { o = mi.Invoke(c, mi.GetParameters().Length == 0 ? null : new[] { oArg }); }
			catch (TargetInvocationException e) { Caught(e.InnerException); return true; }
			if (o is IEnumerator e2 && c is MonoBehaviour m) m.StartCoroutine(e2);
			return true;
		}

		internal static object Invoke(Component c, string sMethod)
		{
			MethodInfo mi = Find(c.GetType(), sMethod);
			try { return mi?.Invoke(c, mi.GetParameters().Length == 0 ? null : new object[] { null }); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); return null; }
		}

		static void Caught(Exception e)
		{
			s_aExceptions.Add(e);
			Debug.LogException(e);
		}
	}
}
