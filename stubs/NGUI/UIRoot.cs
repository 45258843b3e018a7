// This project's small stand-in for NGUI's UIRoot (NGUI is outside code no registry serves): a fixed-size root,
// so its active height is its manual height.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;

	public int activeHeight
	{
		get { return manualHeight; }
	}
}
