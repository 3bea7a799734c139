// Stand-in for Unity's Android Java bridge (AndroidJavaObject, AndroidJavaClass) with no device
// behind it: it records the share intent NativeShare builds and prints the activity it starts.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		string className;
		object[] args;
		string action, type;
		List<string> extras = new List<string> ();

		public AndroidJavaObject (string className, params object[] args) {
			this.className = className;
			this.args = args;
		}

		public void Call (string methodName, params object[] args) {
			Call<object> (methodName, args);
		}

		public T Call<T> (string methodName, params object[] args) {
			switch (className + "." + methodName) {
			case "android.content.Intent.setAction":
				action = (string)args [0];
				return (T)(object)this;
			case "android.content.Intent.setType":
				type = (string)args [0];
				return (T)(object)this;
			case "android.content.Intent.putExtra":
				extras.Add (" extra." + args [0] + "=" + Text (args [1]));
				return (T)(object)this;
			case "java.io.File.exists":
				string path = (string)this.args [0];
				// File.exists is answered from the host's file system here, so a file this program
				// wrote on the host counts as existing.
				return (T)(object)(File.Exists (path) || Directory.Exists (path));
			case "android.app.Activity.startActivity":
				AndroidJavaObject intent = (AndroidJavaObject)args [0];
				if (intent.action == "android.intent.action.CHOOSER")
					Engine.Print ("startActivity chooser \"" + intent.args [1] + "\" " + ((AndroidJavaObject)intent.args [0]).Describe ());
				else
					Engine.Print ("startActivity " + intent.Describe ());
				return default (T);
			}
			return Unknown<T> ("Call", methodName);
		}

		public T CallStatic<T> (string methodName, params object[] args) {
			switch (className + "." + methodName) {
			case "android.content.Intent.createChooser":
				AndroidJavaObject chooser = new AndroidJavaObject (className, args);
				chooser.action = "android.intent.action.CHOOSER";
				return (T)(object)chooser;
			case "android.net.Uri.fromFile":
				return (T)(object)new AndroidJavaObject ("android.net.Uri", "file://" + ((AndroidJavaObject)args [0]).args [0]);
			}
			return Unknown<T> ("CallStatic", methodName);
		}

		// Intent constants follow Android's naming: ACTION_SEND is "android.intent.action.SEND".
		public T GetStatic<T> (string fieldName) {
			if (className == "android.content.Intent" && fieldName.StartsWith ("ACTION_"))
				return (T)(object)("android.intent.action." + fieldName.Substring (7));
			if (className == "android.content.Intent" && fieldName.StartsWith ("EXTRA_"))
				return (T)(object)("android.intent.extra." + fieldName.Substring (6));
			if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
				return (T)(object)new AndroidJavaObject ("android.app.Activity");
			return Unknown<T> ("GetStatic", fieldName);
		}

		/// <summary>
		/// An unknown member prints a line and gives default(T) in this stub, unlike Unity, which
		/// calls into Java and throws when the class has no such member.
		/// </summary>
		T Unknown<T> (string kind, string member) {
			Engine.Print ("AndroidJavaObject: unknown call " + kind + " " + className + "." + member);
			return default (T);
		}

		string Describe () {
			return "action=" + action + " type=" + type + string.Concat (extras);
		}

		static string Text (object value) {
			AndroidJavaObject o = value as AndroidJavaObject;
			return o != null && o.className == "android.net.Uri" ? (string)o.args [0] : "" + value;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass (string className) : base (className) {
		}
	}
}
