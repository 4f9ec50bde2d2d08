using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// English texts by key from Resources/strings.txt, loaded once: one `KEY=Text` a line, lines
/// starting with # are comments. Placeholders such as {waveNumber} are filled from SetReplacement.
/// </summary>
public static class Localizer {

	private static Dictionary<string, string> texts;
	private static Dictionary<string, string> replacements = new Dictionary<string, string>();

	/// <summary>
	/// A missing key logs a warning and returns the key itself, so the gap shows on screen.
	/// </summary>
	public static string Get (string key, bool fillReplacements) {
		if (texts == null) {
			Load();
		}
		string text;
		if (!texts.TryGetValue(key, out text)) {
			Debug.LogWarning("Localizer: no text for " + key);
			return key;
		}
		if (fillReplacements) {
			foreach (KeyValuePair<string, string> replacement in replacements) {
				text = text.Replace("{" + replacement.Key + "}", replacement.Value);
			}
		}
		return text;
	}

	public static void SetReplacement (string name, string value) {
		replacements[name] = value;
	}

	private static void Load () {
		texts = new Dictionary<string, string>();
		TextAsset file = Resources.Load<TextAsset>("strings");
		foreach (string line in file.text.Split('\n')) {
			string entry = line.Trim();
			int separator = entry.IndexOf('=');
			if (separator > 0 && !entry.StartsWith("#")) {
				texts[entry.Substring(0, separator).Trim()] = entry.Substring(separator + 1).Trim();
			}
		}
	}
}
