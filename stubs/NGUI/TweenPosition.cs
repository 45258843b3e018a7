// This project's small stand-in for NGUI's TweenPosition (NGUI is outside code no registry serves): moves its
// transform's local position from `from` to `to`.
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float fFactor, bool bFinished)
	{
		transform.localPosition = from * (1.0f - fFactor) + to * fFactor;
	}
}
