using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's settings and top lists, read from and written to PlayerPrefs at once, so they
/// outlive a restart.
/// </summary>
public class PlayerStateManager : MonoBehaviour {

	// Entries kept in each top list.
	private const int highscoreLength = 5;

	public static PlayerStateManager Get () {
		return SbManagerProvider.Get<PlayerStateManager>();
	}

	public bool settingsSound {
		get { return GetFlag("settingsSound", true); }
		set { SetFlag("settingsSound", value); }
	}

	public bool settingsMusic {
		get { return GetFlag("settingsMusic", true); }
		set { SetFlag("settingsMusic", value); }
	}

	public bool rightHanded {
		get { return GetFlag("rightHanded", true); }
		set { SetFlag("rightHanded", value); }
	}

	public bool firstPlay {
		get { return GetFlag("firstPlay", true); }
		set { SetFlag("firstPlay", value); }
	}

	public PlayerState.GameMode gameMode {
		get { return (PlayerState.GameMode)PlayerPrefs.GetInt("gameMode", (int)PlayerState.GameMode.Normal); }
		set {
			PlayerPrefs.SetInt("gameMode", (int)value);
			PlayerPrefs.Save();
		}
	}

	public int maxScore {
		get { return Best("highscoreScore"); }
	}

	public int maxEnemies {
		get { return Best("highscoreEnemies"); }
	}

	public int SetMaxEnemies (int value) {
		return AddToHighscore("highscoreEnemies", value);
	}

	public int SetMaxScore (int value) {
		return AddToHighscore("highscoreScore", value);
	}

	public int SetMaxStreak (int value) {
		return AddToHighscore("highscoreStreak", value);
	}

	public int SetMaxTime (int value) {
		return AddToHighscore("highscoreTime", value);
	}

	public List<HighScoreEntry> GetEnemyHighscore () {
		return GetHighscore("highscoreEnemies");
	}

	public List<HighScoreEntry> GetTimeHighscore () {
		return GetHighscore("highscoreTime");
	}

	public List<HighScoreEntry> GetStreakHighscore () {
		return GetHighscore("highscoreStreak");
	}

	public List<HighScoreEntry> GetScoreHighscore () {
		return GetHighscore("highscoreScore");
	}

	private bool GetFlag (string key, bool defaultValue) {
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
	}

	private void SetFlag (string key, bool value) {
		PlayerPrefs.SetInt(key, value ? 1 : 0);
		PlayerPrefs.Save();
	}

	private int Best (string key) {
		List<HighScoreEntry> entries = GetHighscore(key);
		return entries.Count > 0 ? entries[0].value : 0;
	}

	/// <summary>
	/// The list is kept best first as comma separated values, e.g. "120,80,80".
	/// </summary>
	private List<HighScoreEntry> GetHighscore (string key) {
		List<HighScoreEntry> entries = new List<HighScoreEntry>();
		foreach (string value in PlayerPrefs.GetString(key, "").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)) {
			entries.Add(new HighScoreEntry { value = int.Parse(value) });
		}
		return entries;
	}

	/// <summary>
	/// Returns the place the value takes in the list: 1 for a new record, 0 when it does not get in.
	/// A value goes below the entries it only ties, so equalling the record is no new record, and
	/// zero or less never gets in (a round without kills is no record).
	/// </summary>
	private int AddToHighscore (string key, int value) {
		if (value <= 0) {
			return 0;
		}
		List<HighScoreEntry> entries = GetHighscore(key);
		int index = entries.FindIndex(entry => entry.value < value);
		if (index < 0) {
			index = entries.Count;
		}
		if (index >= highscoreLength) {
			return 0;
		}
		entries.Insert(index, new HighScoreEntry { value = value });
		if (entries.Count > highscoreLength) {
			entries.RemoveAt(highscoreLength);
		}
		PlayerPrefs.SetString(key, string.Join(",", entries.ConvertAll(entry => entry.value.ToString()).ToArray()));
		PlayerPrefs.Save();
		return index + 1;
	}
}
