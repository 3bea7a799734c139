// Stand-in for Unity's Input: keys and mouse buttons held as the host sets them, with the down and
// up edges worked out at the start of each frame. No touch screen: touchCount is 0.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode> ();
		static readonly HashSet<KeyCode> before = new HashSet<KeyCode> ();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode> ();
		static readonly HashSet<KeyCode> up = new HashSet<KeyCode> ();

		public static Vector3 mousePosition;

		public static int touchCount {
			get { return 0; }
		}

		public static Touch[] touches {
			get { return new Touch[0]; }
		}

		// Stand-in only: the host's input.
		public static void SetKey (KeyCode key, bool isDown) {
			if (isDown)
				held.Add (key);
			else
				held.Remove (key);
		}

		public static void SetMouseButton (int button, bool isDown) {
			SetKey (KeyCode.Mouse0 + button, isDown);
		}

		internal static void BeginFrame () {
			down.Clear ();
			up.Clear ();
			foreach (KeyCode k in held)
				if (!before.Contains (k))
					down.Add (k);
			foreach (KeyCode k in before)
				if (!held.Contains (k))
					up.Add (k);
			before.Clear ();
			before.UnionWith (held);
		}

		internal static void Reset () {
			held.Clear ();
			before.Clear ();
			down.Clear ();
			up.Clear ();
			mousePosition = Vector3.zero;
		}

		public static bool GetKey (KeyCode key) {
			return before.Contains (key);
		}

		public static bool GetKeyDown (KeyCode key) {
			return down.Contains (key);
		}

		public static bool GetKeyUp (KeyCode key) {
			return up.Contains (key);
		}

		public static bool GetMouseButton (int button) {
			return GetKey (KeyCode.Mouse0 + button);
		}

		public static bool GetMouseButtonDown (int button) {
			return GetKeyDown (KeyCode.Mouse0 + button);
		}

		public static bool GetMouseButtonUp (int button) {
			return GetKeyUp (KeyCode.Mouse0 + button);
		}

		// Fire1, Fire2 and Fire3 are the mouse buttons held; other axes have no device here.
		public static float GetAxis (string axisName) {
			switch (axisName) {
			case "Fire1":
				return GetMouseButton (0) ? 1f : 0f;
			case "Fire2":
				return GetMouseButton (1) ? 1f : 0f;
			case "Fire3":
				return GetMouseButton (2) ? 1f : 0f;
			}
			return 0f;
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		LeftShift = 304, LeftControl = 306,
		Mouse0 = 323, Mouse1, Mouse2
	}
}
