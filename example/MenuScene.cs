/*
 * Builds the main menu scene from the Scenes helpers under a parentless "Menu" root 10 units down
 * the z axis. The title, start panel and main panel start active. The credits title and the
 * credits, high score, help and stats panels are set inactive as soon as they are built. Each
 * button gets an id string through Tappable. Last, a MenuGameController is created and handed the
 * panels, buttons, fade plane and gong.
 */
using UnityEngine;
using static Scenes;

/// <summary>
/// The main menu: the start panel (play, mode arrows), the main panel's buttons, and the credits,
/// round stats, high score and help panels, hidden until their buttons open them.
/// </summary>
public static class MenuScene {

	/// <summary>
	/// Colours the gong and the new-record badges, and is also the colour each badge's
	/// ColorTransition is given as colorB.
	/// </summary>
	static readonly Color Gold = new Color(1f, 0.8f, 0.2f, 1f);

	public static void Build () {
		Transform camera = MainCamera(true).transform;
		// Has no parent, so its position is in world space. The fade plane below is parented to
		// the camera instead.
		Transform menu = Make("Menu", null, 0f, 0f, 10f).transform;

		Transform titleMain = Text("Title", menu, 0f, 4f, "HEARTBEAT", Color.white).transform;
		// Sits at the main title's spot, (0, 4) in the menu. Both titles go to the controller as
		// separate fields.
		Transform titleCredits = Text("CreditsTitle", menu, 0f, 4f, "CREDITS", Color.white).transform;
		titleCredits.gameObject.SetActive(false);
		GongShake gong = Quad("Gong", menu, -6.5f, 3.8f, 1.2f, 1.2f, Gold).AddComponent<GongShake>();

		Transform start = Make("StartMenu", menu, 0f, 2.2f).transform;
		Transform play = Button("PlayButton", start, 0f, 0f, "start").transform;
		// The mode arrows are DifficultyButtons 1 unit wide instead of the default 2.4, so they
		// fit either side of the play button at ±3.
		Button<DifficultyButton>("ModePrevButton", start, -3f, 0f, "modePrev", 1f);
		Button<DifficultyButton>("ModeNextButton", start, 3f, 0f, "modeNext", 1f);

		Transform main = Make("MainMenu", menu, 0f, 0f).transform;
		// The main panel's buttons form a grid with columns at x = -5.4, -1.8, 1.8 and 5.4 (3.6
		// apart) and rows 1.2 apart.
		MainButtonSwitchAlpha music = Button<MainButtonSwitchAlpha>("MusicButton", main, -5.4f, 0.6f, "toggleMusic");
		MainButtonSwitchAlpha sound = Button<MainButtonSwitchAlpha>("SoundButton", main, -1.8f, 0.6f, "toggleSound");
		// A bare text made tappable, with no quad behind it. Tappable reads normalColor from the
		// renderer's material, which Text always paints white.
		TextMesh handedness = Text("HandednessButton", main, 1.8f, 0.6f, "", Color.white);
		Tappable<MainButton>(handedness.gameObject, "toggleHandedness");
		Button("MoreGamesButton", main, 5.4f, 0.6f, "moregames");
		Button("CreditsButton", main, -5.4f, -0.6f, "credits");
		Button("HelpButton", main, -1.8f, -0.6f, "help");
		Button("HighscoreButton", main, 1.8f, -0.6f, "highscore");
		MainButton achievements = Button("AchievementsButton", main, 5.4f, -0.6f, "achievements");
		Button<GPlusButton>("GooglePlusButton", main, -1.8f, -1.8f, "googlePlus");
		Button<GameCenterButton>("GameCenterButton", main, 1.8f, -1.8f, "gamecenter");

		Transform credits = Make("CreditsMenu", menu, 0f, 0f).transform;
		Text("CreditsText", credits, 0f, 0.5f, "A heartbeat rhythm game", Color.white);
		Button("CloseCreditsButton", credits, 0f, -3.7f, "closeCredits");
		credits.gameObject.SetActive(false);

		MenuHighscoreScreen highscores = HighscoreScreen(menu);
		MenuHelpScreen help = Make("HelpScreen", menu, 0f, 0f).AddComponent<MenuHelpScreen>();
		Text("HelpText", help.transform, 0f, 0.5f, "Trace each path from its start and tap each target before its beats run out.", Color.white);
		Button("CloseHelpButton", help.transform, 0f, -3.7f, "closeHelp");
		help.gameObject.SetActive(false);

		Transform stats = StatsMenu(menu);

		// Covers 18 by 10 units, one unit in front of the camera, and stays inactive when built.
		// Its ColorFade is set to 0.5 seconds.
		GameObject fadePlane = Quad("FadePlane", camera, 0f, 0f, 18f, 10f, Color.black, 1f);
		fadePlane.AddComponent<ColorFade>().fadeDuration = 0.5f;
		fadePlane.SetActive(false);

		AndroidBackButton();

		// Last, so that the buttons above have started when it sets their states.
		MenuGameController controller = new GameObject("MenuController").AddComponent<MenuGameController>();
		controller.startMenu = start;
		controller.mainMenu = main;
		controller.gameStatsMenu = stats;
		controller.creditsMenu = credits;
		controller.titleTaglineMain = titleMain;
		controller.titleTaglineCredits = titleCredits;
		controller.buttonMusic = music;
		controller.buttonSound = sound;
		controller.buttonPlay = play;
		controller.fadePlane = fadePlane.transform;
		controller.handednessButton = handedness;
		controller.shakeGong = gong;
		controller.achievementTextButton = achievements;
		controller.highscoreScreen = highscores;
		controller.helpScreen = help;
		controller.androidBannerAdUnitId = "example-banner-unit";
		controller.androidAppsFlyerKey = "example-appsflyer-key";
	}

	/// <summary>
	/// Both texts start empty. The four tabs share the main panel's column positions, and the close
	/// button sits at y = -3.7 like the other panels' close buttons.
	/// </summary>
	static MenuHighscoreScreen HighscoreScreen (Transform menu) {
		MenuHighscoreScreen screen = Make("HighscoreScreen", menu, 0f, 0f).AddComponent<MenuHighscoreScreen>();
		Transform t = screen.transform;
		screen.currentHighscoreHeader = Text("HighscoreHeader", t, 0f, 3f, "", Color.white);
		screen.currentHighscoreText = Text("HighscoreList", t, 0f, 0.5f, "", Color.white);
		screen.btnKills = Button("KillsTab", t, -5.4f, -2.5f, "showHighscoreKills");
		screen.btnTime = Button("TimeTab", t, -1.8f, -2.5f, "showHighscoreTime");
		screen.btnStreak = Button("StreakTab", t, 1.8f, -2.5f, "showHighscoreStreak");
		screen.btnScore = Button("ScoreTab", t, 5.4f, -2.5f, "showHighscoreScore");
		Button("CloseHighscoreButton", t, 0f, -3.7f, "closeHighscore");
		screen.gameObject.SetActive(false);
		return screen;
	}

	/// <summary>
	/// The last round's results: a subtitle on a banner that slides in, four rows of name, value
	/// and new-record badge, and the close button (which first skips the reveal).
	/// </summary>
	static Transform StatsMenu (Transform menu) {
		StatController stats = Make("StatsMenu", menu, 0f, 0f).AddComponent<StatController>();
		Transform t = stats.transform;
		stats.slider = Quad("StatsBanner", t, 0f, 1f, 8f, 0.9f, new Color(0.5f, 0.05f, 0.1f, 1f), 0.5f).AddComponent<SlideWithUvStatic>();
		stats.subtitle = FadingText("StatsSubtitle", t, 0f, 1f, "YOUR LAST ROUND", Color.white);

		// Each row sits 0.9 below the one before: y = 0.1, -0.8, -1.7, -2.6. In every row the name
		// is at x = -2.5, the value at 1.5 and the badge at 3.8.
		stats.killKey = FadingText("KillsKey", t, -2.5f, 0.1f, "LIVES TAKEN", Color.white);
		stats.killDisplay = FadingText("KillsValue", t, 1.5f, 0.1f, "", Color.white);
		// The out parameter writes the badge's particle system straight into the controller's FX
		// field for that row.
		stats.killNewRecord = Badge("KillsNewRecord", t, 0.1f, out stats.killNewRecordFX);
		stats.scoreKey = FadingText("ScoreKey", t, -2.5f, -0.8f, "SCORE", Color.white);
		stats.scoreDisplay = FadingText("ScoreValue", t, 1.5f, -0.8f, "", Color.white);
		stats.scoreNewRecord = Badge("ScoreNewRecord", t, -0.8f, out stats.scoreNewRecordFX);
		stats.streakKey = FadingText("StreakKey", t, -2.5f, -1.7f, "LONGEST STREAK", Color.white);
		stats.streakDisplay = FadingText("StreakValue", t, 1.5f, -1.7f, "", Color.white);
		stats.streakNewRecord = Badge("StreakNewRecord", t, -1.7f, out stats.streakNewRecordFX);
		stats.timeKey = FadingText("TimeKey", t, -2.5f, -2.6f, "TIME", Color.white);
		stats.timeDisplay = FadingText("TimeValue", t, 1.5f, -2.6f, "", Color.white);
		stats.timeNewRecord = Badge("TimeNewRecord", t, -2.6f, out stats.timeNewRecordFX);

		stats.buttonCloseStats = Button("CloseStatsButton", t, 0f, -3.7f, "closeGameStats");
		stats.gameObject.SetActive(false);
		return t;
	}

	// Active in the panel: StatController hides the badges of the values that are no record.
	static GameObject Badge (string name, Transform stats, float y, out ParticleSystem fx) {
		// Is 1.4 by 0.6 units and drawn in Gold from the start. Its particle system is a child at
		// the badge's own origin.
		GameObject badge = Quad(name, stats, 3.8f, y, 1.4f, 0.6f, Gold);
		badge.AddComponent<ColorTransition>().colorB = Gold;
		fx = Particles(name + "FX", badge.transform);
		return badge;
	}
}
