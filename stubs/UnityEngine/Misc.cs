// Stand-in for Unity's Profiler, LayerMask and AndroidJavaClass (UnityEngine), written for this project. Profiler
// reports this process's GC heap; layer names are Unity's built-in ones; AndroidJavaClass is a plain stand-in whose
// calls answer from AndroidJavaClass.s_Handler, else the default value.
using System;

namespace UnityEngine
{
	public static class Profiler
	{
		public static uint usedHeapSize { get { return (uint)Math.Min(GC.GetTotalMemory(false), uint.MaxValue); } }
		public static uint GetTotalAllocatedMemory() { return usedHeapSize; }
	}

	public static class LayerMask
	{
		static readonly string[] s_aNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public static int NameToLayer(string sName) { return Array.IndexOf(s_aNames, sName); }
	}

	public class AndroidJavaClass
	{
		// What the device's Java side answers (class, method -> value), set by a run or test; none: the default value.
		public static Func<string, string, object> s_Handler;
		readonly string m_sClass;
		public AndroidJavaClass(string sClass) { m_sClass = sClass; }
		public void CallStatic(string sMethod, params object[] aArgs) { }
		public T CallStatic<T>(string sMethod, params object[] aArgs) { return s_Handler == null ? default(T) : (T)s_Handler(m_sClass, sMethod); }
	}
}
