// Stand-in for Unity's Screen: a size the host sets, 800 x 480 by default.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 800;
		public static int height = 480;
	}
}
