// the spawnable prefabs; TexSwapRNG shuffles their texture swaps apart from the gameplay's random numbers
public class SpawnablePrefabManager
{
	//-------------------------------------------------------------------------------
	public class TexSwapRandom
	{
		private System.Random m_Random;

		public TexSwapRandom(int iSeed)
		{
			m_Random = new System.Random(iSeed);
		}

		// min inclusive, max exclusive
		public int Range(int iMin, int iMax)
		{
			if (iMax <= iMin)
			{
				return iMin;
			}
			return m_Random.Next(iMin, iMax);
		}
	}

	public static TexSwapRandom TexSwapRNG = new TexSwapRandom(0);
}
