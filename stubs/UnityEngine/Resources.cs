// Stand-in for Unity's Resources and TextAsset (UnityEngine), written for this project: Load reads
// AppContext.BaseDirectory/Resources/<path>.<ext>; a TextAsset for .txt/.xml/.json/.bytes, a Texture2D holder for
// .png/.jpg; null for an empty path or when there is no such file (the game handles missing textures and prefabs).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] s_aText = { ".txt", ".xml", ".json", ".bytes" };
		static readonly string[] s_aImage = { ".png", ".jpg" };

		public static Object Load(string sPath) { return Load(sPath, typeof(Object)); }
		public static T Load<T>(string sPath) where T : Object { return Load(sPath, typeof(T)) as T; }
		static Object Load(string sPath, Type type)
		{
			if (string.IsNullOrEmpty(sPath)) return null;
			string sBase = Path.Combine(AppContext.BaseDirectory, "Resources", sPath);
			if (type.IsAssignableFrom(typeof(TextAsset)))
				foreach (string sExt in s_aText)
					if (File.Exists(sBase + sExt))
						return new TextAsset { name = Path.GetFileName(sPath), m_aBytes = File.ReadAllBytes(sBase + sExt) };
			if (type.IsAssignableFrom(typeof(Texture2D)))
				foreach (string sExt in s_aImage)
					if (File.Exists(sBase + sExt))
						return new Texture2D(2, 2) { name = Path.GetFileName(sPath) };
			return null;
		}
		public static T[] FindObjectsOfTypeAll<T>() where T : Object { return Object.FindObjectsOfType<T>(); }
	}

	public class TextAsset : Object
	{
		internal byte[] m_aBytes = new byte[0];
		public string text { get { return System.Text.Encoding.UTF8.GetString(m_aBytes).TrimStart('\uFEFF'); } }
	}
}
