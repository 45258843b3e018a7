// Stand-in for Unity's Transform (UnityEngine), written for this project: parent/children and local/world
// position, rotation and scale (world values composed through the parents).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Covers only part of Unity's Transform: localPosition, localRotation and localScale are plain
	/// fields rather than properties, and members such as up, localEulerAngles, Translate and
	/// LookAt are not defined.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> m_aChildren = new List<Transform>();
		internal Transform m_Parent;

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool bWorldPositionStays)
		{
			if (ReferenceEquals(p, m_Parent)) return;
			bool bWas = gameObject.activeInHierarchy;
			Vector3 vPos = position; Quaternion qRot = rotation; Vector3 vScale = lossyScale;
			if (m_Parent != null) m_Parent.m_aChildren.Remove(this);
			m_Parent = p;
			if (p != null) p.m_aChildren.Add(this);
			if (bWorldPositionStays)
			{
				position = vPos; rotation = qRot;
				Vector3 vP = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(vScale.x, vP.x), Div(vScale.y, vP.y), Div(vScale.z, vP.z));
			}
			bool bNow = gameObject.activeInHierarchy;
			if (bWas != bNow) Host.ActivationChanged(gameObject, bNow);
		}
		static float Div(float a, float b) { return b == 0f ? a : a / b; }

		public int childCount { get { return m_aChildren.Count; } }
		public Transform GetChild(int i) { return m_aChildren[i]; }
		public IEnumerator GetEnumerator() { return m_aChildren.ToArray().GetEnumerator(); }

		public Transform Find(string sPath)
		{
			Transform t = this;
			foreach (string sPart in sPath.Split('/'))
			{
				t = t.m_aChildren.Find(c => c.name == sPart);
				if (t == null) return null;
			}
			return t;
		}

		public Vector3 position
		{
			get { return m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition); }
			set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
			set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}
		public Vector3 lossyScale
		{
			// Multiplies scales component by component, so under a rotated parent with uneven
			// scale this can differ from Unity's lossyScale, which takes the rotation into
			// account.
			get { return m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale); }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint(Vector3 v)
		{
			Vector3 w = localRotation * Vector3.Scale(localScale, v) + localPosition;
			return m_Parent == null ? w : m_Parent.TransformPoint(w);
		}
		public Vector3 InverseTransformPoint(Vector3 v)
		{
			if (m_Parent != null) v = m_Parent.InverseTransformPoint(v);
			v = Quaternion.Inverse(localRotation) * (v - localPosition);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}
		public void Rotate(Vector3 vEuler) { localRotation = localRotation * Quaternion.Euler(vEuler); }
	}
}
