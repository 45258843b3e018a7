// This project's small stand-in for NGUI's UILabel (NGUI is outside code no registry serves): keeps its text and
// measures it as a fixed-width font (half the font size a character, one font size a line).
using UnityEngine;

public class UILabel : UIWidget
{
	const int c_iFontSize = 16;

	public string text = "";

	public Vector2 printedSize
	{
		get
		{
			string[] aLines = (text ?? "").Split('\n');
			int iMax = 0;
			foreach (string sLine in aLines)
			{
				iMax = Mathf.Max(iMax, sLine.Length);
			}
			return new Vector2(iMax * c_iFontSize * 0.5f, aLines.Length * c_iFontSize);
		}
	}
}
