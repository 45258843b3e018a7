// Stand-in for Unity's Object (UnityEngine), written for this project: name, null/destroyed test, Instantiate
// (clones a GameObject hierarchy with its components, remapping references inside it), Destroy, DontDestroyOnLoad,
// FindObjectsOfType.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_bDestroyed;
		string m_sName = "";

		public virtual string name { get { return m_sName; } set { m_sName = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.m_bDestroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool bA = a, bB = b;
			if (!bA || !bB) return bA == bB;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && !this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Gives the bare name, while Unity's Object.ToString adds the type in parentheses after
		/// it.
		/// </summary>
		public override string ToString() { return name; }
		internal Object ShallowCopy() { Object o = (Object)MemberwiseClone(); o.m_bDestroyed = false; return o; }

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null); }
		public static Object Instantiate(Object original, Vector3 vPos, Quaternion qRot)
		{
			return Cloner.Clone(original, (vPos, qRot));
		}

		public static void Destroy(Object o) { Destroy(o, 0f); }
		public static void Destroy(Object o, float fDelay)
		{
			if (!o) return;
			Host.s_aDestroyQueue.Add((o, Time.time + fDelay));
		}
		public static void DestroyImmediate(Object o) { Host.DestroyNow(o); }
		// Marks the object's root to stay when the host loads another level (Host.UnloadScene).
		public static void DontDestroyOnLoad(Object o)
		{
			// Unity applies DontDestroyOnLoad only to root objects (or their components) and warns
			// otherwise; here a child or its component marks its root instead.
			Transform t = (o as GameObject)?.transform ?? (o as Component)?.transform;
			while (t.parent != null) t = t.parent;
			t.gameObject.m_bDontDestroyOnLoad = true;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> a = new List<Object>();
			if (type == typeof(GameObject)) a.AddRange(GameObject.s_aAll.Where(g => g.activeInHierarchy));
			foreach (GameObject g in GameObject.s_aAll.ToArray())
				if (g && g.activeInHierarchy)
					foreach (Component c in g.m_aComponents)
						if (type.IsInstanceOfType(c) && c) a.Add(c);
			Object[] aTyped = (Object[])Array.CreateInstance(type, a.Count);
			a.CopyTo(aTyped);
			return aTyped;
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
	}
}
