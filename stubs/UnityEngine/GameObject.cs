// Stand-in for Unity's UnityEngine.GameObject: components, tag, layer, active state, messages by
// name and the Find functions over the live scene. No engine behind it.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool activeSelfValue = true;
		internal bool persistent;
		internal bool asset;
		private Transform transformValue;

		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, which throws for a tag not
		/// defined in the project.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject () : this ("New Game Object") {
		}

		public GameObject (string name) : this (name, true) {
		}

		public GameObject (string name, params Type[] components) : this (name, true) {
			foreach (Type t in components)
				AddComponent (t);
		}

		internal GameObject (string name, bool register) {
			this.name = name;
			transformValue = new Transform ();
			Attach (transformValue);
			if (register)
				Engine.Register (this);
		}

		public Transform transform {
			get { return transformValue; }
		}

		public GameObject gameObject {
			get { return this; }
		}

		public bool activeSelf {
			get { return activeSelfValue; }
		}

		public bool activeInHierarchy {
			get {
				if (!activeSelfValue || destroyed)
					return false;
				Transform parent = transformValue.parent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive (bool value) {
			if (activeSelfValue == value)
				return;
			// Deactivating sends no message in this stub, unlike Unity, which sends OnDisable to
			// the object's behaviours.
			activeSelfValue = value;
			if (value && activeInHierarchy)
				Engine.AwakeTree (this);
		}

		internal void Attach (Component c) {
			c.owner = this;
			components.Add (c);
		}

		public T AddComponent<T> () where T : Component {
			return (T)AddComponent (typeof (T));
		}

		// [RequireComponent] types are added first; Awake runs at once on an active object.
		public Component AddComponent (Type type) {
			foreach (RequireComponent req in type.GetCustomAttributes<RequireComponent> (true))
				foreach (Type needed in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (needed != null && GetComponent (needed) == null)
						AddComponent (needed);
			Component c = (Component)Activator.CreateInstance (type, true);
			Attach (c);
			c.OnAdded ();
			if (activeInHierarchy)
				Engine.Awake (c);
			return c;
		}

		public T GetComponent<T> () {
			foreach (Component c in components)
				if (c is T)
					return (T)(object)c;
			return default (T);
		}

		public Component GetComponent (Type type) {
			foreach (Component c in components)
				if (type.IsInstanceOfType (c))
					return c;
			return null;
		}

		public T[] GetComponents<T> () {
			List<T> found = new List<T> ();
			foreach (Component c in components)
				if (c is T)
					found.Add ((T)(object)c);
			return found.ToArray ();
		}

		public T GetComponentInChildren<T> (bool includeInactive = false) {
			T[] all = GetComponentsInChildren<T> (includeInactive);
			return all.Length > 0 ? all [0] : default (T);
		}

		public T[] GetComponentsInChildren<T> (bool includeInactive = false) {
			List<T> found = new List<T> ();
			CollectInChildren (found, includeInactive);
			return found.ToArray ();
		}

		void CollectInChildren<T> (List<T> found, bool includeInactive) {
			if (!includeInactive && !activeInHierarchy)
				return;
			foreach (Component c in components)
				if (c is T)
					found.Add ((T)(object)c);
			foreach (Transform child in transformValue.children)
				child.gameObject.CollectInChildren (found, includeInactive);
		}

		public T GetComponentInParent<T> () {
			for (Transform t = transformValue; t != null; t = t.parent) {
				T found = t.gameObject.GetComponent<T> ();
				if (found != null)
					return found;
			}
			return default (T);
		}

		// Calls the method of that name on every behaviour of this object, at any access level.
		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			bool received = false;
			foreach (Component c in components.ToArray ())
				if (c is MonoBehaviour)
					received |= Engine.Call (c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError ("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessage (string methodName, SendMessageOptions options) {
			SendMessage (methodName, null, options);
		}

		/// <summary>
		/// The options argument is ignored, so no error is logged when nothing receives the
		/// message, unlike Unity under RequireReceiver.
		/// </summary>
		public void SendMessageUpwards (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			for (Transform t = transformValue; t != null; t = t.parent)
				t.gameObject.SendMessage (methodName, value, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>
		/// A name containing '/' is matched whole in this stub, unlike Unity, which treats it as a
		/// path down the hierarchy.
		/// </summary>
		public static GameObject Find (string name) {
			foreach (GameObject go in Engine.SceneObjects ())
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		/// <summary>
		/// A tag that is not defined just finds nothing in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string tag) {
			GameObject[] all = FindGameObjectsWithTag (tag);
			return all.Length > 0 ? all [0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			List<GameObject> found = new List<GameObject> ();
			foreach (GameObject go in Engine.SceneObjects ())
				if (go.tag == tag && go.activeInHierarchy)
					found.Add (go);
			return found.ToArray ();
		}
	}
}
