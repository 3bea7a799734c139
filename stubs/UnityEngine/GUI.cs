// Stand-in for Unity's immediate-mode GUI (placeholder until the GUI part lands).
namespace UnityEngine
{
	public static class GUI
	{
		internal static void BeginFrame () {
		}
	}
}
