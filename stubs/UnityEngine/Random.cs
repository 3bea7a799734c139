// Stand-in for Unity's UnityEngine.Random: a seeded, deterministic generator (xorshift128), no engine.
using System;

namespace UnityEngine {
	public static class Random {
		static uint s0, s1, s2, s3;

		static Random () { InitState(0); }

		// Reseeds; the host calls this at startup (seed 0 by default) so runs repeat exactly.
		public static void InitState (int seed) {
			uint z = (uint)seed;
			s0 = Mix(ref z); s1 = Mix(ref z); s2 = Mix(ref z); s3 = Mix(ref z);
			if ((s0 | s1 | s2 | s3) == 0) s0 = 1;
		}

		// splitmix32-style scrambler to spread a small seed over the whole state.
		static uint Mix (ref uint z) {
			z += 0x9E3779B9u;
			uint t = z;
			t = (t ^ (t >> 16)) * 0x85EBCA6Bu;
			t = (t ^ (t >> 13)) * 0xC2B2AE35u;
			return t ^ (t >> 16);
		}

		static uint NextUInt () {
			uint t = s0 ^ (s0 << 11);
			s0 = s1; s1 = s2; s2 = s3;
			s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
			return s3;
		}

		// Uniform in [0, 1], both ends included.
		public static float value { get { return (NextUInt() >> 8) / 16777215f; } }

		// Both ends included.
		public static float Range (float minInclusive, float maxInclusive) {
			return minInclusive + (maxInclusive - minInclusive) * value;
		}

		// max excluded; returns min when max <= min.
		public static int Range (int minInclusive, int maxExclusive) {
			if (maxExclusive <= minInclusive) return minInclusive;
			ulong span = (ulong)((long)maxExclusive - minInclusive);
			ulong r = ((ulong)NextUInt() << 32 | NextUInt()) % span;
			return (int)(minInclusive + (long)r);
		}

		public static Vector3 onUnitSphere {
			get {
				while (true) {
					Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					float sq = p.sqrMagnitude;
					if (sq <= 1f && sq > 1E-4f) return p / (float)Math.Sqrt(sq);
				}
			}
		}
	}
}
