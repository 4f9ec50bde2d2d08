using UnityEngine;

/// <summary>
/// Submits scores to the leaderboards through Unity's Social API while the player is logged in.
/// </summary>
public class LeaderboardManager : MonoBehaviour {

	public static LeaderboardManager Get() {
		return SbManagerProvider.Get<LeaderboardManager>();
	}

	public void SubmitScore(string id, int value) {
		if (GameServiceManager.Get().loggedIn) {
			Social.ReportScore(value, id, success => { });
		}
	}
}
