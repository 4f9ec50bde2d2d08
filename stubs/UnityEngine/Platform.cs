// Stand-in for Unity's engine (not Unity itself): time, input fed by Engine, the phone (Application,
// Screen), logging, PlayerPrefs kept in a file, Resources from the game's Resources folder, sound
// that prints what would play, and Social as a local sign-in that keeps what is reported.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {

	/// <summary>
	/// Time, input and screen read values that Engine sets, and phone services only print or store
	/// locally.
	/// </summary>
	public static class Time {
		public static float time { get { return (float)Engine.time; } }
		public static float deltaTime { get { return Engine.deltaTime; } }
		public static int frameCount { get { return (int)Engine.frame; } }
		public static float timeScale = 1f;
	}

	public enum TouchPhase {
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch {
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode {
		Escape = 27
	}

	public static class Input {
		internal static Touch[] currentTouches = new Touch[0];
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static int touchCount { get { return currentTouches.Length; } }
		public static Touch[] touches { get { return (Touch[])currentTouches.Clone(); } }
		public static Touch GetTouch(int index) { return currentTouches[index]; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
	}

	public enum RuntimePlatform {
		Android = 11
	}

	public static class Application {
		/// <summary>
		/// This is fixed to Android on every machine, unlike Unity, which reports the platform that
		/// is actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		/// <summary>The scene loads at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.pendingScene = name; }

		public static void Quit() {
			Engine.Print("Application quit");
			Engine.QuitRequested = true;
		}

		/// <summary>
		/// This only prints the address; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Engine.Print("Open URL: " + url); }
	}

	public static class Screen {
		public static int width { get { return Engine.screenWidth; } }
		public static int height { get { return Engine.screenHeight; } }
		public static float dpi { get { return Engine.screenDpi; } }
	}

	public static class Debug {
		public static void Log(object message) { Engine.Print(Convert.ToString(message, CultureInfo.InvariantCulture)); }
		public static void LogWarning(object message) { Engine.Print("Warning: " + message); }
		public static void LogError(object message) { Engine.Print("Error: " + message); }

		public static void LogException(Exception exception) {
			Engine.Exceptions.Add(exception);
			Engine.Print("Exception: " + exception);
		}
	}

	/// <summary>Kept in Engine.PlayerPrefsFile, written on every change, so values outlive a restart.</summary>
	public static class PlayerPrefs {
		private static Dictionary<string, string> values;

		private static Dictionary<string, string> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, string>();
					if (File.Exists(Engine.PlayerPrefsFile)) {
						foreach (string line in File.ReadAllLines(Engine.PlayerPrefsFile)) {
							string[] parts = line.Split('\t');
							if (parts.Length == 2) {
								values[Uri.UnescapeDataString(parts[0])] = Uri.UnescapeDataString(parts[1]);
							}
						}
					}
				}
				return values;
			}
		}

		internal static void Unload() { values = null; }

		private static void Set(string key, string value) {
			Values[key] = value;
			Save();
		}

		public static void Save() {
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(Engine.PlayerPrefsFile)));
			File.WriteAllLines(Engine.PlayerPrefsFile, Values.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value)));
		}

		private static string Get(string key) { string v; return Values.TryGetValue(key, out v) ? v : null; }

		/// <summary>
		/// Ints are stored as text, so GetFloat reads an int key as a number, whereas Unity keeps
		/// each type apart and gives the default.
		/// </summary>
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, value); }

		public static int GetInt(string key, int defaultValue = 0) {
			int v;
			return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f) {
			float v;
			return float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "") { return Get(key) ?? defaultValue; }
	}

	public class TextAsset : Object {
		private readonly string content;

		internal TextAsset(string name, string content) {
			m_Name = name;
			this.content = content;
		}

		public string text { get { return content; } }
	}

	/// <summary>Text assets from the Resources folder copied beside the game (src/Resources).</summary>
	public static class Resources {
		public static Object Load(string path) {
			// Only .txt files are looked up, so any other kind of asset loads as null, unlike
			// Unity's Resources.Load.
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path) + ".txt";
			return File.Exists(file) ? new TextAsset(Path.GetFileName(path), File.ReadAllText(file)) : null;
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
	}

	/// <summary>A blank clip: it has a name and no sound.</summary>
	public class AudioClip : Object {
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
			return new AudioClip { m_Name = name, length = (float)lengthSamples / frequency };
		}
	}

	/// <summary>Prints what would sound.</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public float volume = 1f;
		private bool playing;
		private double endTime;

		public bool isPlaying { get { return playing && (loop || Engine.time < endTime); } }

		public void Play() {
			if (clip == null) {
				return;
			}
			playing = true;
			endTime = Engine.time + clip.length;
			if (!mute && volume > 0f) {
				Engine.Print("Sound: " + clip.name + (loop ? " (loop)" : ""));
			}
		}

		public void Stop() {
			if (isPlaying && loop) {
				Engine.Print("Sound stopped: " + clip.name);
			}
			playing = false;
		}
	}

	/// <summary>A local sign-in: authenticating succeeds; reports made while signed in are kept and printed.</summary>
	public static class Social {
		private static readonly SocialPlatforms.LocalUser user = new SocialPlatforms.LocalUser();
		internal static readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
		internal static readonly Dictionary<string, long> scores = new Dictionary<string, long>();

		public static SocialPlatforms.ILocalUser localUser { get { return user; } }

		internal static void Reset() {
			user.authenticated = false;
			achievements.Clear();
			scores.Clear();
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			if (user.authenticated) {
				achievements[achievementID] = progress;
				Engine.Print("Social: achievement " + achievementID + " " + progress.ToString("0.##", CultureInfo.InvariantCulture) + "%");
			}
			if (callback != null) {
				callback(user.authenticated);
			}
		}

		public static void ReportScore(long score, string board, Action<bool> callback) {
			if (user.authenticated) {
				long best;
				scores[board] = scores.TryGetValue(board, out best) ? Math.Max(best, score) : score;
				Engine.Print("Social: score " + score + " on " + board);
			}
			if (callback != null) {
				callback(user.authenticated);
			}
		}

		public static void ShowAchievementsUI() {
			Engine.Print("Social: achievements" + string.Concat(achievements.Select(a => " [" + a.Key + " " + a.Value.ToString("0.##", CultureInfo.InvariantCulture) + "%]")));
		}

		public static void ShowLeaderboardUI() {
			Engine.Print("Social: leaderboards" + string.Concat(scores.Select(s => " [" + s.Key + " " + s.Value + "]")));
		}
	}
}

namespace UnityEngine.SocialPlatforms {

	public interface ILocalUser {
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	internal class LocalUser : ILocalUser {
		public bool authenticated { get; internal set; }
		public string userName { get { return "Player"; } }

		public void Authenticate(Action<bool> callback) {
			authenticated = true;
			Engine.Print("Social: signed in as " + userName);
			if (callback != null) {
				callback(true);
			}
		}
	}
}

namespace UnityEngine.iOS {

	/// <summary>
	/// This enum is empty here, unlike Unity's, which lists device models.
	/// </summary>
	public enum DeviceGeneration {
	}
}
