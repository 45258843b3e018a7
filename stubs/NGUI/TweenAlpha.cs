// This project's small stand-in for NGUI's TweenAlpha (NGUI is outside code no registry serves): fades the alpha of
// the widget on its object (else of its panel) from `from` to `to`.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1.0f;
	public float to = 1.0f;

	protected override void OnUpdate(float fFactor, bool bFinished)
	{
		float fAlpha = from * (1.0f - fFactor) + to * fFactor;
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.alpha = fAlpha;
			return;
		}
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			panel.alpha = fAlpha;
		}
	}
}
