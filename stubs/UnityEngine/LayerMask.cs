// Stand-in for Unity's LayerMask. There are no project settings, so NameToLayer knows Unity's
// built-in layers and gives each new name the next free layer from 8, kept for the whole process.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> {
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
		};
		static int nextLayer = 8;

		int mask;

		public int value {
			get { return mask; }
			set { mask = value; }
		}

		public static implicit operator int (LayerMask m) {
			return m.mask;
		}

		public static implicit operator LayerMask (int value) {
			LayerMask m = new LayerMask ();
			m.mask = value;
			return m;
		}

		public static int NameToLayer (string layerName) {
			int layer;
			if (!layers.TryGetValue (layerName, out layer)) {
				if (nextLayer > 31)
					return -1;
				layer = layers [layerName] = nextLayer++;
			}
			return layer;
		}
	}
}
