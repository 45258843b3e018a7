// This project's small stand-in for NGUI's UIGrid (NGUI is outside code no registry serves): lays its active
// children out by cell size, in rows (Horizontal) or columns (Vertical) of maxPerLine (0: one line).
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200.0f;
	public float cellHeight = 200.0f;
	public bool hideInactive = true;

	public void Reposition(bool bImmediate)
	{
		int x = 0;
		int y = 0;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (hideInactive && !t.gameObject.activeSelf)
			{
				continue;
			}
			float fDepth = t.localPosition.z;
			t.localPosition = (arrangement == Arrangement.Horizontal)
				? new Vector3(cellWidth * x, -cellHeight * y, fDepth)
				: new Vector3(cellWidth * y, -cellHeight * x, fDepth);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}
