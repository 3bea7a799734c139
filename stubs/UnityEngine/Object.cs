// Stand-in for Unity's UnityEngine.Object: names, destroyed objects equal to null, Destroy,
// DontDestroyOnLoad, Instantiate as a deep clone and the Find functions. No engine behind it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		private string objectName = "";

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		public override string ToString () {
			return name + " (" + GetType ().FullName + ")";
		}

		static bool IsNull (Object o) {
			return (object)o == null || o.destroyed;
		}

		public static implicit operator bool (Object o) {
			return !IsNull (o);
		}

		public static bool operator == (Object a, Object b) {
			bool an = IsNull (a), bn = IsNull (b);
			if (an || bn)
				return an && bn;
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals (object other) {
			if (other == null)
				return IsNull (this);
			return other is Object && this == (Object)other;
		}

		public override int GetHashCode () {
			return base.GetHashCode ();
		}

		// Destroyed at the end of the frame, or t seconds (scaled time) later.
		public static void Destroy (Object obj, float t = 0f) {
			if (IsNull (obj))
				return;
			Engine.ScheduleDestroy (obj, Time.time + t);
		}

		public static void DontDestroyOnLoad (Object target) {
			GameObject go = target as GameObject;
			if (target is Component)
				go = ((Component)target).gameObject;
			// Unity keeps only a root object, or a component on one, and just warns for any other
			// target; this stub marks the target's root as persistent instead.
			if (go != null)
				go.transform.root.gameObject.persistent = true;
		}

		public static Object Instantiate (Object original) {
			return Clone (original, null, null);
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			return Clone (original, position, rotation);
		}

		public static T Instantiate<T> (T original) where T : Object {
			return (T)Clone (original, null, null);
		}

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object {
			return (T)Clone (original, position, rotation);
		}

		public static T FindObjectOfType<T> () where T : Object {
			return (T)FindObjectOfType (typeof (T));
		}

		public static Object FindObjectOfType (Type type) {
			Object[] all = FindObjectsOfType (type);
			return all.Length > 0 ? all [0] : null;
		}

		public static T[] FindObjectsOfType<T> () where T : Object {
			return (T[])FindObjectsOfType (typeof (T));
		}

		// Active objects and their components; the array has the asked element type.
		public static Object[] FindObjectsOfType (Type type) {
			List<Object> found = new List<Object> ();
			foreach (GameObject go in Engine.SceneObjects ()) {
				if (!go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType (go))
					found.Add (go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType (c))
						found.Add (c);
			}
			Array result = Array.CreateInstance (type, found.Count);
			for (int i = 0; i < found.Count; i++)
				result.SetValue (found [i], i);
			return (Object[])result;
		}

		// ---- Instantiate: a deep clone of a GameObject tree, with the fields Unity keeps ----

		static Object Clone (Object original, Vector3? position, Quaternion? rotation) {
			if (IsNull (original))
				throw new ArgumentException ("The Object you want to instantiate is null.");
			GameObject source = original as GameObject;
			if (original is Component)
				source = ((Component)original).gameObject;

			Dictionary<object, object> map = new Dictionary<object, object> (ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>> ();
			GameObject clone = CloneTree (source, map, pairs);
			clone.name = source.name + "(Clone)";
			foreach (KeyValuePair<Component, Component> pair in pairs)
				CopyFields (pair.Key, pair.Value, map);
			Transform t = clone.transform;
			t.localPosition = position.HasValue ? position.Value : source.transform.localPosition;
			t.localRotation = rotation.HasValue ? rotation.Value : source.transform.localRotation;
			t.localScale = source.transform.localScale;
			Engine.Register (clone);
			Engine.AwakeTree (clone);
			return (Object)map [original];
		}

		static GameObject CloneTree (GameObject source, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs) {
			GameObject go = new GameObject (source.name, false);
			go.tag = source.tag;
			go.layer = source.layer;
			go.activeSelfValue = source.activeSelf;
			map [source] = go;
			map [source.transform] = go.transform;
			foreach (Component c in source.components) {
				if (c is Transform)
					continue;
				Component copy = (Component)Activator.CreateInstance (c.GetType (), true);
				go.Attach (copy);
				map [c] = copy;
				pairs.Add (new KeyValuePair<Component, Component> (c, copy));
			}
			foreach (Transform child in source.transform.children) {
				GameObject childClone = CloneTree (child.gameObject, map, pairs);
				childClone.transform.SetParent (go.transform, false);
				childClone.transform.localPosition = child.localPosition;
				childClone.transform.localRotation = child.localRotation;
				childClone.transform.localScale = child.localScale;
			}
			return go;
		}

		static readonly Assembly engineAssembly = typeof (Object).Assembly;

		// Unity keeps public and [SerializeField] fields of scripts; the stand-in's own components
		// keep all their fields but those marked [NonSerialized].
		static void CopyFields (object from, object to, Dictionary<object, object> map) {
			for (Type t = from.GetType (); t != null && t != typeof (Component) && t != typeof (Object) && t != typeof (object); t = t.BaseType) {
				bool engine = t.Assembly == engineAssembly;
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsNotSerialized || f.IsInitOnly)
						continue;
					if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField> () == null)
						continue;
					object value;
					if (TryCopyValue (f.GetValue (from), f.FieldType, engine, map, out value))
						f.SetValue (to, value);
				}
			}
		}

		static bool TryCopyValue (object value, Type type, bool engine, Dictionary<object, object> map, out object result) {
			result = value;
			// A null field stays null in the clone, whereas Unity fills a null field of a
			// [Serializable] class type with a new instance.
			if (value == null || type.IsPrimitive || type.IsEnum || value is string)
				return true;
			if (value is Object) {
				object mapped;
				if (map.TryGetValue (value, out mapped))
					result = mapped;
				return true;
			}
			if (value is Array) {
				Array source = (Array)value;
				Array copy = Array.CreateInstance (type.GetElementType (), source.Length);
				for (int i = 0; i < source.Length; i++) {
					object item;
					if (TryCopyValue (source.GetValue (i), type.GetElementType (), engine, map, out item))
						copy.SetValue (item, i);
				}
				result = copy;
				return true;
			}
			if (value is IList && type.IsGenericType) {
				IList list = (IList)Activator.CreateInstance (type);
				foreach (object element in (IList)value) {
					object item;
					TryCopyValue (element, type.GetGenericArguments () [0], engine, map, out item);
					list.Add (item);
				}
				result = list;
				return true;
			}
			// Any struct is kept as a plain copy, even one without [Serializable]. Object
			// references inside a struct also keep pointing at the originals, where Unity would
			// map them to the clones.
			if (type.IsValueType)
				return true;
			if (engine || type.IsSerializable) {
				if (value is Delegate)
					return engine;
				object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject (value.GetType ());
				CopyFields (value, copy, map);
				result = copy;
				return true;
			}
			return false;
		}
	}
}
