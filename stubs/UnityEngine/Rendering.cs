// Stand-in for Unity's rendering types (UnityEngine), written for this project: Camera (a plain perspective or
// orthographic projection over Screen), Renderer (bounds: a unit cube scaled by the transform), Material, Texture
// and Texture2D as holders; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, orthographicSize = 5f;
		public bool orthographic;

		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>()) if (c.enabled && c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		float HalfHeight(float fDepth) { return orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * fDepth; }

		public Vector3 WorldToScreenPoint(Vector3 v)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (v - transform.position);
			float fH = HalfHeight(l.z);
			if (fH == 0f) fH = 1e-6f;
			return new Vector3((0.5f + l.x / (fH * aspect) * 0.5f) * Screen.width, (0.5f + l.y / fH * 0.5f) * Screen.height, l.z);
		}
		/// <summary>
		/// Private here, while Unity's Camera offers ScreenToWorldPoint publicly.
		/// </summary>
		Vector3 ScreenToWorldPoint(Vector3 v)
		{
			float fH = HalfHeight(v.z);
			Vector3 l = new Vector3((v.x / Screen.width - 0.5f) * 2f * fH * aspect, (v.y / Screen.height - 0.5f) * 2f * fH, v.z);
			return transform.position + transform.rotation * l;
		}
		public Ray ScreenPointToRay(Vector3 v)
		{
			Vector3 a = ScreenToWorldPoint(new Vector3(v.x, v.y, nearClipPlane)), b = ScreenToWorldPoint(new Vector3(v.x, v.y, farClipPlane));
			return new Ray(a, b - a);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true, castShadows = true, receiveShadows = true;
		public Material material = new Material((Material)null);
		/// <summary>
		/// Rotation is ignored, while Unity's renderer bounds enclose the mesh as rotated into the
		/// world.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_aProps = new Dictionary<string, object>();
		public Material(Material m)
		{
			if (m == null) return;
			m_aProps = new Dictionary<string, object>(m.m_aProps);
			name = m.name;
		}
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { m_aProps["_MainTex"] = value; } }
		public Color color
		{
			get { return m_aProps.TryGetValue("_Color", out object o) && o is Color c ? c : Color.white; }
			set { m_aProps["_Color"] = value; }
		}
		public Texture GetTexture(string sProp) { return m_aProps.TryGetValue(sProp, out object o) ? o as Texture : null; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int iWidth, int iHeight) { width = iWidth; height = iHeight; }
	}
}
