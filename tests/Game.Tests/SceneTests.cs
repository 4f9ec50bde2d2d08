/*
 * Drives the built scenes through text commands, one test per feature, and checks the lines those
 * commands print and the `show` listing of what is on screen. Run executes lines and returns only
 * what they added to the captured output, Load switches scene first, Shown picks one object's line
 * out of a listing, and PlayItem finds and plays whichever item the listing draws bright. Scenes
 * advance only through `wait` commands, so the waits decide how far each scene has run when it is
 * checked.
 */
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// What the game offers, each played through the example's scenes and commands, reading what
/// they print and what the screen shows.
/// </summary>
public class SceneTests : EngineTest {

	/// <summary>
	/// One command interpreter serves every call within a test, and xUnit builds a new instance of
	/// the class for each test.
	/// </summary>
	private readonly Commands commands = new Commands();

	public SceneTests () {
		Scenes.RegisterAll();
		// A fixed seed makes the items a round spawns the same on every run.
		Random.seed = 7;
		// Both flags are cleared so that no test inherits them from another.
		DataTransfer.UnsetBool("showTutorial");
		DataTransfer.UnsetBool("showStats");
	}

	/// <summary>
	/// Runs the commands and returns what they printed.
	/// </summary>
	private string Run (params string[] lines) {
		StringBuilder printed = output.GetStringBuilder();
		// Only text printed after this offset is returned, so earlier output in the shared writer
		// does not leak into a result.
		int start = printed.Length;
		foreach (string line in lines) {
			commands.Execute(line);
		}
		return printed.ToString(start, printed.Length - start);
	}

	private string Load (string scene, params string[] lines) {
		Engine.LoadScene(scene);
		return Run(lines);
	}

	// The line `show` prints for the object, or null when it is not on screen.
	private string Shown (string name, string shown) {
		// The space after the name keeps a longer name with the same start, such as KillsNewRecord
		// when asking for Kills, from matching.
		return shown.Split('\n').FirstOrDefault(line => line.StartsWith(name + " "));
	}

	/// <summary>
	/// Plays the item that waits for the player, as `show` shows it: drags along the bright path,
	/// or taps the bright target. False when there is none.
	/// </summary>
	private bool PlayItem () {
		string shown = Run("show");
		// An anchor drawn #FFFFFFFF is the bright tap target; its name and number are what gets
		// tapped.
		Match anchor = Regex.Match(shown, @"^(TouchletAnchor \d+) \(\d+, \d+\) #FFFFFFFF", RegexOptions.Multiline);
		if (anchor.Success) {
			Run("tap " + anchor.Groups[1].Value);
			return true;
		}
		// Each segment of a movelet's path is listed as its own LineRenderer line, with a start
		// point and an end point.
		MatchCollection lines = Regex.Matches(shown, @"^LineRenderer for (Movelet \d+) line (\(\d+, \d+\)) (\(\d+, \d+\)) #FFFFFFFF", RegexOptions.Multiline);
		if (lines.Count == 0) {
			return false;
		}
		// Only the first movelet listed is dragged, and its segments are taken in listing order.
		string movelet = lines[0].Groups[1].Value;
		var path = lines.Where(line => line.Groups[1].Value == movelet).ToList();
		// The path is the first segment's start followed by every segment's end: segments (100,
		// 200)-(300, 200) and (300, 200)-(300, 400) give (100, 200) (300, 200) (300, 400), which
		// the replace turns into "drag 100 200 300 200 300 400".
		string points = path[0].Groups[2].Value + string.Concat(path.Select(line => " " + line.Groups[3].Value));
		Run("drag " + Regex.Replace(points, @"[(),]", ""));
		return true;
	}

	[Fact]
	public void IntroFadesThroughItsPagesIntoTheMenuAndATapSkipsIt () {
		// One second in, the studio page is shown and the second page has not appeared yet.
		string shown = Load("IntroScene", "wait 1", "show");
		Assert.Contains("StudioName (640, 396) \"THE STUDIO\"", shown);
		Assert.Null(Shown("Presents", shown));
		Assert.Contains("\"presents HEARTBEAT\"", Run("wait 3.5", "show"));
		// 1 + 3.5 + 3.5 = 8 s in total runs past the last page into the menu.
		Run("wait 3.5");
		Assert.Equal("MenuScene", Engine.CurrentScene);

		// A tap half a second in skips the rest, and the menu is reached within one more second.
		Load("IntroScene", "wait 0.5", "tap SkipButton", "wait 1");
		Assert.Equal("MenuScene", Engine.CurrentScene);
	}

	[Fact]
	public void MenuButtonsDoTheirPartAndSettingsSurviveARestart () {
		// The first 0.1 s lets the menu's start-up print its ad and analytics lines.
		string started = Load("MenuScene", "wait 0.1");
		Assert.Contains("Ad: banner example-banner-unit shown", started);
		Assert.Contains("AppsFlyer: init example-appsflyer-key", started);

		Assert.Contains("CreditsText", Run("tap CreditsButton", "show"));
		Assert.Contains("PlayButton", Run("tap CloseCreditsButton", "show"));
		Assert.Contains("HelpText", Run("tap HelpButton", "show"));
		Run("tap CloseHelpButton");
		Assert.Contains("HighscoreHeader (640, 576) \"Highest score\"", Run("tap HighscoreButton", "show"));
		Assert.Contains("\"Most lives taken\"", Run("tap KillsTab", "show"));
		Run("tap CloseHighscoreButton");
		Assert.Contains("Open URL: market://search", Run("tap MoreGamesButton"));

		// Music and sound switched off draw their buttons in #80808080, handedness flips to left,
		// and the mode moves on one step.
		string toggled = Run("tap MusicButton", "tap SoundButton", "tap HandednessButton", "tap ModeNextButton", "show");
		Assert.Matches("MusicButton .* #80808080", toggled);
		Assert.Matches("SoundButton .* #80808080", toggled);
		Assert.Contains("\"Left-handed\"", toggled);

		// A restart: the settings come back from PlayerPrefs.
		Engine.Reset();
		Engine.Output = output;
		Scenes.RegisterAll();
		string restarted = Load("MenuScene", "wait 0.1", "show");
		Assert.Contains("\"Left-handed\"", restarted);
		Assert.Matches("MusicButton .* #80808080", restarted);

		// Zen was chosen before the restart; start fades out first.
		Assert.Contains("FadePlane (640, 360)", Run("tap PlayButton", "wait 0.2", "show"));
		Run("wait 1");
		Assert.Equal("ZenScene", Engine.CurrentScene);
		// Stepping the mode back returns play to the normal round.
		Load("MenuScene", "tap ModePrevButton", "tap PlayButton", "wait 1");
		Assert.Equal("GameScene", Engine.CurrentScene);

		// In the menu, the back key raises an alert whose Exit answer asks the engine to quit.
		string asked = Load("MenuScene", "wait 0.1", "back");
		Assert.Contains("Alert: ", asked);
		Run("answer Exit");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void ARoundScoresKillsShowsWavesAndEndsInTheResults () {
		// One second into the round, the intro's lines hold text that starts with a capital
		// letter.
		string intro = Load("GameScene", "wait 1", "show");
		Assert.Matches("MasterLine1 .* \"[A-Z]", intro);
		Assert.Matches("PupilLine2 .* \"[A-Z]", intro);

		// The heart beating all round leaves each points count-up running to its end.
		GameObject.Find("HUD").GetComponent<HUDUpdater>().OnVulnerableStateChanged(true);
		// Five enemies make a wave.
		bool waveShown = false;
		// Up to 400 items are played, each followed by 0.1 s and a look at the screen, until the
		// first wave banner appears.
		for (int i = 0; i < 400 && !waveShown; i++) {
			PlayItem();
			waveShown = Run("wait 0.1", "show").Contains("\"Wave 1\"");
		}
		Assert.True(waveShown);
		string shown = Run("show");
		Assert.Contains("Kills (1144, 670) \"5\"", shown);
		Assert.Matches("Points .* \"[1-9]", shown);
		// After 1.5 s more, the count-up has reached the manager's total, printed with N0 group
		// separators such as 12,345.
		Assert.Contains("Points (640, 670) \"" + PointManager.Get().GetPoints().ToString("N0") + "\"", Run("wait 1.5", "show"));
		// A sound with this prefix was played during the round.
		Assert.Contains("game_player_death_", output.ToString());

		// A tap beside the items misses; items left alone make the player vulnerable, then cost lives.
		Assert.Contains("game_touchlet_miss", Run("wait 2", "drag 100 100 100 100"));
		// Forty seconds with no input run the round to its end: pain sounds play and the game
		// returns to the menu.
		string failing = Run("wait 40");
		Assert.Contains("game_player_pain_", failing);
		Assert.Equal("MenuScene", Engine.CurrentScene);

		// Five more seconds bring up the results: five kills, with a new-record badge because the
		// kill list was empty before.
		string results = Run("wait 5", "show");
		Assert.Contains("KillsValue (748, 367) \"5\"", results);
		Assert.NotNull(Shown("KillsNewRecord", results));
		Assert.Contains("\"Most lives taken\"", Run("tap CloseStatsButton", "tap HighscoreButton", "tap KillsTab", "show"));
		// The kill list now holds this round's five, one entry per line.
		Assert.Contains("HighscoreList (640, 396) \"5\\n\"", Run("show"));
	}

	[Fact]
	public void ATabletScreenPlaysTheTabletRecordsItemsAndThePhoneScreenThePhones () {
		Load("GameScene", "wait 0.1");
		// The default screen measures 4.58939 in across.
		Assert.Contains("Visible Screensize 4.58939in", output.ToString());
		TouchletSelector selector = GameObject.Find("GameSceneController").GetComponent<TouchletSelector>();
		Assert.Equal("Movelet", selector.GetMovelets()[0].name);

		// At 2048 × 1536 and 264 dpi the diagonal is √(2048² + 1536²) = 2560 px, and 2560 / 264 =
		// 9.69697 in, which selects the tablet prefabs.
		Engine.SetScreen(2048, 1536, 264);
		// The nine-second wait comes before the PlayItem below, which needs an item on screen.
		Load("GameScene", "wait 9");
		Assert.Contains("Visible Screensize 9.69697in", output.ToString());
		selector = GameObject.Find("GameSceneController").GetComponent<TouchletSelector>();
		Assert.Equal("TabletMovelet", selector.GetMovelets()[0].name);
		Assert.Equal("TabletTouchletAnchor", selector.GetTouchletAnchors()[0].name);
		Assert.True(PlayItem());
	}

	[Fact]
	public void ZenChosenInTheMenuPlaysTheZenRound () {
		Load("MenuScene", "wait 0.1", "tap ModeNextButton", "tap PlayButton");
		// Two seconds after play, the zen music loop has started and the zen scene is up with its
		// own intro.
		Assert.Contains("Sound: music_zen_loop", Run("wait 2"));
		Assert.Equal("ZenScene", Engine.CurrentScene);
		Assert.NotNull(GameObject.Find("ZenRoundIntro(Clone)"));
		Assert.Matches("MasterLine1 .* \"[A-Z]", Run("show"));
	}

	[Fact]
	public void FirstPlayShowsTheTutorialThenTheRound () {
		// A first play reaches the round through the tutorial; eight seconds cover the fade and
		// the load.
		Load("MenuScene", "wait 0.1", "tap PlayButton", "wait 8");
		Assert.Equal("GameScene", Engine.CurrentScene);
		string first = Run("show");
		Assert.Contains("TutorialPage1(Clone) (640, 360)", first);
		// Each page turn is given 1.2 s before the next listing.
		Assert.Contains("TutorialPage2(Clone) (640, 360)", Run("tap TutorialNext", "wait 1.2", "show"));
		Assert.Contains("TutorialPage1(Clone) (640, 360)", Run("tap TutorialPrevious", "wait 1.2", "show"));

		// Choosing a hand stores it and closes the tutorial; three seconds later the round has an
		// item to play.
		Run("tap LeftHandedButton", "wait 1.5");
		Assert.False(PlayerStateManager.Get().rightHanded);
		Assert.DoesNotContain("Tutorial", Run("show"));
		Run("wait 3");
		Assert.True(PlayItem());
	}

	[Fact]
	public void PauseResumeQuitAndTheBackKeyTwiceEndTheRound () {
		Load("GameScene", "wait 6", "tap PauseButton");
		// Pausing stops game time entirely, and resuming restores normal speed.
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("PAUSED", Run("show"));
		Run("tap ResumeButton");
		Assert.Equal(1f, Time.timeScale);
		Assert.DoesNotContain("PAUSED", Run("show"));
		Run("tap PauseButton", "tap QuitButton", "wait 3");
		Assert.Equal("MenuScene", Engine.CurrentScene);

		// A single back press does not leave the round; the second one does.
		Load("GameScene", "wait 6", "back", "wait 1");
		Assert.Equal("GameScene", Engine.CurrentScene);
		Run("back", "wait 3");
		Assert.Equal("MenuScene", Engine.CurrentScene);

		// Paused, the back key twice ends the round too, and the results follow.
		Load("GameScene", "wait 6", "tap PauseButton", "back", "back", "wait 3");
		Assert.Equal("MenuScene", Engine.CurrentScene);
		Assert.Contains("StatsSubtitle", Run("wait 3", "show"));
	}

	[Fact]
	public void LoginLogoutAchievementsAndThePacifistAndTimeAchievements () {
		// Achievements ask for a login first; answering Log in signs in and opens them.
		Assert.Contains("Alert: Login needed", Load("MenuScene", "wait 0.1", "tap AchievementsButton"));
		Assert.Contains("Social: achievements", Run("answer Log in"));
		// The last hex pair is alpha: the button is drawn with full alpha while signed in and with
		// alpha 80 while signed out.
		Assert.Matches("GooglePlusButton .* #808080FF", Run("show"));
		Assert.Contains("Alert: Google Play Games", Run("tap GooglePlusButton"));
		Run("answer Log out");
		Assert.Matches("GooglePlusButton .* #80808080", Run("show"));

		// Logged in again: a round left untouched for a minute, then played for five.
		Run("tap GooglePlusButton");
		// Seventy seconds with no input earn the pacifist achievement.
		string pacifist = Load("GameScene", "wait 70");
		Assert.Contains("Pacifist Achievement triggered", pacifist);
		Assert.Contains("Social: achievement pacifist 100%", pacifist);
		string played = "";
		// This allows at most 2000 × 0.2 s = 400 s of waiting, more than the 300 s that five
		// minutes need, and the loop stops as soon as the achievement is reported.
		for (int i = 0; i < 2000 && !played.Contains("5mins"); i++) {
			PlayItem();
			played = Run("wait 0.2");
		}
		Assert.Contains("Social: achievement 5mins 100%", played);
	}

	[Fact]
	public void TestSceneTargetTurnsGreenWhenTappedInItsWindowAndASwipeIsFound () {
		// The target is red half a second in; tapped two seconds in, inside its window, it turns
		// green.
		Assert.Matches("TestTouchlet\\(Clone\\) \\(640, 360\\) #FF0000FF", Load("TestScene", "wait 0.5", "show"));
		Assert.Contains("TestTouchlet(Clone) (640, 360) #00FF00FF", Run("wait 1.5", "tap TestTouchlet(Clone)", "show"));
		// A drag from left to right reads as Right; screen y grows upward, so going from 450 to
		// 150 is Down.
		Assert.Contains("Found a swipe!  Direction: Right", Run("drag 300 500 600 500"));
		Assert.Contains("Found a swipe!  Direction: Down", Run("drag 640 450 640 150"));
	}
}
