// Stand-in for TouchControlsKit (on-screen joystick and buttons): the values the host's controls
// set (SetAxis, SetButton, stand-in only), held until changed.
using System.Collections.Generic;
using UnityEngine;

namespace TouchControlsKit
{
	public enum AxisType { X, Y }

	public static class TCKInput
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();
		static readonly HashSet<string> buttons = new HashSet<string> ();

		static TCKInput () {
			Engine.OnReset += delegate { axes.Clear (); buttons.Clear (); };
		}

		public static float GetAxis (string controllerName, AxisType axis) {
			float value;
			axes.TryGetValue (controllerName + "." + axis, out value);
			return value;
		}

		public static bool GetButton (string buttonName) {
			return buttons.Contains (buttonName);
		}

		public static void SetAxis (string name, AxisType axis, float value) {
			axes [name + "." + axis] = Mathf.Clamp (value, -1f, 1f);
		}

		public static void SetButton (string name, bool down) {
			if (down)
				buttons.Add (name);
			else
				buttons.Remove (name);
		}
	}
}
