using System;
using UnityEngine;

/// <summary>
/// Login and the game services' own screens, over Unity's Social API. Social has no logout, so the
/// session is kept here: after Logout the player counts as logged out until the next Login.
/// </summary>
public class GameServiceManager : MonoBehaviour {

	public static event Action<bool> onLoginChange;

	public bool loggedIn { get; private set; }

	public static GameServiceManager Get() {
		return SbManagerProvider.Get<GameServiceManager>();
	}

	public void Login() {
		Social.localUser.Authenticate(success => {
			loggedIn = success;
			if (onLoginChange != null) {
				onLoginChange(loggedIn);
			}
		});
	}

	public void Logout() {
		loggedIn = false;
		if (onLoginChange != null) {
			onLoginChange(false);
		}
	}

	/// <summary>
	/// Returns false, opening nothing, when not logged in.
	/// </summary>
	public bool openAchievements() {
		if (!loggedIn) {
			return false;
		}
		Social.ShowAchievementsUI();
		return true;
	}

	public void openHighscores() {
		Social.ShowLeaderboardUI();
	}
}
