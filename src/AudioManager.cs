using UnityEngine;

/// <summary>
/// Persistent sound player on the object named _AudioManager: one clip per sound effect, played
/// as one-shots, and one looping clip per music state.
/// </summary>
public class AudioManager : MonoBehaviour {
	public static AudioManager instance = null;

	public AudioSource audioSource;

	public AudioClip startGame;
	public AudioClip buySuccess;
	public AudioClip errorMessage;
	public AudioClip guiTap;

	public AudioClip inGameMusic;

	void Awake () {
		if(instance == null) instance = this;
		else if(instance != this) Destroy(gameObject);

		DontDestroyOnLoad(gameObject);
	}

	public void PlaySoundEffect (SoundEffects effect) {
		AudioClip clip = null;
		switch(effect) {
		case SoundEffects.StartGame: clip = startGame; break;
		case SoundEffects.BuySuccess: clip = buySuccess; break;
		case SoundEffects.ErrorMessage: clip = errorMessage; break;
		case SoundEffects.GUITapSoundEffect: clip = guiTap; break;
		}
		audioSource.PlayOneShot(clip);
	}

	public void PlayBackgroundMusic (MusicState state) {
		AudioClip clip = null;
		switch(state) {
		case MusicState.InGame: clip = inGameMusic; break;
		}
		audioSource.clip = clip;
		audioSource.loop = true;
		audioSource.Play();
	}

	public void StopBackgroundMusic () {
		audioSource.Stop();
	}

	/// <summary>
	/// Leaves exactly one enabled AudioListener: the main camera's if it has one, else the first
	/// found, else a new one on this object.
	/// </summary>
	public void RefreshAudioListener () {
		AudioListener[] listeners = FindObjectsOfType<AudioListener>();
		AudioListener keep = Camera.main ? Camera.main.GetComponent<AudioListener>() : null;
		if(keep == null && listeners.Length > 0)
			keep = listeners[0];
		if(keep == null)
			keep = gameObject.AddComponent<AudioListener>();
		foreach(AudioListener listener in listeners)
			listener.enabled = listener == keep;
		keep.enabled = true;
	}
}
