// Stand-in for Unity's immediate-mode GUI and Gizmos: nothing is drawn. GUI.Button answers the
// host's mouse release inside its rect and records every button for the host to list.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyle
	{
		public int fontSize;
	}

	public class GUISkin
	{
		public GUIStyle button = new GUIStyle ();
	}

	public static class GUI
	{
		public struct DrawnButton
		{
			public Rect rect;
			public string text;
		}

		public static GUISkin skin = new GUISkin ();

		// Stand-in only: the buttons of the last frame's OnGUI (filled while it runs).
		public static List<DrawnButton> ButtonsDrawn = new List<DrawnButton> ();

		internal static void BeginFrame () {
			ButtonsDrawn = new List<DrawnButton> ();
		}

		// True when the left button was released this frame over the rect (GUI y runs down from the top).
		public static bool Button (Rect position, string text) {
			ButtonsDrawn.Add (new DrawnButton { rect = position, text = text });
			Vector3 mouse = Input.mousePosition;
			return Input.GetMouseButtonUp (0) && position.Contains (new Vector2 (mouse.x, Screen.height - mouse.y));
		}
	}

	public static class Gizmos
	{
		public static Color color = Color.white;

		public static void DrawWireSphere (Vector3 center, float radius) {
		}
	}
}
