// Stand-in for Unity's Application, PlayerPrefs and Debug: printed lines instead of a device,
// prefs kept in a file in persistentDataPath, screenshots written as blank PNG files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>
		/// The folder sits under the host's temporary path in this stub, unlike Unity, which gives
		/// a per-application folder on the device.
		/// </summary>
		static string dataPath = Path.Combine (Path.GetTempPath (), "UnityStandIn");

		// Stand-in only: the host may point it at its own folder.
		public static string persistentDataPath {
			get {
				Directory.CreateDirectory (dataPath);
				return dataPath;
			}
			set {
				dataPath = value;
				PlayerPrefs.Unload ();
			}
		}

		public static void Quit () {
			Engine.Print ("Application.Quit");
			Engine.quitRequested = true;
		}

		/// <summary>
		/// Nothing is opened in this stub, unlike Unity, which hands the URL to the device's
		/// browser or handler.
		/// </summary>
		public static void OpenURL (string url) {
			Engine.Print ("OpenURL " + url);
		}

		// Written at the end of the frame, as on a device.
		public static void CaptureScreenshot (string filename) {
			string path = Path.IsPathRooted (filename) ? filename : Path.Combine (persistentDataPath, filename);
			Action write = null;
			write = () => {
				Engine.EndOfFrame -= write;
				File.WriteAllBytes (path, BlankPng (Screen.width, Screen.height));
				Engine.Print ("screenshot " + path);
			};
			Engine.EndOfFrame += write;
		}

		/// <summary>
		/// Every pixel row is zero, so the PNG is a black image of Screen.width by Screen.height,
		/// unlike Unity, which saves the rendered frame.
		/// </summary>
		static byte[] BlankPng (int width, int height) {
			MemoryStream png = new MemoryStream ();
			png.Write (new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			BigEndian (header, 0, width);
			BigEndian (header, 4, height);
			header [8] = 8;
			header [9] = 2;
			Chunk (png, "IHDR", header);
			MemoryStream pixels = new MemoryStream ();
			using (ZLibStream z = new ZLibStream (pixels, CompressionLevel.Optimal, true)) {
				byte[] row = new byte[1 + width * 3];
				for (int y = 0; y < height; y++)
					z.Write (row, 0, row.Length);
			}
			Chunk (png, "IDAT", pixels.ToArray ());
			Chunk (png, "IEND", new byte[0]);
			return png.ToArray ();
		}

		static void BigEndian (byte[] b, int at, int value) {
			b [at] = (byte)(value >> 24);
			b [at + 1] = (byte)(value >> 16);
			b [at + 2] = (byte)(value >> 8);
			b [at + 3] = (byte)value;
		}

		static void Chunk (Stream s, string type, byte[] data) {
			byte[] b = new byte[12 + data.Length];
			BigEndian (b, 0, data.Length);
			Encoding.ASCII.GetBytes (type, 0, 4, b, 4);
			Array.Copy (data, 0, b, 8, data.Length);
			uint crc = 0xffffffff;
			for (int i = 4; i < 8 + data.Length; i++) {
				crc ^= b [i];
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
			}
			BigEndian (b, 8 + data.Length, (int)~crc);
			s.Write (b, 0, b.Length);
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath {
			get { return Path.Combine (Application.persistentDataPath, "PlayerPrefs.txt"); }
		}

		internal static void Unload () {
			values = null;
		}

		static Dictionary<string, string> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, string> ();
					if (File.Exists (FilePath))
						foreach (string line in File.ReadAllLines (FilePath)) {
							int tab = line.IndexOf ('\t');
							if (tab > 0)
								values [Unescape (line.Substring (0, tab))] = Unescape (line.Substring (tab + 1));
						}
				}
				return values;
			}
		}

		static string Escape (string s) {
			return s.Replace ("\\", "\\\\").Replace ("\t", "\\t").Replace ("\n", "\\n");
		}

		static string Unescape (string s) {
			StringBuilder b = new StringBuilder ();
			for (int i = 0; i < s.Length; i++) {
				if (s [i] == '\\' && i + 1 < s.Length) {
					i++;
					b.Append (s [i] == 't' ? '\t' : s [i] == 'n' ? '\n' : s [i]);
				} else
					b.Append (s [i]);
			}
			return b.ToString ();
		}

		// Each value is stored with its type letter, so a key read as another type gives the default.
		static void Set (string key, char type, string value) {
			Values [key] = type + value;
			Save ();
		}

		static string Get (string key, char type) {
			string v;
			return Values.TryGetValue (key, out v) && v.Length > 0 && v [0] == type ? v.Substring (1) : null;
		}

		public static void SetInt (string key, int value) {
			Set (key, 'i', value.ToString (CultureInfo.InvariantCulture));
		}

		public static void SetFloat (string key, float value) {
			Set (key, 'f', value.ToString ("R", CultureInfo.InvariantCulture));
		}

		public static void SetString (string key, string value) {
			Set (key, 's', value);
		}

		public static int GetInt (string key, int defaultValue = 0) {
			string v = Get (key, 'i');
			return v == null ? defaultValue : int.Parse (v, CultureInfo.InvariantCulture);
		}

		public static float GetFloat (string key, float defaultValue = 0f) {
			string v = Get (key, 'f');
			return v == null ? defaultValue : float.Parse (v, CultureInfo.InvariantCulture);
		}

		public static string GetString (string key, string defaultValue = "") {
			string v = Get (key, 's');
			return v == null ? defaultValue : v;
		}

		public static bool HasKey (string key) {
			return Values.ContainsKey (key);
		}

		public static void DeleteAll () {
			Values.Clear ();
			Save ();
		}

		public static void Save () {
			StringBuilder b = new StringBuilder ();
			foreach (KeyValuePair<string, string> kv in Values)
				b.Append (Escape (kv.Key)).Append ('\t').Append (Escape (kv.Value)).Append ('\n');
			File.WriteAllText (FilePath, b.ToString ());
		}

		// Stand-in only: every saved value, for the host's prefs command.
		public static SortedDictionary<string, string> All () {
			SortedDictionary<string, string> all = new SortedDictionary<string, string> (StringComparer.Ordinal);
			foreach (KeyValuePair<string, string> kv in Values)
				all [kv.Key] = kv.Value.Substring (1);
			return all;
		}
	}

	public static class Debug
	{
		public static void Log (object message) {
			Engine.Print (message == null ? "Null" : message.ToString ());
		}

		public static void LogWarning (object message) {
			Engine.Print ("Warning: " + message);
		}

		public static void LogError (object message) {
			Engine.Print ("Error: " + message);
		}

		/// <summary>
		/// Only the type, message and first stack frame are printed, unlike Unity's console, which
		/// keeps the whole trace.
		/// </summary>
		public static void LogException (Exception exception) {
			Engine.Print ("Exception: " + exception.GetType ().Name + ": " + exception.Message + " " + FirstFrame (exception));
		}

		static string FirstFrame (Exception e) {
			string trace = e.StackTrace ?? "";
			int end = trace.IndexOf ('\n');
			return (end < 0 ? trace : trace.Substring (0, end)).Trim ();
		}
	}
}
