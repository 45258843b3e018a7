using UnityEngine;

// Sets its label's text from the string table; Refresh re-reads it after the language changes.
public class PTLocaliseLabel : MonoBehaviour
{
	public string	m_strTextID;

	void Start()
	{
		Refresh();
	}

	public void Refresh()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null && !string.IsNullOrEmpty(m_strTextID))
		{
			label.text = Text.Get(m_strTextID);
		}
	}
}
