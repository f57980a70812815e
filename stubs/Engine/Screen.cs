// Stand-in for UnityEngine.Screen (the engine is not here): the window the host pretends to have,
// 1280x720 at 96 dpi unless the host sets other values.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; set; } = 1280;

		public static int height { get; set; } = 720;

		public static float dpi { get; set; } = 96f;

		internal static void Reset()
		{
			width = 1280;
			height = 720;
			dpi = 96f;
		}
	}
}
