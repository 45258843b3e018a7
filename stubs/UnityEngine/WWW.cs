// Stand-in for Unity's WWW (UnityEngine), written for this project: file:// paths are read at once; http(s) is
// fetched with HttpClient in the background (isDone turns true when the answer is in; coroutines wait for it).
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task m_Task = Task.CompletedTask;
		byte[] m_aBytes = new byte[0];
		string m_sError;

		public WWW(string sUrl)
		{
			if (!sUrl.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) { m_Task = Fetch(sUrl); return; }
			try { m_aBytes = File.ReadAllBytes(new Uri(sUrl).LocalPath); }
			catch (Exception e) { m_sError = e.Message; }
		}

		async Task Fetch(string sUrl)
		{
			try
			{
				HttpResponseMessage r = await s_Client.GetAsync(sUrl);
				m_aBytes = await r.Content.ReadAsByteArrayAsync();
				if (!r.IsSuccessStatusCode) m_sError = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch (Exception e) { m_sError = e.Message; }
		}

		public bool isDone { get { return m_Task.IsCompleted; } }
		public string error { get { return isDone ? m_sError : null; } }
		public string text { get { return isDone ? Encoding.UTF8.GetString(m_aBytes) : string.Empty; } }
	}
}
