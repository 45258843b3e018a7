using System;
using System.Collections;
using UnityEngine;

// Fetches a file from the game's S3 bucket and sends the answer to a message on this GameObject.
// The endpoint is a setting: s_strEndpoint, else the environment variable GUNFINGER_S3_ENDPOINT
// (a file:// folder or an http://localhost URL on this machine). No endpoint -> the answer is null (no connectivity).
public class PTS3FileRetriever : MonoBehaviour
{
	public enum S3AuthType
	{
		SigV2
	}

	public static string s_strEndpoint = null;

	public static string GetEndpoint()
	{
		if (!string.IsNullOrEmpty(s_strEndpoint))
		{
			return s_strEndpoint;
		}
		return Environment.GetEnvironmentVariable("GUNFINGER_S3_ENDPOINT");
	}

	public void S3Request_GET(string strKey, S3AuthType eAuthType, string strCallbackMessage)
	{
		string strEndpoint = GetEndpoint();
		if (string.IsNullOrEmpty(strEndpoint))
		{
			gameObject.SendMessage(strCallbackMessage, new S3ResponseRecievedMessageArgs(strKey, null));
			return;
		}
		StartCoroutine(WaitForResponse(strKey, new WWW(strEndpoint.TrimEnd('/') + "/" + strKey), strCallbackMessage));
	}

	private IEnumerator WaitForResponse(string strKey, WWW request, string strCallbackMessage)
	{
		while (!request.isDone)
		{
			yield return null;
		}
		gameObject.SendMessage(strCallbackMessage, new S3ResponseRecievedMessageArgs(strKey, request));
	}
}
