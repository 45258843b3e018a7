// Stand-in for Unity's Component and Behaviour (UnityEngine), written for this project: forwards to its GameObject,
// plus the Unity 4 shortcuts the game calls (rigidbody, renderer, collider, animation, particleSystem).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Reaches everything through m_GameObject, including name and tag, as Unity does; the
	/// rigidbody, renderer, collider, animation and particleSystem shortcuts answer through
	/// GetComponent as in Unity 4, while later Unity versions no longer support them.
	/// </summary>
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return m_GameObject.GetComponent<T>(); }
		public Component[] GetComponents(Type type) { return m_GameObject.GetComponents(type); }
		public T[] GetComponents<T>() where T : Component { return m_GameObject.GetComponents<T>(); }
		public Component GetComponentInChildren(Type type) { return m_GameObject.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() where T : Component { return m_GameObject.GetComponentInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type type) { return m_GameObject.GetComponentsInChildren(type); }
		public Component[] GetComponentsInChildren(Type type, bool bIncludeInactive) { return m_GameObject.GetComponentsInChildren(type, bIncludeInactive); }
		public T[] GetComponentsInChildren<T>() where T : Component { return m_GameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool bIncludeInactive) where T : Component { return m_GameObject.GetComponentsInChildren<T>(bIncludeInactive); }

		public void SendMessage(string sMethod) { m_GameObject.SendMessage(sMethod); }
		public void SendMessage(string sMethod, object oValue) { m_GameObject.SendMessage(sMethod, oValue); }
		public void SendMessage(string sMethod, SendMessageOptions eOptions) { m_GameObject.SendMessage(sMethod, eOptions); }
		public void SendMessage(string sMethod, object oValue, SendMessageOptions eOptions) { m_GameObject.SendMessage(sMethod, oValue, eOptions); }
	}

	public class Behaviour : Component
	{
		internal bool m_bEnabled = true;

		public bool enabled
		{
			get { return m_bEnabled; }
			set
			{
				if (value == m_bEnabled) return;
				m_bEnabled = value;
				if (m_GameObject != null && m_GameObject.activeInHierarchy && !m_bDestroyed) Host.EnableChanged(this, value);
			}
		}
	}
}
