// Stand-in for the GameSparks Unity SDK (namespace GameSparks), written for this project: GameSparksApi.logEventRequest,
// GameSparksSender.addParameter/sendAsync. The event goes to the handler a run or test registers.
// Controls (set by a run or test):
//   GameSparksApi.s_Handler   answers an event: (eventKey, parameters) -> response (scriptData etc.); no handler -> an error response.
//                             A run sets it with GUNFINGER_GAMESPARKS, a folder: an event is answered by <eventKey>.json there,
//                             an error where there is no such file; <eventKey>.push.json, if there, is a script message the
//                             server pushes once, after answering that event.
//   GameSparksApi.s_aSent     every event sent (key and parameters), in order.
//   GameSparksApi.RaiseScriptMessage(message)  the server pushes a script message ({"extCode": ..., "data": {...}})
//                             to the game's ScriptMessageListener.
using System;
using System.Collections.Generic;
using System.IO;

namespace GameSparks
{
	public delegate IDictionary<string, object> GameSparksEventHandler(string strEventKey, IDictionary<string, object> dictParams);

	public class GameSparksSentEvent
	{
		public string m_strEventKey;
		public Dictionary<string, object> m_dictParams;
	}

	public static class GameSparksApi
	{
		public static GameSparksEventHandler s_Handler = string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GUNFINGER_GAMESPARKS")) ? null : FromFolder;
		static readonly HashSet<string> s_aPushed = new HashSet<string>();
		public static List<GameSparksSentEvent> s_aSent = new List<GameSparksSentEvent>();
		public static Action<IDictionary<string, object>> ScriptMessageListener = null;

		// The run's folder: <eventKey>.json answers an event; <eventKey>.push.json is a script message the server pushes,
		// once, after answering that event.
		static string Answer(string strEventKey, string strKind)
		{
			string strFile = Path.Combine(Environment.GetEnvironmentVariable("GUNFINGER_GAMESPARKS"), strEventKey + strKind);
			return File.Exists(strFile) ? File.ReadAllText(strFile) : null;
		}

		static IDictionary<string, object> FromFolder(string strEventKey, IDictionary<string, object> dictParams)
		{
			return (IDictionary<string, object>)Facebook.MiniJSON.Json.Deserialize(Answer(strEventKey, ".json"));
		}

		internal static void Pushed(string strEventKey)
		{
			string strPush = (s_Handler == FromFolder) ? Answer(strEventKey, ".push.json") : null;
			if (strPush != null && s_aPushed.Add(strEventKey))
			{
				RaiseScriptMessage((IDictionary<string, object>)Facebook.MiniJSON.Json.Deserialize(strPush));
			}
		}

		public static void RaiseScriptMessage(IDictionary<string, object> message)
		{
			if (ScriptMessageListener != null)
			{
				ScriptMessageListener(message);
			}
		}

		public static GameSparksSender logEventRequest(string strEventKey)
		{
			return new GameSparksSender(strEventKey);
		}

		public static bool Available()
		{
			return s_Handler != null;
		}
	}

	public class GameSparksSender
	{
		private GameSparksSentEvent m_Event = new GameSparksSentEvent();

		public GameSparksSender(string strEventKey)
		{
			m_Event.m_strEventKey = strEventKey;
			m_Event.m_dictParams = new Dictionary<string, object>();
		}

		public GameSparksSender addParameter(string strKey, object value)
		{
			m_Event.m_dictParams[strKey] = value;
			return this;
		}

		public void sendAsync(Action<IDictionary<string, object>> callback)
		{
			GameSparksApi.s_aSent.Add(m_Event);
			IDictionary<string, object> response = null;
			if (GameSparksApi.s_Handler != null)
			{
				response = GameSparksApi.s_Handler(m_Event.m_strEventKey, m_Event.m_dictParams);
			}
			if (response == null)
			{
				Dictionary<string, object> error = new Dictionary<string, object>();
				error["error"] = new Dictionary<string, object> { { "error", "UNAVAILABLE" } };
				response = error;
			}
			if (callback != null)
			{
				callback(response);
			}
			GameSparksApi.Pushed(m_Event.m_strEventKey);
		}
	}
}
