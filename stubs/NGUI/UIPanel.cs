// This project's small stand-in for NGUI's UIPanel (NGUI is outside code no registry serves): alpha and clip range.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public float alpha = 1.0f;
	public Vector4 clipRange = Vector4.zero;
}
