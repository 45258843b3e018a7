// This project's small stand-in for NGUIMath (NGUI is outside code no registry serves): the bounds of the widgets
// under a transform (each a centred width x height rectangle), in that transform's space.
using UnityEngine;

public static class NGUIMath
{
	public static Bounds CalculateRelativeWidgetBounds(Transform trans, bool bConsiderInactive)
	{
		UIWidget[] aWidgets = trans.GetComponentsInChildren<UIWidget>(bConsiderInactive);
		if (aWidgets.Length == 0)
		{
			return new Bounds(Vector3.zero, Vector3.zero);
		}
		bool bFirst = true;
		Bounds b = new Bounds();
		foreach (UIWidget w in aWidgets)
		{
			if (!bConsiderInactive && !w.enabled)
			{
				continue;
			}
			for (int i = 0; i < 4; ++i)
			{
				Vector3 vCorner = new Vector3(((i & 1) == 0 ? -0.5f : 0.5f) * w.width, ((i & 2) == 0 ? -0.5f : 0.5f) * w.height, 0.0f);
				Vector3 v = trans.InverseTransformPoint(w.transform.TransformPoint(vCorner));
				if (bFirst)
				{
					b = new Bounds(v, Vector3.zero);
					bFirst = false;
				}
				else
				{
					b.Encapsulate(v);
				}
			}
		}
		return b;
	}
}
