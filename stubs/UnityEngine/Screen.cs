// Stand-in for Unity's Screen and Resolution (engine not rebuilt): the size the host sets (960x640 by default).
namespace UnityEngine
{
	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 960;
		public static int height { get; private set; } = 640;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }

		internal static void Set(int inWidth, int inHeight)
		{
			width = inWidth;
			height = inHeight;
		}
	}
}
