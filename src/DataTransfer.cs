using System.Collections.Generic;

/// <summary>
/// Values handed from one scene to the next, kept in memory only. An unset key reads as 0 or false.
/// </summary>
public static class DataTransfer {

	private static Dictionary<string, object> values = new Dictionary<string, object>();

	public static void Set (string key, int value) {
		values[key] = value;
	}

	public static void Set (string key, float value) {
		values[key] = value;
	}

	public static void Set (string key, bool value) {
		values[key] = value;
	}

	public static int GetInt (string key) {
		return Get<int>(key);
	}

	public static float GetFloat (string key) {
		return Get<float>(key);
	}

	public static bool GetBool (string key) {
		return Get<bool>(key);
	}

	public static void UnsetBool (string key) {
		values.Remove(key);
	}

	private static T Get<T> (string key) {
		object value;
		return values.TryGetValue(key, out value) && value is T ? (T)value : default(T);
	}
}
