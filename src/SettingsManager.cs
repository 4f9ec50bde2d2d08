/*
 * Picks the game service from the running platform: Android gives Google Play Game Services, and
 * any other platform gives Game Center.
 */
using UnityEngine;

public class SettingsManager : MonoBehaviour {

	public enum GameService {
		GooglePlayGameServices,
		GameCenter
	}

	public static SettingsManager Get () {
		return SbManagerProvider.Get<SettingsManager>();
	}

	// Game Center is only served on Apple devices.
	public GameService CurrentGameService {
		get { return Application.platform == RuntimePlatform.Android ? GameService.GooglePlayGameServices : GameService.GameCenter; }
	}
}
