// Stand-in for Unity's audio: clips, sources and the listener. There is no sound device: every
// sound started prints one line `audio: <clip name>`.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		[NonSerialized] bool playing, paused;
		[NonSerialized] float endTime;

		// A clip that does not loop ends after its length (scaled time).
		public bool isPlaying {
			get { return playing && !paused && (loop || Time.time < endTime); }
		}

		static void Started (AudioClip clip) {
			Engine.Print ("audio: " + clip.name);
		}

		public void Play () {
			if (clip == null || !isActiveAndEnabled)
				return;
			playing = true;
			paused = false;
			endTime = Time.time + clip.length / Mathf.Abs (pitch);
			Started (clip);
		}

		public void Pause () {
			if (!isPlaying)
				return;
			paused = true;
			endTime -= Time.time;
		}

		// Goes on from where Pause left the clip.
		public void UnPause () {
			if (!paused)
				return;
			paused = false;
			endTime += Time.time;
		}

		public void Stop () {
			playing = paused = false;
		}

		public void PlayOneShot (AudioClip clip, float volumeScale = 1f) {
			if (clip != null && isActiveAndEnabled)
				Started (clip);
		}

		// A temporary object plays the clip and goes when it ends.
		public static void PlayClipAtPoint (AudioClip clip, Vector3 position, float volume = 1f) {
			if (clip == null)
				return;
			GameObject go = new GameObject ("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource> ();
			source.clip = clip;
			source.volume = volume;
			source.Play ();
			Destroy (go, clip.length);
		}
	}

	public class AudioListener : Behaviour
	{
		public static bool pause;
		public static float volume = 1f;

		static AudioListener () {
			Engine.OnReset += () => {
				pause = false;
				volume = 1f;
			};
		}
	}
}
