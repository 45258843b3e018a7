// Stand-in for Unity's Random (UnityEngine), written for this project: seedable (Random.seed).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_Random = new System.Random();
		static int s_iSeed;

		public static int seed { get { return s_iSeed; } set { s_iSeed = value; s_Random = new System.Random(value); } }
		public static float value { get { return (float)s_Random.NextDouble(); } }
		public static int Range(int iMin, int iMax) { return iMax <= iMin ? iMin : s_Random.Next(iMin, iMax); }
		public static float Range(float fMin, float fMax) { return fMin + (float)s_Random.NextDouble() * (fMax - fMin); }
	}
}
