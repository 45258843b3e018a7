// This project's small stand-in for NGUI's RealTime (NGUI is outside code no registry serves): time that ignores the
// time scale, read from the engine's Time.
using UnityEngine;

public static class RealTime
{
	public static float time { get { return Time.realtimeSinceStartup; } }
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
