using UnityEngine;

// Sent by PTS3FileRetriever to the requesting component's callback message when a request ends.
public class S3ResponseRecievedMessageArgs
{
	public string Key;
	public WWW Response;

	public S3ResponseRecievedMessageArgs(string strKey, WWW response)
	{
		Key = strKey;
		Response = response;
	}
}
