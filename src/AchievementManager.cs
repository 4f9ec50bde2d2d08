using System;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Reports achievements through Unity's Social API while the player is logged in.
/// </summary>
public class AchievementManager : MonoBehaviour {

	public static AchievementManager Get() {
		return SbManagerProvider.Get<AchievementManager>();
	}

	public void Unlock(string id) {
		Report(id, 100.0);
	}

	/// <summary>
	/// Social takes a percentage, so the steps are counted here, kept in PlayerPrefs (also while
	/// logged out), against the total in the id's name: "500lives" is complete at 500 steps.
	/// </summary>
	public void Increment(string id, int steps) {
		string key = "achievementSteps_" + id;
		int count = PlayerPrefs.GetInt(key) + steps;
		PlayerPrefs.SetInt(key, count);
		int total = int.Parse(Regex.Match(id, @"^\d+").Value);
		Report(id, Math.Min(100.0, count * 100.0 / total));
	}

	private void Report(string id, double percent) {
		if (GameServiceManager.Get().loggedIn) {
			Social.ReportProgress(id, percent, success => { });
		}
	}
}
