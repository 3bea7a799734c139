// Stand-in for Unity's Component, Behaviour and MonoBehaviour, with coroutines and their yield
// instructions. Messages (Awake, Start, Update, ...) are found by name and run by Engine.
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject {
			get { return owner; }
		}

		public Transform transform {
			get { return owner.transform; }
		}

		public string tag {
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public override string name {
			get { return owner.name; }
			set { owner.name = value; }
		}

		// Runs when the component is added, before Awake: engine components set themselves up.
		internal virtual void OnAdded () {
		}

		public T GetComponent<T> () {
			return owner.GetComponent<T> ();
		}

		public Component GetComponent (System.Type type) {
			return owner.GetComponent (type);
		}

		public T[] GetComponents<T> () {
			return owner.GetComponents<T> ();
		}

		public T GetComponentInChildren<T> (bool includeInactive = false) {
			return owner.GetComponentInChildren<T> (includeInactive);
		}

		public T[] GetComponentsInChildren<T> (bool includeInactive = false) {
			return owner.GetComponentsInChildren<T> (includeInactive);
		}

		public T GetComponentInParent<T> () {
			return owner.GetComponentInParent<T> ();
		}

		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			owner.SendMessage (methodName, value, options);
		}

		public void SendMessageUpwards (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			owner.SendMessageUpwards (methodName, value, options);
		}
	}

	public class Behaviour : Component
	{
		private bool enabledValue = true;

		public bool enabled {
			get { return enabledValue; }
			// Setting the flag does nothing more in this stub, unlike Unity, which also sends
			// OnEnable or OnDisable to the behaviour.
			set { enabledValue = value; }
		}

		public bool isActiveAndEnabled {
			get { return enabledValue && owner.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[System.NonSerialized] internal bool awoken;
		[System.NonSerialized] internal bool started;

		public Coroutine StartCoroutine (IEnumerator routine) {
			return Engine.StartCoroutine (this, routine);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waiting;
		internal float resumeTime;
		internal int resumeFrame;
		internal bool done;
	}

	// Done once the scene it loads has been built.
	public class AsyncOperation : YieldInstruction
	{
		internal bool done;

		public bool isDone {
			get { return done; }
		}
	}
}
