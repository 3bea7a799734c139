// Stand-in for Unity's rendering assets and components without pixels: Shader, Material, Texture,
// Texture2D, Renderer, MeshRenderer, Light, ParticleSystem, Animator, and Resources, which gives
// blank placeholders because the art is missing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader> ();

		// Every shader is there: the same name gives the same shader.
		public static Shader Find (string name) {
			Shader s;
			if (!shaders.TryGetValue (name, out s))
				shaders [name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = Vector2.one;

		public Material (Shader shader) {
			this.shader = shader;
		}

		public void CopyPropertiesFromMaterial (Material source) {
			color = source.color;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
		}
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	// A blank texture: its pixels are not kept.
	public class Texture2D : Texture
	{
		public Texture2D (int width, int height) {
			this.width = width;
			this.height = height;
		}

		public Texture2D (int width, int height, TextureFormat format, bool mipChain) : this (width, height) {
		}

		public Vector2 texelSize {
			get { return new Vector2 (1f / width, 1f / height); }
		}

		// There is no frame buffer to read, nor a GPU copy to update.
		public void ReadPixels (Rect source, int destX, int destY) {
		}

		public void Apply () {
		}
	}

	// No per-renderer copy: material returns the material that was set.
	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] list = new Material[0];

		public Material[] sharedMaterials {
			get { return (Material[])list.Clone (); }
			set { list = value == null ? new Material[0] : (Material[])value.Clone (); }
		}

		public Material[] materials {
			get { return sharedMaterials; }
			set { sharedMaterials = value; }
		}

		public Material sharedMaterial {
			get { return list.Length > 0 ? list [0] : null; }
			set {
				if (list.Length == 0)
					list = new Material[1];
				list [0] = value;
			}
		}

		public Material material {
			get { return sharedMaterial; }
			set { sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Light : Behaviour
	{
		float brightness = 1f;
		public Color color = Color.white;

		// Never below 0, as in Unity.
		public float intensity {
			get { return brightness; }
			set { brightness = Mathf.Max (0f, value); }
		}
	}

	// No particles are simulated; only whether it plays.
	public class ParticleSystem : Component
	{
		[NonSerialized] bool playing;

		public bool isPlaying {
			get { return playing; }
		}

		public void Play () {
			playing = true;
		}

		public void Stop () {
			playing = false;
		}

	}

	// Parameters only; there are no animation clips.
	public class Animator : Behaviour
	{
		[NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool> ();

		public void SetBool (string name, bool value) {
			bools [name] = value;
		}

	}

	// The art is missing: each path gives a blank placeholder of the asked type, named after the
	// path's last part, the same object every time.
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object> ();

		static Resources () {
			Engine.OnReset += loaded.Clear;
		}

		public static T Load<T> (string path) where T : Object {
			return (T)Load (path, typeof (T));
		}

		static Object Load (string path, Type type) {
			Object asset;
			string key = type.FullName + ":" + path;
			if (loaded.TryGetValue (key, out asset))
				return asset;
			string name = path.Substring (path.LastIndexOf ('/') + 1);
			if (type == typeof (Texture))
				asset = new Texture2D (4, 4);
			else
				asset = (Object)Activator.CreateInstance (type, true);
			asset.name = name;
			return loaded [key] = asset;
		}
	}
}
