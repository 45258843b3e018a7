// Stand-in for the Facebook SDK 6 FBResult, written for this project: the answer FB hands to a FacebookDelegate.
// Runs and tests build one in their FB handlers (see FB.cs); Texture is settable so a handler can answer a picture.
using UnityEngine;

public class FBResult
{
	public string Text { get; private set; }
	public string Error { get; private set; }
	public Texture2D Texture { get; set; }

	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}
}
