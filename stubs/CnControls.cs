// Stand-in for CnControls (on-screen joystick axes): the values the host's controls set (SetAxis,
// stand-in only), held until changed.
using System.Collections.Generic;
using UnityEngine;

namespace CnControls
{
	public static class CnInputManager
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();

		static CnInputManager () {
			Engine.OnReset += axes.Clear;
		}

		public static float GetAxis (string name) {
			float value;
			axes.TryGetValue (name, out value);
			return value;
		}

		public static void SetAxis (string name, float value) {
			axes [name] = Mathf.Clamp (value, -1f, 1f);
		}
	}
}
