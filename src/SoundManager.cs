using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays named sound effects through AudioSources on the manager's object; a source is reused once
/// its sound has ended. The clips are blank placeholders named after the sound.
/// </summary>
public class SoundManager : MonoBehaviour {

	private List<AudioSource> sources = new List<AudioSource>();
	// The id of the sound each source last played, at the source's index.
	private List<int> ids = new List<int>();
	private Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
	private int lastId;
	private bool on;

	public static SoundManager Get () {
		return SbManagerProvider.Get<SoundManager>();
	}

	// Starts as saved, so after a restart nothing sounds before the menu switches it.
	private void Awake () {
		on = PlayerStateManager.Get().settingsSound;
	}

	/// <summary>
	/// Returns the id for StopSound, or -1 when sound is switched off. A negative volume plays at
	/// full volume.
	/// </summary>
	public static int PlaySfx (string name, float volume = -1f) {
		return Get().Play(name, volume);
	}

	public static void StopSound (int id) {
		SoundManager manager = Get();
		int index = manager.ids.IndexOf(id);
		if (index >= 0) {
			manager.sources[index].Stop();
		}
	}

	/// <summary>
	/// Switching off also silences the sounds still playing.
	/// </summary>
	public void Switch (bool on) {
		this.on = on;
		if (!on) {
			foreach (AudioSource source in sources) {
				source.Stop();
			}
		}
	}

	private int Play (string name, float volume) {
		if (!on) {
			return -1;
		}
		int index = sources.FindIndex(source => !source.isPlaying);
		if (index < 0) {
			sources.Add(gameObject.AddComponent<AudioSource>());
			ids.Add(0);
			index = sources.Count - 1;
		}
		AudioClip clip;
		if (!clips.TryGetValue(name, out clip)) {
			clip = AudioClip.Create(name, 1, 1, 44100, false);
			clips[name] = clip;
		}
		sources[index].clip = clip;
		sources[index].volume = volume < 0f ? 1f : volume;
		sources[index].Play();
		ids[index] = ++lastId;
		return lastId;
	}
}
