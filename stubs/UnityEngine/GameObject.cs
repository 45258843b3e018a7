// Stand-in for Unity's GameObject (UnityEngine), written for this project: components, activity, messages (only to
// active objects, as Unity), Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> s_aAll = new List<GameObject>();
		internal readonly List<Component> m_aComponents = new List<Component>();
		internal bool m_bActiveSelf = true;
		internal bool m_bDontDestroyOnLoad;
		internal Transform m_Transform;

		/// <summary>
		/// A plain field with no range check; Unity's layer setter reports an error for a value
		/// outside 0 to 31.
		/// </summary>
		public int layer;
		/// <summary>
		/// Any string is accepted here, unlike Unity, which throws when a tag not defined in its
		/// tag manager is assigned.
		/// </summary>
		public string tag = "Untagged";

		public GameObject(string sName) : this(sName, true) { }
		internal GameObject(string sName, bool bAddTransform)
		{
			name = sName;
			s_aAll.Add(this);
			if (bAddTransform) AddComponent(typeof(Transform));
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_Transform; } }
		public bool activeSelf { get { return m_bActiveSelf; } }
		public bool activeInHierarchy
		{
			get { return m_bActiveSelf && !m_bDestroyed && (m_Transform == null || m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool bValue)
		{
			if (bValue == m_bActiveSelf) return;
			bool bWas = activeInHierarchy;
			m_bActiveSelf = bValue;
			bool bNow = activeInHierarchy;
			if (bWas != bNow) Host.ActivationChanged(this, bNow);
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			if (c is Transform t && m_Transform == null) m_Transform = t;
			m_aComponents.Add(c);
			Host.Added(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) { return m_aComponents.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.m_bDestroyed); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component[] GetComponents(Type type) { return m_aComponents.Where(c => type.IsInstanceOfType(c) && !c.m_bDestroyed).ToArray(); }
		public T[] GetComponents<T>() where T : Component { return GetComponents(typeof(T)).Cast<T>().ToArray(); }
		public Component GetComponentInChildren(Type type) { return GetComponentsInChildren(type, false).FirstOrDefault(); }
		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool bIncludeInactive)
		{
			List<Component> a = new List<Component>();
			Collect(type, bIncludeInactive, a);
			return a.ToArray();
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool bIncludeInactive) where T : Component { return GetComponentsInChildren(typeof(T), bIncludeInactive).Cast<T>().ToArray(); }
		void Collect(Type type, bool bIncludeInactive, List<Component> a)
		{
			if (m_bDestroyed || (!bIncludeInactive && !activeInHierarchy)) return;
			a.AddRange(GetComponents(type));
			foreach (Transform t in m_Transform) t.gameObject.Collect(type, bIncludeInactive, a);
		}

		public void SendMessage(string sMethod) { SendMessage(sMethod, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string sMethod, object oValue) { SendMessage(sMethod, oValue, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string sMethod, SendMessageOptions eOptions) { SendMessage(sMethod, null, eOptions); }
		public void SendMessage(string sMethod, object oValue, SendMessageOptions eOptions)
		{
			bool bFound = false;
			if (activeInHierarchy)
				foreach (Component c in m_aComponents.ToArray())
					if (c is MonoBehaviour && !c.m_bDestroyed) bFound |= Host.Call(c, sMethod, oValue);
			if (!bFound && eOptions == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + sMethod + " has no receiver!");
		}
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public static GameObject Find(string sPath)
		{
			if (!sPath.Contains('/')) return s_aAll.FirstOrDefault(g => g.activeInHierarchy && g.name == sPath);
			string[] aParts = sPath.TrimStart('/').Split('/', 2);
			foreach (GameObject g in s_aAll)
			{
				if (g.transform.parent != null || g.name != aParts[0]) continue;
				Transform t = g.transform.Find(aParts[1]);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
	}
}
