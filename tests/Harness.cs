// Runs a scene of the host example in this process, as `dotnet run --project host -- SCENE` would:
// a fresh engine, a fresh prefs folder (unless one is given), the printed lines captured.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public sealed class HostRun : IDisposable
{
	readonly StringWriter output = new StringWriter ();
	readonly TextWriter console = Console.Out;
	public readonly string data;

	public HostRun (string scene, string data = null) {
		this.data = data ?? Directory.CreateTempSubdirectory ("standin").FullName;
		Console.SetOut (output);
		Engine.Reset ();
		Application.persistentDataPath = this.data;
		Program.Start (scene);
	}

	// Typed commands, as on the host's stdin.
	public HostRun Do (params string[] commands) {
		foreach (string c in commands)
			Program.Run (c);
		return this;
	}

	public string Output {
		get { return output.ToString (); }
	}

	public static T Find<T> (string name) where T : Component {
		GameObject go = GameObject.Find (name);
		return go == null ? null : go.GetComponent<T> ();
	}

	public void Dispose () {
		Console.SetOut (console);
	}
}
