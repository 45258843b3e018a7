using UnityEngine;

public class ZeroPanelAlpha : MonoBehaviour
{

	// Use this for initialization
	void Awake ()
	{
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			panel.alpha = 0.0f;
		}
	}
}
