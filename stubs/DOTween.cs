// Stand-in for DOTween (Demigiant's tweening plug-in): the tweens the game asks for (a Text's alpha
// fade, a camera shake) with loops, unscaled-time updates, completion and kill. A hidden runner
// object of its own advances them every frame; tweens whose target was destroyed are dropped.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public enum LoopType { Restart, Yoyo }

	public enum UpdateType { Normal }

	public delegate void TweenCallback ();

	public class Tweener
	{
		internal UnityEngine.Object target;
		internal float duration;
		internal double elapsed;
		internal int loops = 1;
		internal LoopType loopType;
		internal bool independent, begun;
		internal TweenCallback onComplete;
		internal Action begin;
		internal Action<float> apply;

		// -1 loops forever; Yoyo plays every other loop backwards.
		public Tweener SetLoops (int loops, LoopType loopType) {
			this.loops = loops == 0 ? 1 : loops;
			this.loopType = loopType;
			return this;
		}

		// Independent tweens advance on unscaled time, so they run while Time.timeScale is 0.
		public Tweener SetUpdate (UpdateType updateType, bool isIndependentUpdate) {
			independent = isIndependentUpdate;
			return this;
		}

		public Tweener OnComplete (TweenCallback action) {
			onComplete = action;
			return this;
		}

		int Loop () {
			return duration > 0 ? (int)(elapsed / duration) : 0;
		}

		void Apply (int loop, float t) {
			if (!begun) {
				begun = true;
				if (begin != null)
					begin ();
			}
			apply (loopType == LoopType.Yoyo && loop % 2 == 1 ? 1f - t : t);
		}

		// True once every loop has played.
		internal bool Advance (float dt) {
			elapsed += dt;
			if (duration <= 0 || loops > 0 && elapsed >= duration * (double)loops)
				return true;
			int loop = Loop ();
			Apply (loop, (float)(elapsed / duration - loop));
			return false;
		}

		// Jumps to the end of the last loop (of the current one when looping forever), then OnComplete.
		internal void Complete () {
			Apply (loops > 0 ? loops - 1 : Loop (), 1f);
			if (onComplete != null)
				onComplete ();
		}
	}

	class TweenRunner : MonoBehaviour
	{
		static readonly List<Tweener> tweens = new List<Tweener> ();
		static TweenRunner runner;

		static TweenRunner () {
			Engine.OnReset += delegate { tweens.Clear (); runner = null; };
		}

		internal static Tweener Add (Tweener t) {
			if (!runner) {
				GameObject go = new GameObject ("[DOTween]");
				DontDestroyOnLoad (go);
				runner = go.AddComponent<TweenRunner> ();
			}
			tweens.Add (t);
			return t;
		}

		internal static int Kill (UnityEngine.Object target, bool complete) {
			int n = 0;
			foreach (Tweener t in tweens.ToArray ())
				if (t.target == target && tweens.Remove (t)) {
					n++;
					if (complete)
						t.Complete ();
				}
			return n;
		}

		void Update () {
			foreach (Tweener t in tweens.ToArray ()) {
				if (!tweens.Contains (t))
					continue;
				if (!t.target)
					tweens.Remove (t);
				else if (t.Advance (t.independent ? Time.unscaledDeltaTime : Time.deltaTime)) {
					tweens.Remove (t);
					t.Complete ();
				}
			}
		}
	}

	public static class ShortcutExtensions
	{
		// Eases (out-quad) the alpha from its value at the first update to endValue.
		public static Tweener DOFade (this Text target, float endValue, float duration) {
			float from = 0f;
			Tweener t = new Tweener { target = target, duration = duration };
			t.begin = delegate { from = target.color.a; };
			t.apply = delegate (float p) {
				Color c = target.color;
				c.a = from + (endValue - from) * p * (2f - p);
				target.color = c;
			};
			return TweenRunner.Add (t);
		}

		// Moves the camera through random offsets (vibrato a second, each turned from the reverse of
		// the last by up to randomness degrees) whose strength fades to nothing, ending on the spot it
		// started from. Offsets are added to the position, so a camera moved meanwhile keeps its move.
		public static Tweener DOShakePosition (this Camera target, float duration, float strength, int vibrato, float randomness) {
			Transform tr = target.transform;
			Vector3[] points = null;
			Vector3 home = Vector3.zero, set = Vector3.zero;
			Tweener t = new Tweener { target = target, duration = duration };
			t.begin = delegate {
				int n = Mathf.Max (2, Mathf.RoundToInt (duration * vibrato));
				points = new Vector3 [n + 1];
				Vector3 dir = UnityEngine.Random.onUnitSphere;
				for (int i = 1; i < n; i++) {
					dir = Quaternion.AngleAxis (UnityEngine.Random.Range (-randomness, randomness), UnityEngine.Random.onUnitSphere) * -dir;
					points [i] = dir * strength * (1f - (float)i / n);
				}
				home = set = tr.position;
			};
			t.apply = delegate (float p) {
				float f = p * (points.Length - 1);
				int i = Mathf.Min ((int)f, points.Length - 2);
				home += tr.position - set;
				set = home + Vector3.LerpUnclamped (points [i], points [i + 1], f - i);
				tr.position = set;
			};
			return TweenRunner.Add (t);
		}

		// Stops the target's tweens; complete jumps them to their end and calls their OnComplete.
		public static int DOKill (this Component target, bool complete) {
			return TweenRunner.Kill (target, complete);
		}
	}
}
