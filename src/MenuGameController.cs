/*
 * Drives the main menu scene. Start requests a bottom banner ad, sets up install tracking, applies
 * saved audio, handedness and mode settings to the UI, and subscribes to button, login and
 * back-button events that OnDestroy removes again. Every menu button reports a string id, and
 * OnBtnClick switches on it to swap active panels, flip settings held by PlayerStateManager, or
 * load a scene after the fade. A request for achievements made while logged out is kept in
 * navigateToAfterLogin so OnLoginChange can open it once login succeeds.
 */
using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;


public class MenuGameController : MonoBehaviour {

    /// <summary>
    /// Which game service screen to open once a login completes; None means nothing is pending.
    /// </summary>
    private enum GameServiceFunction {
        None,
        HighScores,
        Achievements
    }
    /// <summary>
    /// Set when opening achievements fails, and cleared by OnLoginChange after any successful
    /// login, whether or not a screen was opened.
    /// </summary>
    private GameServiceFunction navigateToAfterLogin = GameServiceFunction.None;

	public Transform startMenu;
	public Transform mainMenu;
	public Transform gameStatsMenu;
	public Transform creditsMenu;

	public Transform titleTaglineMain;
	public Transform titleTaglineCredits;

	public MainButtonSwitchAlpha buttonMusic;
	public MainButtonSwitchAlpha buttonSound;
	public Transform buttonPlay;

	public Transform fadePlane;
	public TextMesh handednessButton;

    /// <summary>
    /// Overwritten in Start with the ColorFade duration on fadePlane, so a scene load waits exactly
    /// as long as the fade.
    /// </summary>
    public float fadeDuration;

	private PlayerStateManager playerStateManager;
    private GameServiceManager gameServiceManager;

	public GongShake shakeGong;

	// Achievements

	public MainButton achievementTextButton;
	public GameObject achievementUnderline;
	public Material achievementInactiveMaterial;
	public GameObject achievementComingSoon;

	public MenuHighscoreScreen highscoreScreen;
	public MenuHelpScreen helpScreen;

	private void Start () {

		RequestBanner();
		InitAppsFlyer();

		// Both button kinds feed the same handler, so their ids share one namespace.
		MainButton.onActivate += OnBtnClick;
		DifficultyButton.onActivate += OnBtnClick;

        fadeDuration = fadePlane.GetComponent<ColorFade>().fadeDuration;
        MusicManager.PlayMusic("music_menu_loop");

		playerStateManager = PlayerStateManager.Get();
        gameServiceManager = GameServiceManager.Get();

		// SoundManager these settings and set the UI accordingly
		SoundManager.Get().Switch(playerStateManager.settingsSound);
		MusicManager.Get().Switch(playerStateManager.settingsMusic);

        UpdateAudioButtons();
        UpdateHandedness();

		// Rotate button to Zen mode
		if(playerStateManager.gameMode != PlayerState.GameMode.Normal) {
			// Any mode other than Normal starts with the play button turned half way round,
			// matching the half turn made on every mode switch in OnBtnClick.
			buttonPlay.transform.Rotate(Vector3.up, 180f);
		}

		// Check if showStats at start
		if (DataTransfer.GetBool("showStats")) {
			// Coming back from a game counts as having played, so the next start passes
			// showTutorial as false; the flag is unset so a later menu load opens the main menu.
			playerStateManager.firstPlay = false;
			DataTransfer.UnsetBool("showStats");
			mainMenu.gameObject.SetActive(false);
			// Activating this panel runs StatController.OnEnable, which records the run's results
			// and starts the reveal animation.
			gameStatsMenu.gameObject.SetActive(true);
		}

        GameServiceManager.onLoginChange += OnLoginChange;

        AndroidButtonEvent.onBackButtonPressed += ExitGame;
	}

    private void ExitGame() {
        // Added per alert and removed by ExitGameConfirm on the first answer.
        NativeAlert.onButtonPressed += ExitGameConfirm;
        NativeAlert.Show(Localizer.Get("EXIT_GAME_CONFIRMATION_TITLE", true), Localizer.Get("EXIT_GAME_CONFIRMATION_TEXT", true), Localizer.Get("EXIT_GAME_CONFIRMATION_CONFIRM", true), Localizer.Get("EXIT_GAME_CONFIRMATION_CANCEL", true));
    }

    private void ExitGameConfirm(string buttonText) {
        NativeAlert.onButtonPressed -= ExitGameConfirm;
        // The alert reports the pressed button by its label, so it is compared with the same
        // localized string given to Show; any other label just closes the alert.
        if (buttonText == Localizer.Get("EXIT_GAME_CONFIRMATION_CONFIRM", true)) {
            Application.Quit();
        }
    }

    /// <summary>
    /// Opens the screen asked for before logging in; a logout leaves any pending request untouched.
    /// </summary>
    void OnLoginChange(bool loggedIn) {
        if(loggedIn) {
            switch (navigateToAfterLogin) {
                case GameServiceFunction.HighScores:
                    gameServiceManager.openHighscores();
                    break;
                case GameServiceFunction.Achievements:
                    gameServiceManager.openAchievements();
                    break;
            }

            navigateToAfterLogin = GameServiceFunction.None;
        }
    }

    void UpdateAudioButtons() {
        UpdateMusicButton();
		UpdateSoundButton();
    }

    void UpdateMusicButton() {
        if(buttonMusic != null) {
			buttonMusic.SetState(playerStateManager.settingsMusic);
        }
    }

    void UpdateSoundButton() {
        if(buttonSound != null) {
			buttonSound.SetState(playerStateManager.settingsSound);
        }
    }

	void UpdateHandedness(){
		// Builds MENU_MAIN_HANDEDNESS_RIGHT or MENU_MAIN_HANDEDNESS_LEFT from the current setting.
		string key = "MENU_MAIN_HANDEDNESS_" + (playerStateManager.rightHanded ? "RIGHT" : "LEFT");
        handednessButton.text = Localizer.Get(key, true);
	}

	/// <summary>
	/// Removes every static subscription made in Start; static events would otherwise keep calling
	/// this menu after it is destroyed.
	/// </summary>
	private void OnDestroy(){
        if (this.loadedBannerView != null) {
            this.loadedBannerView.Destroy();
        }
		MainButton.onActivate -= OnBtnClick;
		DifficultyButton.onActivate -= OnBtnClick;
		GameServiceManager.onLoginChange -= OnLoginChange;
        AndroidButtonEvent.onBackButtonPressed -= ExitGame;
    }

	/// <summary>
	/// Ids not listed here fall through with no effect, which leaves them to other listeners such
	/// as MenuHighscoreScreen.
	/// </summary>
	private void OnBtnClick (string buttonId) {
		switch (buttonId){
			case "start":
				// The fade plane is shown and the level loads after fadeDuration, so the switch
				// happens when the fade ends.
				fadePlane.gameObject.SetActive(true);
				switch (playerStateManager.gameMode) {
					case PlayerState.GameMode.Zen:
						StartCoroutine(LoadLevel(fadeDuration, "ZenScene"));
						break;
					default:
                        // Every mode other than Zen goes here and passes firstPlay on as
                        // showTutorial.
                        DataTransfer.Set("showTutorial", playerStateManager.firstPlay);
						StartCoroutine(LoadLevel(fadeDuration, "GameScene"));
						if(shakeGong) {
							shakeGong.Shake();
						}
						break;
				}
				break;

			case "credits":
				// All five panels must be assigned; if one is missing the click does nothing
				// instead of leaving a half-switched menu.
				if (creditsMenu && mainMenu && startMenu && titleTaglineMain && titleTaglineCredits){
					mainMenu.gameObject.SetActive(false);
					startMenu.gameObject.SetActive(false);
					titleTaglineMain.gameObject.SetActive(false);
					creditsMenu.gameObject.SetActive(true);
					titleTaglineCredits.gameObject.SetActive(true);
				}
				break;

			case "closeCredits":
				if (creditsMenu && mainMenu && startMenu && titleTaglineMain && titleTaglineCredits){
					creditsMenu.gameObject.SetActive(false);
					titleTaglineCredits.gameObject.SetActive(false);
					mainMenu.gameObject.SetActive(true);
					startMenu.gameObject.SetActive(true);
					titleTaglineMain.gameObject.SetActive(true);
				}
				break;

			case "skipGameStatsAnim":
				if (mainMenu && gameStatsMenu){
					// StatController gives the close button this id while its reveal runs, so a
					// first press finishes the animation and a second press closes.
					gameStatsMenu.GetComponent<StatController>().SkipAnimation();
				}
				break;

			case "closeGameStats":
				if (mainMenu && gameStatsMenu){
					gameStatsMenu.gameObject.SetActive(false);
					mainMenu.gameObject.SetActive(true);
				}
				break;

			case "toggleMusic":
				playerStateManager.settingsMusic = !playerStateManager.settingsMusic;
				MusicManager.Get().Switch(playerStateManager.settingsMusic);
                // Only switching music on restarts the menu loop; switching off relies on
                // MusicManager.Switch alone.
                if(playerStateManager.settingsMusic) {
                    MusicManager.PlayMusic("music_menu_loop");
                }
                UpdateMusicButton();

				break;

			case "toggleSound":
				playerStateManager.settingsSound = !playerStateManager.settingsSound;
				SoundManager.Get().Switch(playerStateManager.settingsSound);
				UpdateSoundButton();
				break;

			case "modeNext":
			case "modePrev":
				// With two modes, next and previous are the same toggle, and each turns the play
				// button a half turn to show the other mode.
				buttonPlay.transform.Rotate(Vector3.up, 180f);
				if (playerStateManager.gameMode == PlayerState.GameMode.Normal) {
					playerStateManager.gameMode = PlayerState.GameMode.Zen;
				} else {
					playerStateManager.gameMode = PlayerState.GameMode.Normal;
				}
				break;

			case "toggleHandedness":
				playerStateManager.rightHanded = !playerStateManager.rightHanded;
				UpdateHandedness();
				break;

			case "moregames":
                if(Application.platform == RuntimePlatform.Android) {
                    Application.OpenURL("market://search?q=pub:Galdavo+Studios&referrer=utm_source%3Dtouchofdeath%26utm_medium%3Dmoregames_button%26utm_campaign%3Dmoregames");
                }
				break;

			case "achievements":
                // A false result stores the request for OnLoginChange; on Android an alert also
                // offers a login, answered in OnGoogleLoginAlertButton.
                if(!gameServiceManager.openAchievements()) {
                    navigateToAfterLogin = GameServiceFunction.Achievements;
                    if(Application.platform == RuntimePlatform.Android) {
                        BindAlertListeners();
                        NativeAlert.Show(Localizer.Get("ACHIEVEMENTS_G+_LOGIN_NEEDED_TITLE", true), Localizer.Get("ACHIEVEMENTS_G+_LOGIN_NEEDED_TEXT", true), Localizer.Get("ACHIEVEMENTS_G+_LOGIN_NEEDED_LOGIN", true), Localizer.Get("ACHIEVEMENTS_G+_LOGIN_NEEDED_CANCEL", true));
                    }
                }
				break;

			case "highscore":
				mainMenu.gameObject.SetActive(false);
				startMenu.gameObject.SetActive(false);
				highscoreScreen.gameObject.SetActive(true);
				break;

			case "closeHighscore":
				mainMenu.gameObject.SetActive(true);
				startMenu.gameObject.SetActive(true);
				highscoreScreen.gameObject.SetActive(false);
				break;

			case "googlePlus":
                // When logged in, a logout confirmation appears only on Android with Google Play
                // Games Services selected; otherwise the press starts a login.
                if(gameServiceManager.loggedIn) {
                    if(Application.platform == RuntimePlatform.Android) {
                        if(SettingsManager.Get().CurrentGameService == SettingsManager.GameService.GooglePlayGameServices) {
                            BindAlertListeners();
                            NativeAlert.Show(Localizer.Get("G+_LOGOUT_TITLE", true), Localizer.Get("G+_LOGOUT_TEXT", true), Localizer.Get("G+_LOGOUT_CONFIRM", true), Localizer.Get("G+_LOGOUT_CANCEL", true));
                        }
                    }
                } else {
                    gameServiceManager.Login();
                }
                break;

			case "gamecenter":
                break;

			case "help":
				if (titleTaglineMain){
					titleTaglineMain.gameObject.SetActive(false);
				}
				mainMenu.gameObject.SetActive(false);
				startMenu.gameObject.SetActive(false);
				helpScreen.gameObject.SetActive(true);
				break;

			case "closeHelp":
				if (titleTaglineMain){
					titleTaglineMain.gameObject.SetActive(true);
				}
				mainMenu.gameObject.SetActive(true);
				startMenu.gameObject.SetActive(true);
				helpScreen.gameObject.SetActive(false);
				break;
		}
	}

	/// <summary>
	/// Music stops at once, then the named scene loads after delay seconds.
	/// </summary>
	private IEnumerator LoadLevel (float delay, string level){
		MusicManager.StopMusic();
		yield return new WaitForSeconds(delay);
        Application.LoadLevel(level);
	}

    private void BindAlertListeners() {
        NativeAlert.onButtonPressed += OnGoogleLoginAlertButton;
    }

    private void RemoveAlertListeners() {
        NativeAlert.onButtonPressed -= OnGoogleLoginAlertButton;
    }

	/// <summary>
	/// Serves both the logout and the login-needed alerts, so the pressed label is matched against
	/// each of their localized texts; the listener removes itself after any press.
	/// </summary>
	void OnGoogleLoginAlertButton (string text){
		if (text == Localizer.Get("G+_LOGOUT_CONFIRM", true)){
            gameServiceManager.Logout();
		}
        if(text == Localizer.Get("LEADERBOARDS_G+_LOGIN_NEEDED_LOGIN", true) || text == Localizer.Get("ACHIEVEMENTS_G+_LOGIN_NEEDED_LOGIN", true)) {
            gameServiceManager.Login();
        }
        RemoveAlertListeners();
	}

    private void InitAppsFlyer() {
        string appsFlyerKey = this.androidAppsFlyerKey;

        // Tracking is set up only when an Android key is assigned.
        if(appsFlyerKey != string.Empty) {
            AppsFlyer.setAppsFlyerKey(appsFlyerKey);
            AppsFlyer.setIsDebug(true);
            AppsFlyer.setAppID("com.galdavostudios.touchofdeathfree");

            AppsFlyer.init(appsFlyerKey);
        }

    }

    public GoogleMobileAds.Api.BannerView loadedBannerView;
    public string androidBannerAdUnitId;
    public string androidAppsFlyerKey;
    public string iosAppsFlyerKey;
    public string iosBannerAdUnitId;

    /// <summary>
    /// Builds a SmartBanner at the bottom from the Android ad unit id and starts loading it; the
    /// view is kept so OnDestroy can destroy it.
    /// </summary>
    private void RequestBanner() {
        Debug.Log("AdMob --> Requesting Banner");

        string adUnitId = this.androidBannerAdUnitId;

        Debug.Log("AdMob --> adUnitId " + adUnitId);
        this.loadedBannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().Build();
        this.loadedBannerView.LoadAd(request);
    }
}
