// Part of the Object.Instantiate stand-in (UnityEngine), written for this project: clones a GameObject hierarchy
// with its components. Copied as Unity serializes: public or [SerializeField] fields, no delegates (all fields of
// the stand-ins' own types); arrays, lists and [Serializable] classes are copied; references into the cloned
// hierarchy are remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Clone first builds an empty copy of the hierarchy, mapping each original GameObject and each
	/// undestroyed component to its copy by reference, then copies the fields of every mapped pair.
	/// Remap sends references through that map, rebuilds arrays and lists, and deep-copies each
	/// [Serializable] object once, so shared ones stay shared. Other Objects are shallow-copied.
	/// Types from the engine assembly also have their private fields copied.
	/// </summary>
	static class Cloner
	{
		static readonly string[] s_aSkip = { "m_bDestroyed", "m_GameObject", "m_aChildren", "m_Parent", "m_aCoroutines", "m_aInvokes", "m_bStarted", "m_bAwoken", "m_Transform", "m_aComponents" };

		internal static Object Clone(Object original, (Vector3, Quaternion)? at)
		{
			if (original is Component oc) return (Object)Clone(oc.gameObject, at)[oc];
			if (original is GameObject og) return (Object)Clone(og, at)[og];
			Object o = original.ShallowCopy();
			o.name = original.name + "(Clone)";
			return o;
		}

		static Dictionary<object, object> Clone(GameObject gRoot, (Vector3, Quaternion)? at)
		{
			Dictionary<object, object> aMap = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject gClone = Build(gRoot, aMap);
			foreach (KeyValuePair<object, object> kv in new List<KeyValuePair<object, object>>(aMap)) CopyFields(kv.Key, kv.Value, aMap);
			gClone.name = gRoot.name + "(Clone)";
			(gClone.transform.localPosition, gClone.transform.localRotation) = at ?? (gRoot.transform.position, gRoot.transform.rotation);
			gClone.transform.localScale = gRoot.transform.lossyScale;
			if (gClone.activeInHierarchy) Host.ActivationChanged(gClone, true);
			return aMap;
		}

		static GameObject Build(GameObject g, Dictionary<object, object> aMap)
		{
			GameObject h = new GameObject(g.name, false);
			aMap[g] = h;
			foreach (Component c in g.m_aComponents)
			{
				if (c.m_bDestroyed) continue;
				Component d = (Component)Activator.CreateInstance(c.GetType(), true);
				d.m_GameObject = h;
				h.m_aComponents.Add(d);
				if (d is Transform t) h.m_Transform = t;
				aMap[c] = d;
			}
			foreach (Transform t in g.transform.m_aChildren)
			{
				GameObject k = Build(t.gameObject, aMap);
				k.transform.m_Parent = h.transform;
				h.transform.m_aChildren.Add(k.transform);
			}
			return h;
		}

		static void CopyFields(object oFrom, object oTo, Dictionary<object, object> aMap)
		{
			for (Type t = oFrom.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				bool bEngine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (Array.IndexOf(s_aSkip, f.Name) >= 0 || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType) || f.GetCustomAttribute<NonSerializedAttribute>() != null) continue;
					if (!bEngine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(oTo, Remap(f.GetValue(oFrom), aMap));
				}
			}
		}

		static object Remap(object o, Dictionary<object, object> aMap)
		{
			if (o == null || o is string || o.GetType().IsValueType) return o;
			if (aMap.TryGetValue(o, out object oMapped)) return oMapped;
			if (o is Object) return o;
			if (o is Array a)
			{
				Array b = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) b.SetValue(Remap(a.GetValue(i), aMap), i);
				return b;
			}
			Type type = o.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(type);
				foreach (object e in (IList)o) l.Add(Remap(e, aMap));
				return l;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && !(o is Delegate) && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				object oCopy = Activator.CreateInstance(type, true);
				aMap[o] = oCopy;
				CopyFields(o, oCopy, aMap);
				return oCopy;
			}
			return o;
		}
	}
}
