// Stand-in for the Unity player loop (stand-in only, no such class in Unity): the host calls
// Engine.Frame () once a frame. One frame: scene load, input edges, Start, the fixed step
// (FixedUpdate, physics) when time runs, Update, coroutines, LateUpdate, OnGUI, end of frame,
// destroys. The frame time is fixed at 0.02 s, so runs repeat exactly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 0.02f;

		static readonly List<GameObject> objects = new List<GameObject> ();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>> ();
		static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();
		static int loading;

		public static int frameCount;
		public static bool quitRequested;

		// Runs at the end of every frame (screenshots) and on Reset (plug-in state).
		internal static event Action EndOfFrame;
		public static event Action OnReset;

		public static void Print (string line) {
			Console.WriteLine (line);
		}

		// Every live scene object, active or not, in creation order.
		public static GameObject[] SceneObjects () {
			return objects.ToArray ();
		}

		internal static void Register (GameObject go) {
			objects.Add (go);
			foreach (Transform child in go.transform.children)
				Register (child.gameObject);
		}

		// A prefab: kept out of the scene (no messages, not found), only cloned by Instantiate.
		public static GameObject MakeAsset (GameObject go) {
			go.asset = true;
			foreach (Transform t in go.GetComponentsInChildren<Transform> (true)) {
				objects.Remove (t.gameObject);
				t.gameObject.asset = true;
			}
			return go;
		}

		// While a scene builder runs, Awake waits until the whole scene is there.
		public static void BuildScene (Action build) {
			loading++;
			try {
				build ();
			} finally {
				loading--;
			}
			if (loading == 0)
				foreach (GameObject go in SceneObjects ())
					if (go.activeInHierarchy)
						AwakeTree (go);
		}

		internal static void Awake (Component c) {
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.awoken || loading > 0 || c.gameObject.asset)
				return;
			b.awoken = true;
			Call (b, "Awake", null);
		}

		internal static void AwakeTree (GameObject go) {
			if (!go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToArray ())
				Awake (c);
			foreach (Transform child in go.transform.children.ToArray ())
				AwakeTree (child.gameObject);
		}

		static MethodInfo Find (Type type, string name) {
			string key = type.FullName + ":" + name;
			MethodInfo found;
			if (methods.TryGetValue (key, out found))
				return found;
			for (Type t = type; found == null && t != null && t != typeof (MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters ().Length <= 1 && !m.IsGenericMethod) {
						found = m;
						break;
					}
			methods [key] = found;
			return found;
		}

		// Calls a message by name; an exception is printed as Unity's console would, and play goes on.
		internal static bool Call (Component target, string name, object value) {
			MethodInfo m = Find (target.GetType (), name);
			if (m == null)
				return false;
			try {
				object result = m.Invoke (target, m.GetParameters ().Length == 1 ? new object[] { value } : null);
				if (result is IEnumerator)
					StartCoroutine ((MonoBehaviour)target, (IEnumerator)result);
			} catch (TargetInvocationException e) {
				Debug.LogException (e.InnerException);
			}
			return true;
		}

		static void Broadcast (string message, bool started) {
			foreach (GameObject go in SceneObjects ()) {
				foreach (Component c in go.components.ToArray ()) {
					MonoBehaviour b = c as MonoBehaviour;
					if (b == null || b.destroyed || !b.enabled || !go.activeInHierarchy || b.started != started)
						continue;
					if (!started)
						b.started = true;
					Call (b, message, null);
				}
			}
		}

		public static void Frame () {
			SceneManagement.SceneManager.LoadPending ();
			Input.BeginFrame ();
			Broadcast ("Start", false);
			if (Time.timeScale > 0) {
				Time.inFixedStep = true;
				Broadcast ("FixedUpdate", true);
				Physics.Simulate ();
				Time.inFixedStep = false;
			}
			Broadcast ("Update", true);
			RunCoroutines (false);
			Broadcast ("LateUpdate", true);
			GUI.BeginFrame ();
			Broadcast ("OnGUI", true);
			RunCoroutines (true);
			if (EndOfFrame != null)
				EndOfFrame ();
			RunDestroys ();
			Time.EndFrame ();
			frameCount++;
		}

		public static void Frames (int count) {
			for (int i = 0; i < count && !quitRequested; i++)
				Frame ();
		}

		// Clears the scene and all engine state, for a fresh run in the same process.
		public static void Reset () {
			foreach (GameObject go in SceneObjects ())
				DestroyNow (go);
			destroys.Clear ();
			coroutines.Clear ();
			frameCount = 0;
			quitRequested = false;
			Time.Reset ();
			Input.Reset ();
			Random.InitState (0);
			SceneManagement.SceneManager.Reset ();
			if (OnReset != null)
				OnReset ();
		}

		// ---- Destroy ----

		internal static void ScheduleDestroy (Object obj, float time) {
			destroys.Add (new KeyValuePair<Object, float> (obj, time));
		}

		static void RunDestroys () {
			foreach (KeyValuePair<Object, float> d in destroys.ToArray ()) {
				if (d.Value > Time.time + 1e-4f)
					continue;
				destroys.Remove (d);
				if (!d.Key.destroyed)
					DestroyNow (d.Key);
			}
		}

		internal static void DestroyNow (Object obj) {
			GameObject go = obj as GameObject;
			if (go != null) {
				foreach (Transform child in go.transform.children.ToArray ())
					DestroyNow (child.gameObject);
				foreach (Component c in go.components)
					c.destroyed = true;
				if (go.transform.parent != null)
					go.transform.parent.children.Remove (go.transform);
				objects.Remove (go);
			} else if (obj is Component && !(obj is Transform)) {
				((Component)obj).gameObject.components.Remove ((Component)obj);
			} else if (obj is Transform) {
				return;
			}
			obj.destroyed = true;
		}

		// ---- Scene load: old roots go, unless kept ----

		internal static void UnloadScene () {
			foreach (GameObject go in SceneObjects ())
				if (!go.destroyed && go.transform.parent == null && !go.persistent)
					DestroyNow (go);
		}

		// ---- Coroutines ----

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine) {
			Coroutine c = new Coroutine ();
			c.owner = owner;
			c.routine = routine;
			if (Step (c))
				coroutines.Add (c);
			return c;
		}

		// Runs the routine to its next yield; false when it has ended.
		static bool Step (Coroutine c) {
			bool more;
			try {
				more = c.routine.MoveNext ();
			} catch (Exception e) {
				Debug.LogException (e);
				more = false;
			}
			if (!more) {
				c.done = true;
				return false;
			}
			c.waiting = c.routine.Current;
			c.resumeFrame = frameCount + 1;
			if (c.waiting is WaitForSeconds)
				c.resumeTime = Time.time + ((WaitForSeconds)c.waiting).seconds;
			return true;
		}

		static bool Ready (Coroutine c, bool endOfFrame) {
			object w = c.waiting;
			if (w is WaitForEndOfFrame)
				return endOfFrame;
			if (endOfFrame)
				return false;
			if (w is WaitForSeconds)
				return Time.time + 1e-4f >= c.resumeTime;
			if (w is AsyncOperation)
				return ((AsyncOperation)w).isDone;
			if (w is Coroutine)
				return ((Coroutine)w).done;
			return frameCount >= c.resumeFrame;
		}

		static void RunCoroutines (bool endOfFrame) {
			foreach (Coroutine c in coroutines.ToArray ()) {
				if (c.done || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) {
					c.done = true;
					coroutines.Remove (c);
					continue;
				}
				if (Ready (c, endOfFrame) && !Step (c))
					coroutines.Remove (c);
			}
		}
	}
}
