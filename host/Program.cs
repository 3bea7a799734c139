// The host example: plays Unity's part. It registers the scenes (built in code), loads the one
// named on the command line, then runs frames and feeds input as typed on stdin, one command a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Invariant culture makes "0.5" parse, and Dump print numbers, the same way on any system
	/// locale.
	/// </summary>
	static readonly CultureInfo inv = CultureInfo.InvariantCulture;

	public static void Main (string[] args) {
		if (args.Length < 1) {
			Console.WriteLine ("usage: host SCENE [DATA_FOLDER]   (Menu, Level_1, Level_2, Navigation, Painting, ARPG)");
			return;
		}
		// The data folder is set before Start, so the scenes built there already see it.
		if (args.Length > 1)
			Application.persistentDataPath = args [1];
		Start (args [0]);
		string line;
		// The loop stops at end of input, on quit, or when the engine asks to quit.
		while (!Engine.quitRequested && (line = Console.ReadLine ()) != null) {
			// Blank lines and # comments are skipped and not echoed.
			if (line.Trim ().Length == 0 || line.StartsWith ("#"))
				continue;
			Console.WriteLine ("> " + line);
			if (!Run (line))
				break;
		}
	}

	// Registers every scene and loads the first one; the tests start here too.
	public static void Start (string scene) {
		GameScenes.Register ();
		DemoScenes.Register ();
		SceneManager.LoadScene (scene);
		// One frame runs right after the load, so the scene's first frame is done before the first
		// command.
		Engine.Frame ();
	}

	static float F (string s) {
		return float.Parse (s, inv);
	}

	// One command; false to stop.
	public static bool Run (string line) {
		// The line must hold a command: a blank one leaves a empty and a [0] throws. Main filters
		// these out.
		string[] a = line.Trim ().Split (' ', StringSplitOptions.RemoveEmptyEntries);
		switch (a [0]) {
		case "frames":
			// With no count given, this runs 1 frame.
			Engine.Frames (a.Length > 1 ? int.Parse (a [1]) : 1);
			break;
		case "mouse":
			Input.mousePosition = new Vector3 (F (a [1]), F (a [2]), 0);
			break;
		case "press":
		case "release":
			Input.SetMouseButton (0, a [0] == "press");
			break;
		// Press for one frame and release in the next. The mouse stays at the given point
		// afterwards.
		case "click":
			Input.mousePosition = new Vector3 (F (a [1]), F (a [2]), 0);
			Input.SetMouseButton (0, true);
			Engine.Frame ();
			Input.SetMouseButton (0, false);
			Engine.Frame ();
			break;
		case "key":
			// The key is held for exactly one frame; hold and unhold leave it down across
			// commands.
			Input.SetKey (Key (a [1]), true);
			Engine.Frame ();
			Input.SetKey (Key (a [1]), false);
			break;
		case "hold":
		case "unhold":
			Input.SetKey (Key (a [1]), a [0] == "hold");
			break;
		case "axis":
			// The same axis value goes to both input kits; for TCK it is the X axis.
			TouchControlsKit.TCKInput.SetAxis (a [1], TouchControlsKit.AxisType.X, F (a [2]));
			CnControls.CnInputManager.SetAxis (a [1], F (a [2]));
			break;
		case "button":
			TouchControlsKit.TCKInput.SetButton (a [1], a [2] == "on");
			break;
		case "tap":
			// The whole rest of the line is the name, e.g. "tap btn_Pause". The failure message
			// shows only the first word.
			GameObject target = GameObject.Find (Rest (line));
			if (target == null || target.GetComponent<Button> () == null)
				Console.WriteLine ("no active button " + a [1]);
			else
				target.GetComponent<Button> ().onClick.Invoke ();
			break;
		case "send":
			// The form is "send Name Message [x y z]". With three numbers the message gets that
			// Vector3; with one or two extra words they are ignored and it is sent with no
			// argument.
			GameObject receiver = a.Length > 2 ? GameObject.Find (a [1]) : null;
			if (receiver == null)
				Console.WriteLine ("no active object " + (a.Length > 1 ? a [1] : ""));
			else if (a.Length > 5)
				receiver.SendMessage (a [2], new Vector3 (F (a [3]), F (a [4]), F (a [5])));
			else
				receiver.SendMessage (a [2]);
			break;
		case "gui":
			// Prints the buttons recorded in GUI.ButtonsDrawn with their text and rect.
			foreach (GUI.DrawnButton b in GUI.ButtonsDrawn)
				Console.WriteLine ("button \"" + b.text + "\" " + b.rect);
			break;
		case "dump":
			Console.Write (Dump (a.Length > 1 ? Rest (line) : null));
			break;
		case "prefs":
			foreach (KeyValuePair<string, string> kv in PlayerPrefs.All ())
				Console.WriteLine (kv.Key + " = " + kv.Value);
			break;
		case "scene":
			SceneManager.LoadScene (a [1]);
			Engine.Frame ();
			break;
		case "quit":
			return false;
		default:
			Console.WriteLine ("unknown command " + a [0]);
			break;
		}
		// A command itself can request a quit, which ends Main's loop.
		return !Engine.quitRequested;
	}

	// The rest of the line after the command: object names may hold spaces.
	static string Rest (string line) {
		// "tap  My Button " gives "My Button". With no space, IndexOf gives −1 and the whole
		// trimmed line comes back.
		return line.Trim ().Substring (line.Trim ().IndexOf (' ') + 1).Trim ();
	}

	static KeyCode Key (string name) {
		// The name is case-insensitive, e.g. "space" or "Space". An unknown name makes Enum.Parse
		// throw.
		return (KeyCode)Enum.Parse (typeof (KeyCode), name, true);
	}

	// Active objects as a tree, or the named object's subtree.
	public static string Dump (string name) {
		StringBuilder b = new StringBuilder ();
		b.AppendFormat (inv, "scene {0} frame {1} time {2:F2} timeScale {3}\n", SceneManager.GetActiveScene ().name, Engine.frameCount, Time.time, Time.timeScale);
		foreach (GameObject go in Engine.SceneObjects ())
			if (go.activeInHierarchy && (name == null ? go.transform.parent == null : go.name == name))
				Dump (go, "", b);
		return b.ToString ();
	}

	static void Dump (GameObject go, string indent, StringBuilder b) {
		Transform t = go.transform;
		b.Append (indent).Append (go.name);
		// Untagged objects are printed without a tag.
		if (go.tag != "Untagged")
			b.Append (" [").Append (go.tag).Append (']');
		b.Append (" pos").Append (t.position).Append (" rot").Append (t.eulerAngles);
		Text text = go.GetComponent<Text> ();
		if (text != null)
			b.Append (" text=\"").Append (text.text).Append ('"');
		Image image = go.GetComponent<Image> ();
		if (image != null)
			b.AppendFormat (inv, " fill={0:F2} color={1}", image.fillAmount, image.color);
		else if (go.GetComponent<Graphic> () != null)
			b.Append (" color=").Append (go.GetComponent<Graphic> ().color);
		Renderer r = go.GetComponent<Renderer> ();
		Material m = r != null ? r.sharedMaterial : null;
		if (m != null) {
			b.Append (" material=").Append (m.name);
			if (m.mainTexture != null)
				b.Append (" texture=").Append (m.mainTexture.name);
		}
		MeshFilter mf = go.GetComponent<MeshFilter> ();
		if (mf != null && mf.sharedMesh != null)
			b.AppendFormat (" mesh={0}v/{1}t", mf.sharedMesh.vertexCount, mf.sharedMesh.triangles.Length / 3);
		ParticleSystem particles = go.GetComponent<ParticleSystem> ();
		if (particles != null)
			b.Append (particles.isPlaying ? " particles=playing" : " particles=stopped");
		Light light = go.GetComponent<Light> ();
		if (light != null)
			b.AppendFormat (inv, " intensity={0:F2}", light.intensity);
		b.Append ('\n');
		foreach (Transform child in t)
			if (child.gameObject.activeSelf)
				Dump (child.gameObject, indent + "  ", b);
	}
}
