// Stand-in for Unity's Screen (UnityEngine), written for this project: the host sets the size (default 1280x720).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}
}
