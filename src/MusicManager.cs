using UnityEngine;

/// <summary>
/// Plays one looping tune at a time through an AudioSource on the manager's object. The clips are
/// blank placeholders named after the tune.
/// </summary>
public class MusicManager : MonoBehaviour {

	private AudioSource source;
	private bool on;

	public static MusicManager Get () {
		return SbManagerProvider.Get<MusicManager>();
	}

	// Starts as saved, so after a restart nothing sounds before the menu switches it.
	private void Awake () {
		on = PlayerStateManager.Get().settingsMusic;
	}

	/// <summary>
	/// Replaces the tune playing; does nothing while music is switched off.
	/// </summary>
	public static void PlayMusic (string name) {
		MusicManager manager = Get();
		if (!manager.on) {
			return;
		}
		if (manager.source == null) {
			manager.source = manager.gameObject.AddComponent<AudioSource>();
			manager.source.loop = true;
		}
		manager.source.clip = AudioClip.Create(name, 1, 1, 44100, false);
		manager.source.Play();
	}

	public static void StopMusic () {
		MusicManager manager = Get();
		if (manager.source != null) {
			manager.source.Stop();
		}
	}

	/// <summary>
	/// Switching off stops the tune; switching on plays nothing until the next PlayMusic.
	/// </summary>
	public void Switch (bool on) {
		this.on = on;
		if (!on) {
			StopMusic();
		}
	}
}
