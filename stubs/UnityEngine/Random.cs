// Stand-in for Unity's Random (UnityEngine), written for this project, over System.Random.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_Random = new System.Random();

		public static float value { get { return (float)s_Random.NextDouble(); } }
		public static int Range(int iMin, int iMax) { return iMax <= iMin ? iMin : s_Random.Next(iMin, iMax); }
		public static float Range(float fMin, float fMax) { return fMin + (float)s_Random.NextDouble() * (fMax - fMin); }
	}
}
